// Stand-in for Unity's UnityEngine.Light: keeps its state, lights nothing; enough for the game's scripts to run.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1;
		public Color color { get; set; } = Color.white;
	}
}
