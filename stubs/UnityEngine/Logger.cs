// Stand-in for Unity's UnityEngine.Logger (Debug.unityLogger): logEnabled switches Debug.Log output.
namespace UnityEngine
{
	public class Logger
	{
		public bool logEnabled { get; set; } = true;
	}
}
