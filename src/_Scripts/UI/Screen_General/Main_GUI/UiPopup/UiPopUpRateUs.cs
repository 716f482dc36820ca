/*
 * Popup asking for a rating: the button logs an analytics event, calls Functions.RateGame, closes
 * the popup and clicks; with a controller, focus goes to the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiPopUpRateUs : UiPopUp 
{
    public Button button;

    public void ExecuteRateUs()
    {
        Analytics.Instance.logPopupEvent("RateUs-Yes");

        Functions.RateGame();

        Singleton<PopUpManager>.Instance.ClosePopUp();

        Singleton<AudioManager>.Instance.PlayUiClick();
    }

    public override void SelectFocusOnPopup()
    {
        if (!Singleton<Controller>.Instance.IsEnabled) return;
        Controller.SelectedGameObject = button.gameObject;
    }
}
