/*
 * Sets the renderer's material by index on request, or to a random choice from the array when
 * enabled with playOnEnable.
 */
using UnityEngine;

public class MaterialSwitcher : MonoBehaviour
{
	public MeshRenderer		mesh;
	public Material[]		materials;

	public bool playOnEnable;

	public void Switch(int index)
	{
		mesh.material = materials[index];
	}

	void OnEnable()
	{
		if (playOnEnable)
		{
			// The integer overload of Random.Range excludes its upper bound, so every index in the
			// array can be picked.
			int index = Random.Range(0, materials.Length);
			mesh.material = materials[index];
		}
	}
}
