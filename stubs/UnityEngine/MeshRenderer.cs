// Stand-in for Unity's UnityEngine.MeshRenderer: plain, enough for the game's scripts to run.
namespace UnityEngine
{
	public class MeshRenderer : Renderer { }
}
