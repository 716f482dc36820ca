// Stand-in for Unity's UnityEngine.ParticleSystem: plays for its duration (or until stopped when looping), shows nothing; enough for the game's scripts to run.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 5;
		public bool loop = true;
		float startTime = -1;

		public bool isPlaying => startTime >= 0 && (loop || Time.time - startTime < duration);

		public void Play()
		{
			if (!isPlaying) startTime = Time.time;
		}

		public void Stop() { startTime = -1; }
	}
}
