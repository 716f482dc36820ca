using UnityEngine;

public class UiCanvasGroupFader : MonoBehaviour
{
	public float duration = 0.3f;

	CanvasGroup canvasGroup;
	float target;

	public void Show(bool instant = false)
	{
		Fade(1f, instant);
	}

	public void Hide(bool instant)
	{
		Fade(0f, instant);
	}

	void Fade(float alpha, bool instant)
	{
		canvasGroup = GetComponent<CanvasGroup>();
		target = alpha;
		canvasGroup.interactable = canvasGroup.blocksRaycasts = alpha > 0f;
		if (instant)
		{
			canvasGroup.alpha = alpha;
		}
	}

	void Update()
	{
		if (canvasGroup != null)
		{
			canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, target, Time.unscaledDeltaTime / duration);
		}
	}
}
