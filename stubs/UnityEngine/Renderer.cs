// Stand-in for Unity's UnityEngine.Renderer: keeps its materials, draws nothing; enough for the game's scripts to run.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }

		public Material material
		{
			get
			{
				if (sharedMaterial != null && sharedMaterial.owner != this) sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)", owner = this };
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}
}
