// Stand-in for Unity's UnityEngine.WaitForEndOfFrame: resumes a coroutine at the end of the Host frame.
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
