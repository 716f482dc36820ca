using UnityEngine;

public class EffectsManager : Singleton<EffectsManager>
{
	public GameObject blur;

	public bool EnabledBlur
	{
		set { blur.SetActive(value); }
	}
}
