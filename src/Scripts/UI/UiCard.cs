using UnityEngine;

public class UiCard : MonoBehaviour
{
	public TweenAlpha tAlpha;

	private float showDelay;
	private bool showSound;
	private bool isShowing;

	public void BaseInit()
	{
		isShowing = false;
		tAlpha.ResetToStart();
	}

	public void Show(float delay = 0, bool withSound = false)
	{
		showDelay = delay;
		showSound = withSound;
		isShowing = true;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		isShowing = false;
		tAlpha.PlayReverse();
		Singleton<AudioManager>.Instance.PlayUiOneShotSound(AudioManager.SoundType.CardHide);
	}

	protected virtual void Update()
	{
		if (isShowing)
		{
			showDelay -= Time.unscaledDeltaTime;
			if (showDelay <= 0)
			{
				isShowing = false;
				tAlpha.PlayForward();
				if (showSound)
				{
					Singleton<AudioManager>.Instance.PlayUiOneShotSound(AudioManager.SoundType.CardShow);
				}
			}
		}
	}
}
