/*
 * Drives the in-game pause screen. Activation enables the home button only after the tutorial is
 * done, syncs the sound and music toggles, builds the card grid for the controller or touch layout
 * and the platform, and fills the controls and quest cards. It then mutes sound effects until the
 * screen is left, when SetSounds reapplies the stored setting. The quest card either names the
 * active quest or, when none is active, stores the first locked quest in waitingForQuest, and
 * Update counts down to its unlock time before filling in progress. Resume hands control back to
 * the game screen with a delay value, while home unpauses and ends the game.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UiScreenPause : UiScreen
{
    public Button homeButton;
    public Text soundText, musicText;
    public Toggle toggleMusic, toggleSound;

    public UiPlaceholderGrid grid;

    public GameObject dpadGO, swipeGO;
    public Text controlsLabel, dpadLabel;
    public Text languageButtonText;

    public Image languageImage;
    /// <summary>
    /// Indexed in step with LocalizationManager.GetAllLanguages(), so it needs at least as many
    /// entries as there are languages.
    /// </summary>
    public Sprite[] languageSprites;

    //Quests
    public GameObject questProgressBar;
    public Image questProgress;
  
    public Text questProgressPercent;
    public Text questCountText;
    public Text questName;
    public Text questTimer;
    public GameObject questCompleted;


    /// <summary>
    /// Set only by SetQuestsVisual when no quest is active. While it is non-null, Update shows the
    /// countdown to its unlockTime, and Update clears it once that time has passed.
    /// </summary>
    private Quest waitingForQuest;

    /// <summary>
    /// Cards are added to the grid through their RectTransform, and the show loop looks the UiCard
    /// back up from that transform.
    /// </summary>
    public UiCard soundCard, musicCard, questCard, controlsCard, languageCard;
    public Button controlsButton, languageButton;
    public GameObject controlsArrow1, controlsArrow2, languageArrow1, languageArrow2;

    protected override void ScreenActivation()
    {
        // Home stays disabled until TutorialManager reports Done.
        if (Singleton<TutorialManager>.Instance.state == TutorialManager.State.Done)
            homeButton.interactable = true;
        else
            homeButton.interactable = false;

        toggleSound.isOn = Singleton<GameSettings>.Instance.data.options.sound;
        SetSoundVisual();
        toggleMusic.isOn = Singleton<GameSettings>.Instance.data.options.music;
        SetMusicVisual();

        SetLanguageVisual();

        grid.Clear(true);

        // Controller layout: on tvOS and the Android console build type, the controls card is left
        // out and hidden; elsewhere all five cards are used. The language button is selectable
        // unless localization is disabled, and all arrow objects are hidden.
        if (Singleton<Controller>.Instance.IsEnabled)
        {
            if (Singleton<BuildPreferences>.Instance.platformSettingsType == BuildPreferences.PlatformSettingsType.tvOS ||
                Singleton<BuildPreferences>.Instance.platformSettingsType == BuildPreferences.PlatformSettingsType.AndroidConsole)
            {
                grid.Add(questCard.GetComponent<RectTransform>());
                grid.Add(soundCard.GetComponent<RectTransform>());
                grid.Add(musicCard.GetComponent<RectTransform>());
                grid.Add(languageCard.GetComponent<RectTransform>());
                controlsCard.gameObject.SetActive(false);
            }
            else
            {
                grid.Add(questCard.GetComponent<RectTransform>());
                grid.Add(soundCard.GetComponent<RectTransform>());
                grid.Add(musicCard.GetComponent<RectTransform>());
                grid.Add(controlsCard.GetComponent<RectTransform>());
                grid.Add(languageCard.GetComponent<RectTransform>());
            }

            if (Singleton<GameSettings>.Instance.disableLocalization)
                languageButton.interactable = false;
            else
                languageButton.interactable = true;

            controlsArrow1.SetActive(false);
            controlsArrow2.SetActive(false);
            controlsButton.interactable = true;

            languageArrow1.SetActive(false);
            languageArrow2.SetActive(false);
        }
        else
        {
            grid.Add(questCard.GetComponent<RectTransform>());
            grid.Add(soundCard.GetComponent<RectTransform>());
            grid.Add(musicCard.GetComponent<RectTransform>());
            grid.Add(controlsCard.GetComponent<RectTransform>());
            grid.Add(languageCard.GetComponent<RectTransform>());

            languageButton.interactable = false;
            if (Singleton<GameSettings>.Instance.disableLocalization)
            {
                languageArrow1.SetActive(false);
                languageArrow2.SetActive(false);
            }
            else
            {
                languageArrow1.SetActive(true);
                languageArrow2.SetActive(true);
            }

            controlsButton.interactable = false;
            controlsArrow1.SetActive(true);
            controlsArrow2.SetActive(true);
        }

        // Start values step by 0.1 per index, so the fifth card (index 4) gets 0.4. A grid item
        // without a UiCard would make GetComponent return null and throw.
        for (int i = 0; i < grid.GetRTItems().Count; i++)
        {
            grid.GetRTItems()[i].GetComponent<UiCard>().BaseInit();
            grid.GetRTItems()[i].gameObject.SetActive(true);
            grid.GetRTItems()[i].GetComponent<UiCard>().Show(i * 0.1f, true);
        }

        grid.RepositionAll();

        // The controls and quest cards are filled after the grid is shown. SetQuestsVisual also
        // sets waitingForQuest, which Update then watches.
        SetControlsVisual();
        SetQuestsVisual();

        // The mute lasts until ScreenDeactivation calls SetSounds.
        Singleton<AudioManager>.Instance.MuteSounds();
    }

    protected override void ScreenDeactivation()
    {
        // Reapplies the stored sound setting through the same call the sound toggle uses, which
        // ends the mute set on activation.
        Singleton<AudioManager>.Instance.SetSounds();
    }


    private void Update()
    {
        //Quests
        if (waitingForQuest != null)
        {
            // unlockTime is a Unix time, and subtracting UtcNow gives the time left. For example,
            // an unlock 90 seconds ahead gives TotalSeconds of 90, and the timer shows that span
            // with an empty fill.
            TimeSpan time = (Functions.FromUnixTime(waitingForQuest.unlockTime) - DateTime.UtcNow);
            if (time.TotalSeconds > 0)
            {
                questTimer.text = Functions.GetTimeFormat(time);
                questProgress.fillAmount = 0;
            }
            else
            {
                // Clearing the field first makes this branch run only once. The card is then
                // rebuilt in place from countdown to progress view, with the bar shown and the
                // timer text emptied.
                waitingForQuest = null;
                // The count is clamped to 0..5 and shown over a fixed 5, so 7 unlocked quests read
                // 5/5 and a negative count reads 0/5.
                int currentQuestCountUnlocked = Mathf.Clamp(Singleton<QuestManager>.Instance.GetCountUnlockedQuest(), 0, 5);
                questProgressPercent.text = Singleton<QuestManager>.Instance.GetCurrentProgress() + "%";
                // Progress is read as a percent: 40 shows 40% and gives a fill of 0.4.
                questProgress.fillAmount = Singleton<QuestManager>.Instance.GetCurrentProgress() / 100.0f;
                questCountText.text = currentQuestCountUnlocked + "/" + 5;
                var quests = Singleton<QuestManager>.Instance.GetAllQuests();
                questTimer.text = String.Empty;
                questProgressBar.SetActive(true);
                questCompleted.SetActive(false);

                // The first active quest in list order names the card. If none is active, the name
                // keeps the empty value SetQuestsVisual gave it.
                for (int i = 0; i < quests.Count; i++)
                {
                    if (quests[i].IsActive)
                    {
                        questName.text = quests[i].QuestAttributes.titleLocalized;
                        break;
                    }
                }
            }
        }
    }

    public override void DebugOnInputKeySpace()
    {
        ExecuteButtonResumeGame();
    }

    public void ExecuteButtonResumeGame()
    {
        // Set before the screen switch, so the 0.8 value is already in place when the game screen
        // takes over.
        Singleton<GameMaster>.Instance.unPauseGameForTime = 0.8f;
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Game, 0.3f);
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    public void ExecuteButtonHome()
    {
        // The pause flag and timeScale are reset before EndGame runs. The Game screen is shown
        // rather than the main menu, and whatever follows is left to EndGame.
        GameStateManager.isPaused = false;
        Time.timeScale = 1f;
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Game, 0.3f);
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
        Singleton<GameMaster>.Instance.EndGame();
    }

    /// <summary>
    /// Same cycle as the options screen (swipe to dpad_left to dpad_right to swipe), but the game
    /// screen is also told to refresh, so the change reaches the running game.
    /// </summary>
    public void ExecuteButtonControlsLeft()
    {
        if (Singleton<GameSettings>.Instance.data.options.controls == Controls.swipe)
        {
            Singleton<GameSettings>.Instance.data.options.controls = Controls.dpad_left;
        }
        else if (Singleton<GameSettings>.Instance.data.options.controls == Controls.dpad_left)
        {
            Singleton<GameSettings>.Instance.data.options.controls = Controls.dpad_right;
        }
        else if (Singleton<GameSettings>.Instance.data.options.controls == Controls.dpad_right)
        {
            Singleton<GameSettings>.Instance.data.options.controls = Controls.swipe;
        }

        SetControlsVisual();
        Singleton<UiManager>.Instance.screenGame.RefreshControl();
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    /// <summary>
    /// The reverse cycle (swipe to dpad_right to dpad_left to swipe), also pushed to the game
    /// screen.
    /// </summary>
    public void ExecuteButtonControlsRight()
    {
        if (Singleton<GameSettings>.Instance.data.options.controls == Controls.swipe)
        {
            Singleton<GameSettings>.Instance.data.options.controls = Controls.dpad_right;
        }
        else if (Singleton<GameSettings>.Instance.data.options.controls == Controls.dpad_left)
        {
            Singleton<GameSettings>.Instance.data.options.controls = Controls.swipe;
        }
        else if (Singleton<GameSettings>.Instance.data.options.controls == Controls.dpad_right)
        {
            Singleton<GameSettings>.Instance.data.options.controls = Controls.dpad_left;
        }

        SetControlsVisual();
        Singleton<UiManager>.Instance.screenGame.RefreshControl();
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    /// <summary>
    /// Steps one language back with wrap, using the first entry contained in CurrentLanguage. The
    /// quest card is refreshed too, since its title comes from titleLocalized. That refresh also
    /// reruns CheckAll and restarts any countdown.
    /// </summary>
    public void ExecuteButtonLanguageLeft()
    {
        var list = LocalizationManager.GetAllLanguages();

        for (int i = 0; i < list.Count; i++)
        {
            if (LocalizationManager.CurrentLanguage.Contains(list[i]) == true)
            {
                int newIndex = 0;
                if (i - 1 < 0)
                    newIndex = list.Count - 1;
                else
                    newIndex = i - 1;

                LocalizationManager.CurrentLanguage = list[newIndex];
                break;
            }
        }

        SetLanguageVisual();
        SetControlsVisual();
        SetSoundVisual();
        SetMusicVisual();
        SetQuestsVisual();

        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    /// <summary>
    /// Steps one language forward, wrapping from the last index to 0, then refreshes the same
    /// labels and quest card.
    /// </summary>
    public void ExecuteButtonLanguageRight()
    {
        var list = LocalizationManager.GetAllLanguages();

        for (int i = 0; i < list.Count; i++)
        {
            if (LocalizationManager.CurrentLanguage.Contains(list[i]) == true)
            {
                int newIndex = 0;
                if (i + 1 >= list.Count)
                    newIndex = 0;
                else
                    newIndex = i + 1;

                LocalizationManager.CurrentLanguage = list[newIndex];
                break;
            }
        }

        SetLanguageVisual();
        SetControlsVisual();
        SetSoundVisual();
        SetMusicVisual();
        SetQuestsVisual();

        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    public void ExecuteButtonSound()
    {
        // Writes the toggle state and applies it at once through SetSounds, the same call
        // ScreenDeactivation uses.
        Singleton<GameSettings>.Instance.data.options.sound = toggleSound.isOn;
        SetSoundVisual();
        Singleton<AudioManager>.Instance.SetSounds();
    }

    public void ExecuteButtonMusic()
    {
        Singleton<GameSettings>.Instance.data.options.music = toggleMusic.isOn;
        SetMusicVisual();
        Singleton<AudioManager>.Instance.SetMusic();
    }


    private void SetSoundVisual()
    {
        if (Singleton<GameSettings>.Instance.data.options.sound)
            soundText.text = ScriptLocalization.Get("SOUNDS_ON");
        else
            soundText.text = ScriptLocalization.Get("SOUNDS_OFF");
    }

    private void SetMusicVisual()
    {
        if (Singleton<GameSettings>.Instance.data.options.music)
            musicText.text = ScriptLocalization.Get("MUSIC_ON");
        else
            musicText.text = ScriptLocalization.Get("MUSIC_OFF");
    }

    /// <summary>
    /// Both dpad schemes show the dpad object with a side label. Any other value shows the swipe
    /// view and leaves dpadLabel as it was.
    /// </summary>
    private void SetControlsVisual()
    {
        if (Singleton<GameSettings>.Instance.data.options.controls == Controls.dpad_right)
        {
            dpadGO.SetActive(true);
            swipeGO.SetActive(false);
            controlsLabel.text = ScriptLocalization.Get("CONTROL_SCHEME_1");
            dpadLabel.text = ScriptLocalization.Get("RIGHT");
        }
        else if (Singleton<GameSettings>.Instance.data.options.controls == Controls.dpad_left)
        {
            dpadGO.SetActive(true);
            swipeGO.SetActive(false);
            controlsLabel.text = ScriptLocalization.Get("CONTROL_SCHEME_1");
            dpadLabel.text = ScriptLocalization.Get("LEFT");
        }
        else
        {
            dpadGO.SetActive(false);
            swipeGO.SetActive(true);
            controlsLabel.text = ScriptLocalization.Get("CONTROL_SCHEME_2");
        }
    }

    /// <summary>
    /// Uses the sprite at the first matching language's index. If none matches, the sprite is kept,
    /// while the text always shows CurrentLanguage.
    /// </summary>
    private void SetLanguageVisual()
    {
        var list = LocalizationManager.GetAllLanguages();

        for (int i = 0; i < list.Count; i++)
        {
            if (LocalizationManager.CurrentLanguage.Contains(list[i]) == true)
            {
                languageImage.sprite = languageSprites[i];
                break;
            }
        }

        languageButtonText.text = LocalizationManager.CurrentLanguage;
    }

    private void SetQuestsVisual()
    {
        // QuestManager.CheckAll runs before any quest state is read below.
        Singleton<QuestManager>.Instance.CheckAll();

        int currentQuestCountUnlocked = Mathf.Clamp(Singleton<QuestManager>.Instance.GetCountUnlockedQuest(), 0, 5);


        var quests = Singleton<QuestManager>.Instance.GetAllQuests();
        // Stays true only if no quest is active. In that case the code below chooses between a
        // countdown and the No quests text.
        bool isQuestForTimer = true;

        // Every call starts from the progress-bar state with no timer and no waiting quest, so
        // calling it again resets any countdown in progress.
        waitingForQuest = null;
        questProgressBar.SetActive(true);
        questCompleted.SetActive(false);
        questTimer.text = String.Empty;

        for (int i = 0; i < quests.Count; i++)
        {
            if (quests[i].IsActive)
            {
                isQuestForTimer = false;

                questName.text = quests[i].QuestAttributes.titleLocalized;
              
                break;
            }
        }

        if (isQuestForTimer)
        {
            // The first quest that is not unlocked becomes the one Update counts down to. While
            // waiting, its name is blanked and the bar is hidden.
            for (int i = 0; i < quests.Count; i++)
            {
                if (!quests[i].IsUnlocked)
                {
                    waitingForQuest = quests[i];
                    questProgressBar.SetActive(false);
                    questName.text = String.Empty;
                    break;
                }
            }

            // With no active and no locked quest, the timer text shows No quests instead of a
            // countdown.
            if (waitingForQuest == null)
            {
                questTimer.text = "No quests";
                questProgressBar.SetActive(false);
                questName.text = String.Empty;
            }
        }


        // Percent, fill and count are written in every case, even when the bar is hidden.
        questProgressPercent.text = Singleton<QuestManager>.Instance.GetCurrentProgress() + "%";
        questProgress.fillAmount = Singleton<QuestManager>.Instance.GetCurrentProgress() / 100.0f;
        questCountText.text = currentQuestCountUnlocked + "/" + 5;
    }

    /// <summary>
    /// Back resumes the game rather than going home.
    /// </summary>
    public override void GoBack()
    {
        ExecuteButtonResumeGame();
    }
}
