// Stand-in for Unity's UnityEngine.AudioClip: plain, a name and a length in seconds; no samples.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, float length)
		{
			return new AudioClip { name = name, length = length };
		}
	}
}
