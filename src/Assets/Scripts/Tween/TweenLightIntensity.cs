using UnityEngine;

public class TweenLightIntensity : Tween
{
	public float from;
	public float to = 1f;

	protected override void Apply(float factor)
	{
		GetComponent<Light>().intensity = Mathf.Lerp(from, to, factor);
	}
}
