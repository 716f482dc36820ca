using UnityEngine;


public class ParticleWaterSplash : MonoBehaviour
{
	public void ChangeColor(Material waterMaterial)
	{
		if (waterMaterial != null)
		{
			foreach (Renderer particleRenderer in GetComponentsInChildren<Renderer>(true))
			{
				particleRenderer.material.SetColor("_TintColor", waterMaterial.color);
			}
		}
	}
}
