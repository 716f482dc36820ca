// Stand-in for Unity's UnityEngine.Mesh: bounds only, enough for the game's scripts to run.
namespace UnityEngine
{
	public class Mesh : Object
	{
		internal Object owner;

		public Bounds bounds { get; set; }
	}
}
