/*
 * Stretches the bounds of the mesh in X and Y by multiplier at start, leaving Z and the vertices
 * unchanged.
 */
using UnityEngine;

public class MeshFix : MonoBehaviour
{
	public MeshFilter mesh;
	public int multiplier = 5;

	void Start()
	{
		// Reading MeshFilter.mesh gives this filter its own mesh instance, so the bounds change
		// does not reach other objects.
		Mesh m = mesh.mesh;

		Bounds b = m.bounds;
		b.size = new Vector3(m.bounds.size.x * multiplier, m.bounds.size.y * multiplier, m.bounds.size.z);
		m.bounds = b;
	}
	
	[ContextMenu("SetMeshFilter")]
	public void SetMeshFilter()
	{		
		mesh = GetComponent<MeshFilter>();
	}
}
