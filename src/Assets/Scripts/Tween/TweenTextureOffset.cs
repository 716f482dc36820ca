using UnityEngine;

public class TweenTextureOffset : Tween
{
	public Vector2 from;
	public Vector2 to;

	protected override void Apply(float factor)
	{
		GetComponent<Renderer>().material.mainTextureOffset = Vector2.Lerp(from, to, factor);
	}
}
