// Stand-in for Unity's UnityEngine.SleepTimeout: the two constants.
namespace UnityEngine
{
	public static class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}
}
