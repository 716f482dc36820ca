// Stand-in for Unity's UnityEngine.Time: simulated frames advanced by Host (never the wall clock); enough for the game's scripts to run.
namespace UnityEngine
{
	public static class Time
	{
		internal static double t, unscaled;

		public static float timeScale { get; set; } = 1;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time => (float)t;
		public static float unscaledTime => (float)unscaled;
		public static float realtimeSinceStartup => (float)unscaled;
		public static int frameCount { get; private set; }

		internal static void Advance(float frameTime)
		{
			frameCount++;
			unscaledDeltaTime = frameTime;
			deltaTime = frameTime * timeScale;
			t += deltaTime;
			unscaled += frameTime;
		}

		internal static void Reset()
		{
			t = unscaled = 0;
			timeScale = 1;
			deltaTime = unscaledDeltaTime = 0;
			frameCount = 0;
		}
	}
}
