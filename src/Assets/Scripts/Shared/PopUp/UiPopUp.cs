/*
 * Base behaviour for popups created by PopUpManager. Init resets the alpha and scale tweens, plays
 * them forward and calls the SelectFocusOnPopup hook. GoBack and ExecuteCancelButton play a click
 * and ask the manager to close, which calls Close to play the tweens in reverse.
 */
using UnityEngine;

public abstract class UiPopUp : MonoBehaviour
{
    public virtual void Init()
    {
        Show();
    }

    private void Show()
    {
        GetComponent<TweenAlpha>().ResetToStart();
        GetComponent<TweenScale>().ResetToStart();
        GetComponent<TweenAlpha>().PlayForward();
        GetComponent<TweenScale>().PlayForward();

        SelectFocusOnPopup();
    }

    public virtual void GoBack()
    {
        ExecuteCancelButton();
    }

    public virtual void ExecuteCancelButton()
    {
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click, 0F, 0F);
        Singleton<PopUpManager>.Instance.ClosePopUp();
    }

    public virtual void Close()
    {
        GetComponent<TweenAlpha>().PlayReverse();
        GetComponent<TweenScale>().PlayReverse();
    }

    public virtual void SelectFocusOnPopup()
    {

    }
}
