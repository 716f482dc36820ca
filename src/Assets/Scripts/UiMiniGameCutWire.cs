using UnityEngine;


public class UiMiniGameCutWire : MiniGame
{
	public UiWire[] wires;
	public Color[] colors;

	private int rightWire;

	public MGCutWirePreferences.Settings settings { get; set; }


	public override void Generate()
	{
		settings = MGCutWirePreferences.Instance.GenerateSettings();

		Debug.Log("MiniGameCutWireSettings: wires:" + settings.wireCount + " time:" + settings.time);

		time = settings.time;
		timeMax = settings.time;

		rightWire = UnityEngine.Random.Range(0, settings.wireCount);
		for (int i = 0; i < wires.Length; i++)
		{
			wires[i].gameObject.SetActive(i < settings.wireCount);
			if (i < settings.wireCount)
			{
				wires[i].Init(i, i == rightWire ? colors[0] : colors[UnityEngine.Random.Range(1, colors.Length)]);
			}
		}
	}

	public bool CutWire(int index)
	{
		if (!isActive)
		{
			return false;
		}

		if (index == rightWire)
		{
			Succeed();
		}
		else
		{
			Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Wrong);
			Fail();
		}
		return true;
	}
}
