/*
 * Popup offering notifications: Yes logs an analytics event, registers for notifications, closes
 * the popup and clicks; with a controller enabled, the button gets focus.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiPopUpNotification : UiPopUp 
{
    public Button button;

    public void ExecuteYes()
    {
        Analytics.Instance.logPopupEvent("Notification-Yes");

        Functions.RegisterForNotifications();

        Singleton<PopUpManager>.Instance.ClosePopUp();

        Singleton<AudioManager>.Instance.PlayUiClick();
    }

    public override void SelectFocusOnPopup()
    {
        if (Singleton<Controller>.Instance.IsEnabled)
            Controller.SelectedGameObject = button.gameObject;
    }
}
