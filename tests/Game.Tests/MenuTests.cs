using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class MenuTests : Fixture
{

	static void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			Assert.StartsWith(line.StartsWith("click") ? "clicked" : "", Program.Run(line));
			Host.Run(1);
		}
	}

	static float Mixer(string name)
	{
		Singleton<AudioManager>.Instance.masterMixer.GetFloat(name, out float value);
		return value;
	}

	[Fact]
	public void MainMenuButtonsLeadToTheirScreensAndEscapeOpensQuit()
	{
		Boot();
		Assert.False(Ui.screenMainMenu.debugObject.activeSelf);
		Singleton<GameSettings>.Instance.debug = true;
		foreach ((string button, UiManager.Screens screen) in new[] { ("Characters", UiManager.Screens.Characters), ("Barracks", UiManager.Screens.Storage),
			("Store", UiManager.Screens.Store), ("Quests", UiManager.Screens.Quests), ("Options", UiManager.Screens.Options), ("Profile", UiManager.Screens.Profile),
			("Leaderboard", UiManager.Screens.Leaderboards), ("ThemeLetters", UiManager.Screens.ThemeLetters), ("Debug", UiManager.Screens.Debug) })
		{
			Do("click " + button);
			Assert.Equal(screen, Ui.currentScreen);
			Do("key Escape");
			Assert.Equal(UiManager.Screens.MainMenu, Ui.currentScreen);
		}
		Do("key Escape");
		Assert.Equal(UiManager.Screens.Quit, Ui.currentScreen);
		Do("click No");
		Assert.Equal(UiManager.Screens.MainMenu, Ui.currentScreen);
		Data.coins = 777;
		Do("key Escape", "click Yes");
		Assert.True(Host.hasQuit);
		Singleton<GameSettings>.Instance.LoadAll();
		Assert.Equal(777, (int)Data.coins);
	}

	[Fact]
	public void EscapeOpensQuitOnlyOnAndroid()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		Boot();
		Do("key Escape");
		Assert.Equal(UiManager.Screens.MainMenu, Ui.currentScreen);
	}

	[Fact]
	public void OptionsChangeSoundMusicFpsControlsAndLanguage()
	{
		Boot();
		Do("click Options", "click Sound", "click Music", "click Fps");
		Assert.False(Data.options.sound);
		Assert.False(Data.options.music);
		Assert.Equal(-80, Mixer("Sounds"));
		Assert.Equal(-80, Mixer("Music"));
		Assert.False(Data.options.fps60);
		Assert.Equal((0, 30), (QualitySettings.GetQualityLevel(), Application.targetFrameRate));
		Do("click Sound", "click Fps");
		Assert.Equal(0, Mixer("Sounds"));
		Assert.Equal((2, 60), (QualitySettings.GetQualityLevel(), Application.targetFrameRate));

		foreach (Controls expected in new[] { Controls.swipe, Controls.dpad_left, Controls.dpad_right, Controls.swipe })
		{
			Do("click ControlsLeft");
			Assert.Equal(expected, Data.options.controls);
		}
		foreach (Controls expected in new[] { Controls.dpad_right, Controls.dpad_left })
		{
			Do("click ControlsRight");
			Assert.Equal(expected, Data.options.controls);
		}
		Assert.Equal("Left", Ui.screenOptions.dpadLabel.text);

		Do("click LanguageRight");
		Assert.Equal("Russian", I2.Loc.LocalizationManager.CurrentLanguage);
		Assert.Equal("Звуки: вкл.", Ui.screenOptions.soundsButtonText.text);
		Assert.Equal("Слева", Ui.screenOptions.dpadLabel.text);
		Do("click LanguageLeft");
		Assert.Equal("Sounds: On", Ui.screenOptions.soundsButtonText.text);

		Do("click Home", "click Play");
		Host.Run(2);
		Assert.True(Ui.screenGame.dpad.gameObject.activeInHierarchy);
		Assert.Equal(0, Ui.screenGame.dpad.anchorMin.x);
	}

	[Fact]
	public void ProgressAndOptionsSurviveQuittingAndStartingAgain()
	{
		Boot();
		Data.coins = 321;
		Data.money = 12;
		Data.characters[2].bought = 1;
		Data.skins[1].isBought = 1;
		Singleton<QuestManager>.Instance.quests[1].IsCompleted = true;
		Singleton<TutorialManager>.Instance.state = TutorialManager.State.SwitchToCharacters;
		Do("click Options", "click Music", "click ControlsRight", "click LanguageRight");
		Restart();
		Assert.False(Singleton<GameSettings>.Instance.firstGameStart);
		Assert.Equal((321, 12, 1, 1), ((int)Data.coins, (int)Data.money, Data.characters[2].bought, (int)Data.skins[1].isBought));
		Assert.True(Singleton<QuestManager>.Instance.quests[1].IsCompleted);
		Assert.Equal(TutorialManager.State.SwitchToCharacters, Singleton<TutorialManager>.Instance.state);
		Assert.Equal((false, Controls.dpad_left), (Data.options.music, Data.options.controls));
		Assert.Equal(-80, Mixer("Music"));
		Assert.Equal("Russian", I2.Loc.LocalizationManager.CurrentLanguage);
	}

	[Fact]
	public void DebugScreenEditsValuesAndResetDataStartsAfresh()
	{
		Boot();
		Singleton<GameSettings>.Instance.debug = true;
		Do("click Options", "key Escape", "click Debug", "click AddCoins", "type inputMoney 7", "click AddMoney", "type qualityDropdown Low", "click AddBombs");
		Assert.Equal((1200, 10, 1000), ((int)Data.coins, (int)Data.money, (int)Data.defusedBombs));
		Assert.Equal("1,200", Ui.menuBar.coinsText.text);
		Assert.Equal(0, QualitySettings.GetQualityLevel());

		Assert.EndsWith("is not interactable", Program.Run("click empButtonLeft"));
		Do("click empButtonRight", "click flashButtonRight", "click flashButtonLeft");
		Assert.Equal((1, 0), ((int)Data.empCount, (int)Data.flashCount));
		Data.empCount = 98;
		Do("click empButtonRight");
		Assert.Equal(99, (int)Data.empCount);
		Assert.False(Ui.screenDebug.empButtonRight.interactable);
		Ui.screenDebug.ExecuteEmp(1);
		Assert.Equal(99, (int)Data.empCount);

		GameSettings old = Singleton<GameSettings>.Instance;
		Do("click ResetData");
		Host.Run(3);
		Assert.NotSame(old, Singleton<GameSettings>.Instance);
		Assert.Equal((200, 3, 0), ((int)Data.coins, (int)Data.money, (int)Data.empCount));
		Assert.Equal(UiManager.Screens.MainMenu, Ui.currentScreen);
	}

	[Fact]
	public void FirstStartGivesTheStartingCoinsAndSkipsTheTutorial()
	{
		Boot();
		GameSettings settings = Singleton<GameSettings>.Instance;
		Assert.True(settings.firstGameStart && settings.skipTutorial);
		Assert.Equal((settings.firstStartCoins, settings.firstStartDetonators), ((int)Data.coins, (int)Data.money));
		Assert.Equal(TutorialManager.State.Done, Singleton<TutorialManager>.Instance.state);
		Assert.Equal(UiManager.Screens.MainMenu, Ui.currentScreen);
	}
}
