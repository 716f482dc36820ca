// Stand-in for Unity's UnityEngine.MeshFilter: plain, enough for the game's scripts to run.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null) sharedMesh = new Mesh { owner = this };
				else if (sharedMesh.owner != this) sharedMesh = new Mesh { name = sharedMesh.name + " Instance", bounds = sharedMesh.bounds, owner = this };
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}
}
