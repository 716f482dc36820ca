// Stand-in for Unity's UnityEngine.AnimatorStateInfo: the state's name, time and length.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string name;
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public int fullPathHash => Animator.StringToHash(name);
		public int shortNameHash => fullPathHash;

		public bool IsName(string name) => this.name == name;
	}
}
