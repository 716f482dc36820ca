/*
 * Measures average frames per second over a span of scaled game time. If the result is 23 or less,
 * it turns off the 60 fps option and reapplies the quality settings.
 */
using UnityEngine;

public class GraphicsManager : Singleton<GraphicsManager> {

	int framesAccumulated;
	float timer;
	float testDuration;

	void Update () {
		if (timer > 0) {
			timer -= Time.deltaTime;
			framesAccumulated++;

			if (timer <=0) {
				OnEndOfTesting();
			}
		}
	}

	public void TakeFPS(float testDuration) {
		framesAccumulated = 0;
		timer = testDuration;
		this.testDuration = testDuration;
	}


	void OnEndOfTesting() {
		// E.g. 200 frames over 10 seconds gives 20, which triggers the change.
		float result = ((float)framesAccumulated / testDuration);
		print("GraphicsManager - avg frames:" + result);

		if (result <= 23) {
			print("GraphicsManager - change graphics settings");
			GameSettings.Instance.data.options.fps60 = false;
			GameSettings.Instance.SetQualitySettings(GameSettings.Instance.data.options.fps60);
		}
	}
}
