// Stand-in for Unity's UnityEngine.LineRenderer: keeps its points, draws nothing; enough for the game's scripts to run.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];

		public int positionCount { get => positions.Length; set => System.Array.Resize(ref positions, value); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) => positions[index];
	}
}
