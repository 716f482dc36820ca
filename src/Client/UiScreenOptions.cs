/*
 * Runs the options screen. On activation it copies the stored sound, music, frame-rate, replay and
 * control settings into the toggles and labels, then rebuilds the card grid with a layout that
 * depends on whether the controller is enabled. Button handlers write a toggle state or a cycled
 * value back into GameSettings.data.options, refresh the matching label through the Set...Visual
 * helpers, and apply the value through AudioManager or GameSettings. The language arrows step
 * through the I2 language list. Labels set from code are fetched once with ScriptLocalization.Get,
 * so every visual helper is rerun after a language change. Leaving the screen clears the grid.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UiScreenOptions : UiScreen
{
	public RectTransform soundsRT, musicRT, controlsRT, fpsRT, replayRT, languageRT;
	public Text soundsButtonText, musicButtonText, fpsButtonText, replayButtonText, languageButtonText;
    public GameObject dpadGO, swipeGO;
    public Text controlsLabel, dpadLabel;

	public UiPlaceholderGrid grid;	

    public Toggle toggleMusic, toggleSound, toggleFps, toggleReplay;
    public Button controlsButton, languageButton;
    public GameObject controlsArrow1, controlsArrow2, languageArrow1, languageArrow2;

    public Image languageImage;
    /// <summary>
    /// Indexed in step with LocalizationManager.GetAllLanguages(). It needs at least as many
    /// entries as there are languages, or SetLanguageVisual throws when it matches a later index.
    /// </summary>
    public Sprite[] languageSprites;
    /// <summary>
    /// Spacer card, built on the first activation and reused afterwards. Only the non-controller
    /// layout puts it into the grid.
    /// </summary>
    private GameObject emptyGameObject;

    protected override void ScreenActivation()
    {
        toggleSound.isOn = Singleton<GameSettings>.Instance.data.options.sound;
        SetSoundVisual();
        toggleMusic.isOn = Singleton<GameSettings>.Instance.data.options.music;
        SetMusicVisual();
        toggleFps.isOn = Singleton<GameSettings>.Instance.data.options.fps60;
        SetFpsVisual();

        toggleReplay.isOn = Singleton<GameSettings>.Instance.data.options.replayKit;
        SetReplayKit();

        SetLanguageVisual();

        SetControlsVisual();

        // Emptied before either layout below adds its cards.
        grid.Clear(true);

        if (emptyGameObject == null)
        {
            // A plain GameObject is cloned under this screen's transform and the original is
            // destroyed, which leaves one parented object. The final loop calls
            // GetComponent<UiCard>() on every grid item, so the clone needs a UiCard (with a
            // TweenAlpha in tAlpha) and a CanvasGroup, like any real card.
            GameObject blank = new GameObject();
            emptyGameObject = Instantiate(blank, transform);
            Destroy(blank);
            emptyGameObject.AddComponent<RectTransform>();
            var card = emptyGameObject.AddComponent<UiCard>();
            card.tAlpha = emptyGameObject.AddComponent<TweenAlpha>();
            emptyGameObject.AddComponent<CanvasGroup>();
        }

        // Controller layout: only sound, music and language go into the grid, and the controls and
        // fps rows are hidden. The language button is selectable unless localization is disabled.
        // The controls button stays interactable, and all arrow objects are hidden.
        if (Singleton<Controller>.Instance.IsEnabled)
        {
            grid.Add(soundsRT);
            grid.Add(musicRT);
            grid.Add(languageRT);

            soundsRT.gameObject.SetActive(true);
            musicRT.gameObject.SetActive(true);
            controlsRT.gameObject.SetActive(false);
            fpsRT.gameObject.SetActive(false);
            languageRT.gameObject.SetActive(true);

            // The replay row is hidden in both layouts, even though its toggle and label are set
            // above.
            replayRT.gameObject.SetActive(false);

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
            soundsRT.gameObject.SetActive(true);
            musicRT.gameObject.SetActive(true);
            controlsRT.gameObject.SetActive(true);
            fpsRT.gameObject.SetActive(true);
            languageRT.gameObject.SetActive(true);
            toggleReplay.interactable = true;
            replayRT.gameObject.SetActive(false);

            grid.Add(controlsRT);
            grid.Add(soundsRT);
            grid.Add(musicRT);
            grid.Add(fpsRT);
            grid.Add(emptyGameObject.GetComponent<RectTransform>());// empty(for swap space between arrows)
            grid.Add(languageRT);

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

        // Each grid item must carry a UiCard, or GetComponent returns null and this loop throws.
        // Items are re-initialized, activated and shown with a start value that grows by 0.1 per
        // index, so in the touch layout the sixth item (index 5) gets 0.5.
        for (int i = 0; i < grid.GetRTItems().Count; i++)
        {
            grid.GetRTItems()[i].GetComponent<UiCard>().BaseInit();
            grid.GetRTItems()[i].gameObject.SetActive(true);
            grid.GetRTItems()[i].GetComponent<UiCard>().Show(i * 0.1f, true);
        }

        // Positions are computed only after every card has been added and shown.
        grid.RepositionAll();
    }

    protected override void ScreenDeactivation()
    {
        grid.Clear(true);
    }

    protected override void InternetConnectionChanged()
    {
        Debug.Log("InternetConnectionChanged:" + isInternet);
    }

	public override void DebugOnInputKeySpace () {
		ExecuteButtonHome ();
	}	

	public void ExecuteButtonHome ()
	{
        Singleton<UiManager>.Instance.SwitchToScreen (UiManager.Screens.MainMenu, 0.3f);
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    /// <summary>
    /// Reads the toggle's isOn, so it relies on the toggle having already flipped. The label is
    /// refreshed from the stored value, and then AudioManager applies it.
    /// </summary>
    public void ExecuteButtonSound()
    {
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

    /// <summary>
    /// Stores the flag and passes it to SetQualitySettings. Antialiasing is turned off on every
    /// change, whatever the new value is.
    /// </summary>
    public void ExecuteButtonFps()
    {
        Singleton<GameSettings>.Instance.data.options.fps60 = toggleFps.isOn;
        SetFpsVisual();
        Singleton<GameSettings>.Instance.SetQualitySettings(Singleton<GameSettings>.Instance.data.options.fps60);
        Singleton<GameSettings>.Instance.SetAntialiasing(false);
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    public void ExecuteButtonReplayKit()
    {
        Singleton<GameSettings>.Instance.data.options.replayKit = toggleReplay.isOn;
        SetReplayKit();
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    /// <summary>
    /// Cycles swipe to dpad_left, dpad_left to dpad_right, and dpad_right back to swipe. Any other
    /// Controls value is left unchanged, though the label is still refreshed.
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
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    /// <summary>
    /// Runs the same cycle backwards (swipe to dpad_right to dpad_left to swipe), so one right
    /// press undoes one left press.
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
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    /// <summary>
    /// Finds the first language whose name is contained in CurrentLanguage and steps one back,
    /// wrapping around: with three languages, index 0 goes to 2. If no entry matches,
    /// CurrentLanguage stays as it is, but the labels are still refreshed.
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

        // Labels set from code still hold strings fetched in the old language, so each helper runs
        // again to fetch them anew.
        SetLanguageVisual();
        SetControlsVisual();
        SetSoundVisual();
        SetMusicVisual();
        SetReplayKit();
        SetFpsVisual();

        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    /// <summary>
    /// Same search, stepping forward with wrap: with three languages, index 2 goes to 0.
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
        SetReplayKit();
        SetFpsVisual();

        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    /// <summary>
    /// Picks the sprite at the index of the first matching language. If nothing matches, the
    /// previous sprite stays, while the text always shows CurrentLanguage.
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

    private void SetSoundVisual()
    {
        if (Singleton<GameSettings>.Instance.data.options.sound)
            soundsButtonText.text = ScriptLocalization.Get("SOUNDS_ON");
        else
            soundsButtonText.text = ScriptLocalization.Get("SOUNDS_OFF");
    }

    private void SetMusicVisual()
    {
        if (Singleton<GameSettings>.Instance.data.options.music)
            musicButtonText.text = ScriptLocalization.Get("MUSIC_ON");
        else
            musicButtonText.text = ScriptLocalization.Get("MUSIC_OFF");
    }

    /// <summary>
    /// An fps60 value of true selects the BATTERY_OFF key, and false selects BATTERY_ON.
    /// </summary>
    private void SetFpsVisual()
    {
        if (Singleton<GameSettings>.Instance.data.options.fps60)
            fpsButtonText.text = ScriptLocalization.Get("BATTERY_OFF");
        else
            fpsButtonText.text = ScriptLocalization.Get("BATTERY_ON");
    }

    private void SetReplayKit()
    {
        if (Singleton<GameSettings>.Instance.data.options.replayKit)
            replayButtonText.text = ScriptLocalization.Get("REPLAY_ON");
        else
            replayButtonText.text = ScriptLocalization.Get("REPLAY_OFF");
    }

    /// <summary>
    /// The two dpad schemes show the dpad object with a RIGHT or LEFT side label. Every other
    /// value, swipe included, falls to the swipe view and leaves dpadLabel untouched.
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
    /// Back leads to the main menu the same way the home button does, click sound included.
    /// </summary>
    public override void GoBack()
    {
        ExecuteButtonHome();
    }
}
