// Stand-in for Unity's UnityEngine.WaitForSecondsRealtime: waits that much unscaled simulated time.
namespace UnityEngine
{
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float end;

		public WaitForSecondsRealtime(float time) { end = Time.realtimeSinceStartup + time; }

		public override bool keepWaiting => Time.realtimeSinceStartup < end - 1e-4f;
	}
}
