using UnityEngine;

public class FxPreloader : Singleton<FxPreloader>
{
	public GameObject[] effects = new GameObject[0];

	public void Load()
	{
		for (int i = 0; i < effects.Length; i++)
		{
			Destroy(Instantiate(effects[i], transform));
		}
	}
}
