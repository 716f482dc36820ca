// Stand-in for Unity's UnityEngine.Texture: a size without pixels, enough for the game's scripts to run.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}
}
