/*
 * Builds the profile screen's card set from BuildPreferences' platform type, then refreshes the
 * Facebook, name and cloud visuals. Button handlers forward to Facebook, social, pop-up and mail
 * helpers and play a click sound. The name and redeem-code fields send their text to
 * DatabaseHandler coroutines. Each is guarded by a flag that blocks a second request until the
 * callback runs and shows the result on screen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.iOS;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using I2.Loc;
using TMPro;

public class UiScreenProfile : UiScreen
{
	public Image facebookProfile;
	public Text facebookButtonText;

	public GameObject facebookProfileObject;
	public GameObject facebookButtonObject;
	public InputField profileInputField;
	public InputField redeemCodeInputField;

	public UiPlaceholderGrid grid;
	public Button cloudButton;

	public RectTransform profileRT;
	public RectTransform cloudRT;
	public RectTransform facebookRT;
	public RectTransform friendsRT;
	public RectTransform achievementsRT;
	public RectTransform leaderboardsRT;
	public RectTransform emailRT;
	public RectTransform redeemCodeRT;

    /// <summary>
    /// Each flag is cleared while its request is pending and set again in that request's callback.
    /// </summary>
    bool canSend = true;
    bool canSendRedeemCode = true;


	protected override void ScreenActivation()
	{
        // Each branch adds its cards to the grid in display order and deactivates the cards it
        // omits; the added cards are activated in the loop below. AndroidConsole gets five cards,
        // tvOS four, IOS seven, and any other platform all eight.
        grid.Clear();
		if(BuildPreferences.Instance.platformSettingsType == BuildPreferences.PlatformSettingsType.AndroidConsole)
		{
			grid.Add(profileRT);
			grid.Add(cloudRT);
			grid.Add(achievementsRT);
			grid.Add(leaderboardsRT);
			grid.Add(redeemCodeRT);
			facebookRT.gameObject.SetActive(false);
			friendsRT.gameObject.SetActive(false);
			emailRT.gameObject.SetActive(false);
		}
		else if(BuildPreferences.Instance.platformSettingsType == BuildPreferences.PlatformSettingsType.tvOS)
		{
			grid.Add(profileRT);
			grid.Add(cloudRT);
			grid.Add(achievementsRT);
			grid.Add(leaderboardsRT);
			facebookRT.gameObject.SetActive(false);
			friendsRT.gameObject.SetActive(false);
			emailRT.gameObject.SetActive(false);
			redeemCodeRT.gameObject.SetActive(false);
		}
		else if(BuildPreferences.Instance.platformSettingsType == BuildPreferences.PlatformSettingsType.IOS)
		{
			grid.Add(profileRT);
			grid.Add(cloudRT);
			grid.Add(facebookRT);
			grid.Add(friendsRT);
			grid.Add(achievementsRT);
			grid.Add(leaderboardsRT);
			grid.Add(emailRT);
			facebookRT.gameObject.SetActive(true);
			friendsRT.gameObject.SetActive(true);
			emailRT.gameObject.SetActive(true);
			redeemCodeRT.gameObject.SetActive(false);
		}
		else
		{
			grid.Add(profileRT);
			grid.Add(cloudRT);
			grid.Add(facebookRT);
			grid.Add(friendsRT);
			grid.Add(achievementsRT);
			grid.Add(leaderboardsRT);
			grid.Add(emailRT);
			grid.Add(redeemCodeRT);
			facebookRT.gameObject.SetActive(true);
			friendsRT.gameObject.SetActive(true);
			emailRT.gameObject.SetActive(true);
		}

		// On every activation, each card in the grid is reinitialised, activated and shown with a
		// 0.2 argument.
		for(int i = 0; i < grid.GetRTItems().Count; i++)
		{
			grid.GetRTItems()[i].GetComponent<UiCard>().BaseInit();
			grid.GetRTItems()[i].gameObject.SetActive(true);
			grid.GetRTItems()[i].GetComponent<UiCard>().Show(0.2f);
		}

		//check for placeholders
		grid.RepositionAll();

        SetFacebookVisual();
        SetProfileVisual();
        SetCloudVisual();
	}

	protected override void ScreenDeactivation()
	{
	}

	public void ExecuteButtonHome()
	{
		Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.MainMenu);
		Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
	}

	public override void DebugOnInputKeySpace()
	{
		ExecuteButtonHome();
	}

    public override void GoBack()
    {
	    ExecuteButtonHome();
    }

    /// <summary>
    /// Always enabled, whatever the platform or state.
    /// </summary>
    public void SetCloudVisual()
    {
        //Interactable
        cloudButton.interactable = true;
    }

    public void SetFacebookVisual()
    {
        // The label comes from the LOGIN or LOGOUT localization key, matching the current session.
        if (!FB.IsLoggedIn)
        {
            facebookButtonText.text = ScriptLocalization.Get("LOGIN");
        }
        else
        {
            facebookButtonText.text = ScriptLocalization.Get("LOGOUT");
        }
        // The profile picture replaces the button only when logged in and a picture is loaded; in
        // every other case the button is shown.
        if(FB.IsLoggedIn)
        {
            if(FacebookController.Instance.mePicture != null)
            {
                facebookButtonObject.SetActive(false);
                facebookProfileObject.SetActive(true);

                facebookProfile.sprite = FacebookController.Instance.mePicture;
            }
            else
            {
                facebookButtonObject.SetActive(true);
                facebookProfileObject.SetActive(false);
            }
        }
        else
        {
            facebookButtonObject.SetActive(true);
            facebookProfileObject.SetActive(false);
        }
    }

    public void ExecuteButtonFacebook()
    {
        // Toggles the Facebook session; this handler does not call SetFacebookVisual itself.
        if (!FB.IsLoggedIn)
        {
            FacebookController.Instance.Login();
        }
        else
        {
            FacebookController.Instance.LogOut();
        }
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    public void ExecuteButtonFriends()
    {
        // Logged-out players share a photo instead of inviting friends.
        if(!FB.IsLoggedIn)
        {
          Functions.SharePhoto();  //compartir en instagram    
        }
        else
        {
          FacebookController.Instance.Invite();  //invitar amigos  
        }
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    public void ExecuteButtonCloud()
    {
        Singleton<PopUpManager>.Instance.ShowICloud();
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }


	public void ExecuteButtonAchievements()
	{
		Singleton<SocialManager>.Instance.ShowAchievements();
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
	}

	public void ExecuteButtonLeaderboards()
	{
		Singleton<SocialManager>.Instance.ShowLeaderboard();
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
	}

	public void ExecuteButtonEmail()
	{
		Functions.MailUs();
		Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
	}

	public void SetProfileVisual()
	{
		// Used on activation and again after each name request returns.
		profileInputField.text = GameSettings.Instance.data.playerName;
	}

	public void OnInputEndEdit()
	{
        // Edits are ignored while a request is pending; if the callback never runs, later edits
        // stay ignored.
        if(canSend)
        {
            canSend = false;
            StartCoroutine(DatabaseHandler.Instance.IE_RequestChangePlayername(profileInputField.text, (DatabaseHandler.NicknameStatus status) => 
            {
                canSend = true;

                // Refills the field from GameSettings whatever the result, so it shows the stored
                // name rather than the typed text.
                SetProfileVisual();
                switch (status) 
                {
                    case DatabaseHandler.NicknameStatus.OK:
                    UiManager.Instance.NotifyOnScreen(ScriptLocalization.Get("NICKNAME CHANGED"), 2f);
                    // Only a successful change marks the name as the player's own.
                    GameSettings.Instance.data.playerNameType = PlayerNameType.own;
                    break;
                    case DatabaseHandler.NicknameStatus.Failed:
                    UiManager.Instance.NotifyOnScreen(ScriptLocalization.Get("NICKNAME TAKEN"), 2f);
                    break;
                    case DatabaseHandler.NicknameStatus.NotValid:
                    UiManager.Instance.NotifyOnScreen(ScriptLocalization.Get("WRONG CHARACTERS"), 2f);
                    break;
                }
                Debug.Log(status);
            }));
        }
	}

    public void OnRedeemInputEndEdit()
    {
        // Empty text sends nothing; otherwise one request at a time, released in the callback.
        if(canSendRedeemCode && redeemCodeInputField.text.Length > 0)
        {
            canSendRedeemCode = false;
            StartCoroutine(DatabaseHandler.Instance.IE_RedeemCode(redeemCodeInputField.text, (DatabaseHandler.RedeemStatus status) => 
            {
                canSendRedeemCode = true;

                switch (status) 
                {
                    case DatabaseHandler.RedeemStatus.OK:
                    UiManager.Instance.NotifyOnScreen(ScriptLocalization.Get("CODE REDEEMED"), 2f);
                    break;
                    case DatabaseHandler.RedeemStatus.AlreadyUsed:
                    UiManager.Instance.NotifyOnScreen(ScriptLocalization.Get("CODE USED"), 2f);
                    break;
                    case DatabaseHandler.RedeemStatus.NotValid:
                    UiManager.Instance.NotifyOnScreen(ScriptLocalization.Get("CODE NOT VALID"), 2f);
                    break;
                }
                Debug.Log(status);
            }));
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Only pausing, not resuming, refreshes the cloud button.
        if(pauseStatus == true)
        {
            SetCloudVisual();
        }
    }
}
