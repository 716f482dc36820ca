/*
 * Runs the main menu screen. Each activation refreshes the theme-letter percentage, highscore,
 * character badge, equipped character and skin images, quest panel and the one-time pop-ups from
 * shared singletons. Update then polls each frame for a locked quest's unlock countdown and the
 * barracks free-loot state, and it plays one attention tween every few seconds. The fields
 * waitingForQuest, isBarracksFree, notificationTime and canShowQuestNotification are set or reset
 * in ScreenActivation and read by Update. The button handlers switch screens through UiManager and
 * play a click; the character button also ends the character tutorial hint.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using I2.Loc;

public class UiScreenMainMenu : UiScreen 
{
	public UnityEngine.UI.Text themeLettersPercents;
	public GameObject themeLettersButton;
	public Text highscoreText;
	public UiPlaceholderGrid placeholderGrid;
	public RectTransform buttonCharacters;
	public RectTransform buttonHighScore;
	public RectTransform buttonBarracks;
	public RectTransform buttonStore;
	public RectTransform buttonQuests;
	public Text rankText;
	public Text bombLeftText;
	public Image rankProgressBar;
	public GameObject characterNotif;
	public Text characterNotifText;
	public GameObject barracksNotif;
	public Text barracksNotifText;
	public Text barracksTimer;
	public GameObject barracksFree;
	public Image characterImage;
	public Image skinImage;
	public GameObject questProgressBar;
	public Image questProgress;
	public Text questProgressPercent;
	public Text questName;
	public Text questTimer;
	public GameObject debugObject;
	public UiCard[] cards;
	public Tween[] tweenForReset;
	/// <summary>
	/// Countdown in seconds to the next attention tween. Activation sets it to 2, and after each
	/// pulse Update sets it to 3, so the first pulse comes 2 s after opening and later ones every 3
	/// s.
	/// </summary>
	private float notificationTime = 0f;
	/// <summary>
	/// Index of the tween in tweenForReset that was played last. Update moves it forward and wraps
	/// it round, so the pulses rotate through the array.
	/// </summary>
	private int notificationIndex = 0;
	/// <summary>
	/// Tween index 1 may play only while this flag is set, which happens when some active quest is
	/// already completed.
	/// </summary>
	private bool canShowQuestNotification = false;

	void Start ()
	{
		// The grid is rebuilt once, in this order, which fixes how the five menu buttons are laid
		// out.
		placeholderGrid.Clear(true);
		placeholderGrid.Add(buttonHighScore);
		placeholderGrid.Add(buttonCharacters);
		placeholderGrid.Add(buttonBarracks);
		placeholderGrid.Add(buttonStore);
		placeholderGrid.Add(buttonQuests);
		placeholderGrid.RepositionAll();
	}
    
    /// <summary>
    /// Set from outside, or by an activation that finds an affordable character not yet notified.
    /// ExecuteButtonCharacters always clears it.
    /// </summary>
    public bool shouldShowCharacterTutorial {get; set;}
	/// <summary>
	/// True when this activation showed the SwitchToCharacters hint. SelectFocusOnScreen then locks
	/// focus on the character button, and ExecuteButtonCharacters undoes that lock.
	/// </summary>
	private bool isSwitchToCharacterHint;
	protected override void ScreenActivation()
	{
		if (Singleton<ThemeLetters>.Instance.IsAllThemeCompleted())
		{
			themeLettersButton.SetActive(false);
		}
		else
		{
			themeLettersButton.SetActive(true);
			// The completion value is a fraction that gets rounded up: 0.423 becomes 42.3, which
			// becomes 43, shown as "43%".
			themeLettersPercents.text = Mathf.CeilToInt(Singleton<ThemeLetters>.Instance.GetCompletedPercent()*100f)+"%";
		}
		notificationTime = 2f;
        SetGoogleSocialVisual();
        // Reset together with the objects below, so the first free-loot check in Update turns the
        // barracks badge back on.
        isBarracksFree = false;
		barracksNotif.SetActive(false);
        barracksFree.SetActive(false);
		debugObject.SetActive(Singleton<GameSettings>.Instance.debug);

		RankPreferences rankPreferences = Singleton<RankPreferences>.Instance;
		highscoreText.text = ((int)Singleton<GameSettings>.Instance.data.highscore).ToString();

        isSwitchToCharacterHint = false;
        // This reads the flag before the character scan below can set it, so a flag raised by that
        // scan takes effect on a later activation or in ExecuteButtonCharacters.
        if (shouldShowCharacterTutorial)
        {
            if (Singleton<TutorialManager>.Instance.state == TutorialManager.State.Done)
            {
                if (Singleton<UiManager>.Instance.previousScreen == UiManager.Screens.Promotion || Singleton<UiManager>.Instance.previousScreen == UiManager.Screens.Aftermatch)
                {
                    Singleton<UiManager>.Instance.tutorial.Show(TutorialManager.State.SwitchToCharacters);
					isSwitchToCharacterHint = true;
                }
            }
        }


		// Counts unlocked characters. An unlocked character that has not been notified raises the
		// tutorial flag when the balance in its price currency covers the price; coins and money
		// are checked independently.
		int unlockCharacters = 0;
		for (int i = 0; i < Singleton<CharacterPreferences>.Instance.characterSettings.Count; i++)
		{
			CharacterPreferences.StateType state = Singleton<CharacterPreferences>.Instance.State(i);
			if (state == CharacterPreferences.StateType.Unlocked)
			{
				unlockCharacters++;
				CharacterPreferences.CharacterSettings characterSettings = Singleton<CharacterPreferences>.Instance.characterSettings [i];
				if (!Singleton<GameSettings>.Instance.data.characters [i].isNotified)
				{
					if (characterSettings.price.currency == Currency.coins && (int)Singleton<GameSettings>.Instance.data.coins >= characterSettings.price.value)
					{
						shouldShowCharacterTutorial = true;
					}
				    if (characterSettings.price.currency == Currency.money && (int)Singleton<GameSettings>.Instance.data.money >= characterSettings.price.value)
					{
						shouldShowCharacterTutorial = true;
					}
				}
			}
		}
		if (unlockCharacters > 0)
		{
			characterNotif.SetActive(true);
			// One unlocked character shows "!"; more show the count, so three show "3".
			if (unlockCharacters == 1)
			{
				characterNotifText.text = "!";
			}
			else
			{
				characterNotifText.text = unlockCharacters.ToString();
			}
		}
		else
		{
			characterNotif.SetActive(false);
		}
		barracksNotifText.text = "!";
		// characterEquipped is used as an index, so characterSprites must have an entry for every
		// character value.
		characterImage.sprite = Singleton<UiManager>.Instance.screenCharacters.characterSprites [(int)Singleton<GameSettings>.Instance.data.characterEquipped];
		characterImage.SetNativeSize();

		// While the tutorial is in any of these character-related states, the SwitchToCharacters
		// step is activated again, so the tutorial resumes whenever the menu opens.
		switch(Singleton<TutorialManager>.Instance.state)
		{
		case TutorialManager.State.Promotion:
		case TutorialManager.State.SwitchToCharacters:
		case TutorialManager.State.BuyCharacter:
			Singleton<TutorialManager>.Instance.Activate(TutorialManager.State.SwitchToCharacters);
			break;
		default:
			break;
		}
		Singleton<QuestManager>.Instance.CheckAll();
		int questCount = Mathf.Clamp(Singleton<QuestManager>.Instance.GetCountUnlockedQuest(), 0, 5);
		List<Quest> quests = Singleton<QuestManager>.Instance.GetAllQuests();
		bool allQuestsCompleted = true;
		waitingForQuest = null;
		questProgressBar.SetActive (true);
		canShowQuestNotification = false;
		questTimer.text = string.Empty;
		// The quest title comes from the first active quest in list order.
		for (int i = 0; i < quests.Count; i++) 
		{
			if (quests [i].IsActive)
			{
				allQuestsCompleted = false;
				questName.text = quests [i].QuestAttributes.titleLocalized;
				break;
			}
		}
		// With no active quest, the first quest that is not yet unlocked becomes waitingForQuest
		// and Update shows its countdown. If every quest is unlocked, "NO QUESTS" is shown and the
		// bar is hidden.
		if (allQuestsCompleted) 
		{
			for (int i = 0; i < quests.Count; i++) 
			{
				if (!quests [i].IsUnlocked) 
				{
					waitingForQuest = quests [i];
					questProgressBar.SetActive (false);
					questName.text = string.Empty;
					break;
				}
			}
			if (waitingForQuest == null) 
			{
				questTimer.text = ScriptLocalization.Get ("NO QUESTS");
				questProgressBar.SetActive (false);
				questName.text = string.Empty;
			}
		}
		questProgressPercent.text = Singleton<QuestManager>.Instance.GetCurrentProgress() + "%";
		// Quest tween index 1 is allowed only if an active quest is completed.
		for (int i = 0; i < quests.Count; i++) 
		{
			if (quests [i].IsActive && quests [i].IsCompleted)
			{
				canShowQuestNotification = true;
				break;
			}
		}
		// Progress is a percentage, so 75 gives a fill of 0.75 and the text "75%".
		questProgress.fillAmount = Singleton<QuestManager>.Instance.GetCurrentProgress() / 100f;

		for (int i = 0; i < cards.Length; i++) 
		{
			cards [i].BaseInit ();
			// Cards appear staggered by 0.1 s each: card 0 at 0 s and card 2 at 0.2 s.
			cards [i].Show (0.1f * i, true);
		}
		// The rate pop-up appears only when the counter is exactly 2. Moving the counter to 3
		// stops it from showing again; the notification pop-up works the same way with 0 and 1.
		if (Singleton<GameSettings>.Instance.data.dialogs.showed_rate == 2)
		{
			Singleton<GameSettings>.Instance.data.dialogs.showed_rate = 3;
			Singleton<PopUpManager>.Instance.ShowRateUs ();
		}
		if (Singleton<GameSettings>.Instance.data.dialogs.showed_notification == 0)
		{
			Singleton<GameSettings>.Instance.data.dialogs.showed_notification = 1;
			Singleton<PopUpManager>.Instance.ShowNotification ();
		}
		skinImage.enabled = false;
		// Only the first equipped skin is drawn, and the image stays hidden when no skin is
		// equipped.
		for (int i = 0; i < Singleton<GameSettings>.Instance.data.skins.Count; i++) 
		{
			if (Singleton<GameSettings>.Instance.data.skins [i].isEquipped == Pref.BoolType.True)
			{
				skinImage.enabled = true;
				skinImage.sprite = Singleton<SkinPreferences>.Instance.GetSettings (Singleton<GameSettings>.Instance.data.skins [i].type).render;
				break;
			}
		}
    }

    protected override void ScreenDeactivation()
    {
    }

    public override void SelectFocusOnScreen()
    {
        // In the character tutorial states, or after the hint, navigation on the character button
        // is set to None and the button is selected, so a controller cannot move away.
        // ExecuteButtonCharacters sets navigation back to Automatic.
        switch(Singleton<TutorialManager>.Instance.state)
        {
            case TutorialManager.State.Promotion:
            case TutorialManager.State.SwitchToCharacters:
            case TutorialManager.State.BuyCharacter:
				{
					Button button = buttonCharacters.transform.GetChild(0).GetComponent<Button>();
					Controller.ChangeNavigationMode (button, UnityEngine.UI.Navigation.Mode.None);
					Controller.SelectedGameObject = button.gameObject;
					Controller.ReSelectGameObject (1f);
				}
                break;
            default:
				if (isSwitchToCharacterHint)
				{
					Button button = buttonCharacters.transform.GetChild(0).GetComponent<Button>();
					Controller.ChangeNavigationMode (button, UnityEngine.UI.Navigation.Mode.None);
					Controller.SelectedGameObject = button.gameObject;
					Controller.ReSelectGameObject (1f);
				}
				else
				{
					base.SelectFocusOnScreen();
				}
                break;
        }
    }

	/// <summary>
	/// Non-null only while no quest is active and this quest is still locked; Update counts down to
	/// its unlock time.
	/// </summary>
	Quest waitingForQuest = null;
	/// <summary>
	/// Holds the free-loot state that was last shown, so Update toggles the barracks objects only
	/// when that state changes.
	/// </summary>
	bool isBarracksFree;
    void Update()
	{
		if (waitingForQuest != null)
		{
			// unlockTime is Unix time, and the remaining span is measured against the current UTC
			// time.
			TimeSpan ts = Functions.FromUnixTime (waitingForQuest.unlockTime) - DateTime.UtcNow;
			if (ts.TotalSeconds > 0)
			{
				questTimer.text = Functions.GetTimeFormat (ts);
				questProgress.fillAmount = 0f;
			}
			else
			{
				// Clearing waitingForQuest makes this refresh run only once. It then shows the
				// bar, the progress and the title of the first active quest.
				waitingForQuest = null;
				int questCount = Mathf.Clamp(Singleton<QuestManager>.Instance.GetCountUnlockedQuest(), 0, 5);
				questProgressPercent.text = Singleton<QuestManager>.Instance.GetCurrentProgress() + "%";
				questProgress.fillAmount = Singleton<QuestManager>.Instance.GetCurrentProgress() / 100f;

				List<Quest> quests = Singleton<QuestManager>.Instance.GetAllQuests();
				questTimer.text = string.Empty;
				questProgressBar.SetActive (true);
				for (int i = 0; i < quests.Count; i++) 
				{
					if (quests [i].IsActive)
					{
						questName.text = quests [i].QuestAttributes.titleLocalized;
						break;
					}
				}
			}
		}

		if (Singleton<LootManager>.Instance.IsFreeLoot()) 
		{
			if (!isBarracksFree) 
            {	
                isBarracksFree = true;
				barracksTimer.text = string.Empty;
				barracksFree.SetActive (true);
				barracksNotif.SetActive(true);
			}
		}
		else
		{
			// The remaining-time text is rewritten every frame while loot is not free.
			barracksTimer.text = Singleton<LootManager>.Instance.GetRemainingTime ();
			if (isBarracksFree) 
			{
				isBarracksFree = false;
				barracksFree.SetActive (false);
				barracksNotif.SetActive(false);
			}
		}

		// When the countdown expires, up to tweenForReset.Length slots are scanned, starting at
		// the slot after the last one played. The first slot that is non-null, active in the
		// hierarchy and allowed plays. With 4 tweens and index 3, it tries 0, then 1 (allowed only
		// with a quest notification), then 2. If none qualifies, nothing plays but the 3 s wait
		// still starts.
		if (notificationTime >= 0f)
		{
			notificationTime -= Time.deltaTime;
			if (notificationTime <= 0f)
			{
				for (int i = 0; i < tweenForReset.Length; i++) 
				{
					notificationIndex++;
					if (notificationIndex >= tweenForReset.Length) 
					{
						notificationIndex = 0;
					}
					if (tweenForReset [notificationIndex] != null && tweenForReset [notificationIndex].gameObject.activeInHierarchy) 
					{
						// && binds tighter than ||, so this reads "any index but 1, or index 1
						// when a quest notification is allowed".
						if (notificationIndex == 1 && canShowQuestNotification || notificationIndex != 1)
						{
							tweenForReset [notificationIndex].PlayForward ();
							break;
						}
					}
				}
				notificationTime = 3f;
			}
		}
    }

    protected override void InternetConnectionChanged()
    {
        Debug.Log("InternetConnectionChanged:" + isInternet);
    }

    public GameObject googleSocial;
    public Text googleSocialText;
    public void SetGoogleSocialVisual()
    {
        // The button shows only on Android. Its label matches the sign-in state at the time of the
        // call, which happens on each activation.
        googleSocial.SetActive(Application.platform == RuntimePlatform.Android);
        if (Singleton<SocialManager>.Instance.isSignedIn)
        {
            googleSocialText.text = ScriptLocalization.Get("LOGOUT");
        }
        else
        {
            googleSocialText.text = ScriptLocalization.Get("LOGIN");
        }
    }

    public void ExecuteButtonPlay()
    {
		Singleton<UiManager>.Instance.ActivateLogoFader ();
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Game, 0.3f);
        Singleton<GameMaster>.Instance.StartGame(0.5f);
        Singleton<AudioManager>.Instance.PlayUiClick();
    }

    public void ExecuteButtonDebug()
    {
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Debug, 0.3f);
        Singleton<AudioManager>.Instance.PlayUiClick();
    }

    public override void DebugOnInputKeySpace()
    {
        ExecuteButtonPlay();
    }

    public void ExecuteButtonCharacters()
    {
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Characters, 0.3f);
		Singleton<AudioManager>.Instance.PlayUiClick ();
        // This ends the tutorial step and gives back the Automatic navigation that
        // SelectFocusOnScreen had replaced with None.
        if (Singleton<TutorialManager>.Instance.state == TutorialManager.State.SwitchToCharacters || isSwitchToCharacterHint)
        {
            Singleton<TutorialManager>.Instance.Deactivate(0);
			Button button = buttonCharacters.transform.GetChild(0).GetComponent<Button>();
			Controller.ChangeNavigationMode (button, UnityEngine.UI.Navigation.Mode.Automatic);
        }
        // Every unlocked character is marked as notified, so the next activation does not raise
        // the flag again for them.
        if (shouldShowCharacterTutorial)
        {
            Singleton<UiManager>.Instance.tutorial.Hide (true);
			for (int i = 0; i < Singleton<CharacterPreferences>.Instance.characterSettings.Count; i++)
			{
				CharacterPreferences.StateType state = Singleton<CharacterPreferences>.Instance.State(i);
				if (state == CharacterPreferences.StateType.Unlocked)
				{
					Singleton<GameSettings>.Instance.data.characters [i].isNotified = true;
				}
			}
        }
        shouldShowCharacterTutorial = false;
    }

    public void ExecuteButtonBarracks()
    {
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Storage, 0.3f);
        Singleton<AudioManager>.Instance.PlayUiClick();
    }

    public void ExecuteButtonStore()
    {
        // The store opens on its coins section.
        Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.coins;
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Store, 0.3f);
        Singleton<AudioManager>.Instance.PlayUiClick();
    }

    public void ExecuteButtonQuests()
    {
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Quests, 0.3f);
        Singleton<AudioManager>.Instance.PlayUiClick();
    }

    public void ExecuteOptions()
    {
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Options, 0.3f);
        Singleton<AudioManager>.Instance.PlayUiClick();
    }

    public void ExecuteProfile()
    {
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Profile, 0.3f);
        Singleton<AudioManager>.Instance.PlayUiClick();
    }

    public void ExecuteButtonLeaderboard()
    {
        // The leaderboard request coroutine runs on this component and starts before the screen
        // switch.
        StartCoroutine(Singleton<DatabaseHandler>.Instance.IE_RequestLeaderboard());

        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Leaderboards, 0.3f);
        Singleton<AudioManager>.Instance.PlayUiClick();
    }

    public void ExecuteButtonGoogleSocial()
    {
        if (Singleton<SocialManager>.Instance.isSignedIn)
        {
            Singleton<SocialManager>.Instance.SignOut();
        }
        else
        {
            Singleton<SocialManager>.Instance.SignIn();
        }
        Singleton<AudioManager>.Instance.PlayUiClick();
    }

	public void ExecuteButtonThemeLetters()
	{
		Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.ThemeLetters, 0.3f);
		Singleton<AudioManager>.Instance.PlayUiClick();
	}

	public override void GoBack()
	{
		// Back opens the Quit screen only after the tutorial is done, and only on the two Android
		// platform types; otherwise it does nothing.
		if (Singleton<TutorialManager>.Instance.state == TutorialManager.State.Done)
		{
            if (Singleton<BuildPreferences>.Instance.platformSettingsType == BuildPreferences.PlatformSettingsType.AndroidMobile || Singleton<BuildPreferences>.Instance.platformSettingsType == BuildPreferences.PlatformSettingsType.AndroidConsole)
            {
                Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Quit, 0.3f);
                Singleton<AudioManager>.Instance.PlayUiClick();
            }
        }
	}
}
