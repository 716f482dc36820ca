// Stand-in for Unity's UnityEngine.TextMesh: keeps its text, draws nothing; enough for the game's scripts to run.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; }
	}
}
