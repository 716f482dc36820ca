using UnityEngine;

public class TweenScale : Tween
{
	public Vector3 from;
	public Vector3 to = Vector3.one;

	protected override void Apply(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}
