// Stand-in for Unity's UnityEngine.WaitForSeconds: resumes a coroutine after that much scaled simulated time.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
