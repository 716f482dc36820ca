/*
 * Swaps the material on the renderer that GenerateMaterialManagers assigns to mat.
 */
using UnityEngine;

public class MaterialManager : MonoBehaviour
{
	public MeshRenderer mat;
	
	public void SwitchMaterial(Material material)
	{
		mat.material = material;
	}
}
