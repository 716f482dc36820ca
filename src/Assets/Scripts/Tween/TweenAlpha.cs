using UnityEngine;
using UnityEngine.UI;

public class TweenAlpha : Tween
{
	public float from;
	public float to = 1f;

	protected override void Apply(float factor)
	{
		float alpha = Mathf.Lerp(from, to, factor);
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
		if (canvasGroup != null)
		{
			canvasGroup.alpha = alpha;
			return;
		}
		Graphic graphic = GetComponent<Graphic>();
		if (graphic != null)
		{
			Color color = graphic.color;
			color.a = alpha;
			graphic.color = color;
		}
	}
}
