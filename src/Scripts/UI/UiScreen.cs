/*
 * Base for menu screens that show through an Animator's Visible flag and call subclass hooks on
 * activation, deactivation, internet changes and hide. Deactivate only starts hiding: the object
 * stays active, with IsDeactivating set, until AnimationDeactivated clears IsActivated, disables
 * it and calls OnScreenHide.
 */
using UnityEngine;

public abstract class UiScreen : MonoBehaviour
{	
	public GameObject firstFocused;
	public TweenAlpha titleTween;

	public bool IsActivated
	{ get; private set; }

	public bool IsDeactivating
	{ get; private set; }

	public bool isInternet
	{ get; private set; }

	protected Transform animatorObject;
	protected Animator animator;

	public void Activate(bool isInternet)
	{
		this.isInternet = isInternet;

		gameObject.SetActive(true);

		IsActivated = true;
		IsDeactivating = false;

		animatorObject = transform;

		if (animatorObject != null)
		{
			animator = animatorObject.GetComponent<Animator>();
			animator.SetBool("Visible", true);
		}

		ScreenActivation();
		SelectFocusOnScreen();

		if (titleTween != null)
		{
			// Rewinding before playing makes the title fade in again on every activation.
			titleTween.ResetToStart();
			titleTween.PlayForward();
		}
	}

	

	public void Deactivate()
	{
		if (animator != null)
		{
			animator.SetBool("Visible", false);
		}

		ScreenDeactivation();
		IsDeactivating = true;
	}

	public void AnimationDeactivated()
	{
		IsActivated = false;
		gameObject.SetActive(false);

		OnScreenHide();
	}

	public virtual void SelectFocusOnScreen()
	{
		if (firstFocused != null)
		{
			Controller.SelectedGameObject = firstFocused;
		}
	}

	/// <summary>
	/// Stores the new state before calling the subclass hook, so overrides read the updated
	/// isInternet.
	/// </summary>
	public void InternetConnectionChanged(bool isInternet)
	{
		this.isInternet = isInternet;
		InternetConnectionChanged();
	}
		
	protected abstract void ScreenActivation();
	protected abstract void ScreenDeactivation();

	protected virtual void InternetConnectionChanged()
	{
		
	}

	protected virtual void OnScreenHide()
	{
		
	}

	public abstract void DebugOnInputKeySpace();
	public abstract void GoBack();
}
