/*
 * Confirmation screen for leaving the application: yes quits, while no, back and the debug space
 * key all return to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UiScreenQuit : UiScreen
{
    protected override void ScreenActivation()
    {
        
    }

    protected override void ScreenDeactivation()
    {
        
    }

    protected override void InternetConnectionChanged()
    {
        Debug.Log("InternetConnectionChanged:" + isInternet);
    }

    public override void DebugOnInputKeySpace()
    {
        ExecuteButtonNo();
    }

    public override void GoBack()
    {
        ExecuteButtonNo();
    }

    public void ExecuteButtonNo()
    {
        UiManager.Instance.SwitchToScreen(UiManager.Screens.MainMenu, 0.3f);
        AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    public void ExecuteButtonYes()
    {
        // Application.Quit has no effect when running in the Unity editor.
        Application.Quit();
        AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }
}
