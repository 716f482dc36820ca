using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PadTests : Fixture
{
	static string Selected => EventSystem.current.currentSelectedGameObject?.name;
	static string Outline => Ui.screenMainMenu.GetComponentInChildren<Button>(true).animationTriggers.highlightedTrigger;

	static void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			Program.Run(line);
			Host.Run(1);
		}
	}

	static int Page(UiScreen screen) => (int)screen.GetType().GetField("page", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);

	[Fact]
	public void AndroidTvFirstStartCalibratesOverscanThenLaterStartsGoStraightToTheMenu()
	{
		AndroidJavaObject.television = true;
		Boot();
		Assert.Equal("Overscan", SceneManager.GetActiveScene().name);
		Assert.Equal("ExecuteButtonWider", Selected);
		Do("click Narrower", "click Narrower", "move down", "move down", "move down", "submit");
		for (int i = 0; i < 25; i++) Program.Run("click Shorter");
		Assert.Equal(0.8f, Data.overscanPercentHeight, 3);
		Do("click Done");
		Host.Run(2);
		Assert.True(Data.overscanShowed);
		Assert.Equal(UiManager.Screens.MainMenu, Ui.currentScreen);
		foreach (Camera c in new[] { Ui.screenCamera, Ui.perspectiveCamera, Singleton<GameMaster>.Instance.gameCamera })
			Near((0.01f, c.rect.x), (0.1f, c.rect.y), (0.98f, c.rect.width), (0.8f, c.rect.height));
		Assert.Equal(0.98f, Ui.mainCanvas.transform.localScale.x, 3);
		Host.Quit();

		Host.Reset();
		Scenes.Register();
		AndroidJavaObject.television = true;
		Boot();
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.Equal(0.98f, Ui.screenCamera.rect.width, 3);
		Assert.True(Singleton<Controller>.Instance.IsEnabled);
	}

	[Fact]
	public void TvOsAndPhonesSkipTheOverscanScene()
	{
		Application.platform = RuntimePlatform.tvOS;
		Boot();
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.Equal(1, Ui.screenCamera.rect.width);
		Assert.True(Singleton<Controller>.Instance.IsEnabled);

		Do("click Play");
		Host.Run(2);
		Do("click Pause");
		Host.Run(1);
		string show = Program.Run("show");
		Assert.Contains("languageButton", show);
		Assert.DoesNotContain("controls", show);
		Assert.DoesNotContain("LanguageLeft", show);
		Do("click languageButton");
		Assert.Equal("Russian", I2.Loc.LocalizationManager.CurrentLanguage);
	}

	[Fact]
	public void APadSelectsMovesGoesBackAndSwitchesTheOutlines()
	{
		Boot();
		Assert.Equal("Normal", Outline);
		Do("button ButtonB");
		Assert.Equal(UiManager.Screens.MainMenu, Ui.currentScreen);

		Do("pad on");
		Assert.Equal("Highlighted", Outline);
		Assert.Equal("ExecuteButtonThemeLetters", Selected);
		Do("move down", "move down", "move right");
		Assert.Equal("ExecuteButtonQuests", Selected);
		Do("submit");
		Assert.Equal(UiManager.Screens.Quests, Ui.currentScreen);
		Do("button ButtonB");
		Assert.Equal(UiManager.Screens.MainMenu, Ui.currentScreen);
		Do("button ButtonB");
		Assert.Equal(UiManager.Screens.Quit, Ui.currentScreen);
		Assert.Equal("ExecuteButtonNo", Selected);

		Do("pad off");
		Assert.Equal("Normal", Outline);
		Assert.Null(Selected);
		Do("button ButtonB");
		Assert.Equal(UiManager.Screens.Quit, Ui.currentScreen);
	}

	[Fact]
	public void AHeldMoveInADisabledDirectionGivesTheButtonItsNavigationBack()
	{
		Boot();
		Do("pad on", "click Barracks");
		Button coins = Ui.menuBar.coinsButton;
		Navigation.Mode mode = coins.navigation.mode;
		coins.GetComponent<UiMoveDisabler>().DisableDirectionUp = true;
		Controller.SelectedGameObject = coins.gameObject;
		EventSystem.current.Move(MoveDirection.Up);
		EventSystem.current.Move(MoveDirection.Up);
		Host.Run(0.2f);
		Assert.Equal(mode, coins.navigation.mode);
	}

	[Fact]
	public void PadMovesTurnThePagesOfStorePowerUpsAndCharacters()
	{
		Boot();
		Do("pad on", "click Store", "move right");
		Assert.True(Ui.screenStore.toggleMoney.isOn);
		Do("move right", "move right", "move right", "move right");
		Assert.True(Ui.screenStore.toggleGear.isOn);
		UiStoreCard card = EventSystem.current.currentSelectedGameObject.GetComponentInParent<UiStoreCard>();
		Assert.Equal((CompleteProject.Purchaser.Type.ConvertGear, 0), (card.type, card.cardNumber));
		Do("move left");
		Assert.True(Ui.screenStore.toggleMoney.isOn);

		Do("button ButtonB", "click Barracks", "click PowerUps");
		Assert.StartsWith("ExecuteBuyButton", Selected);
		Do("move right", "move right", "move right", "move right");
		Assert.Equal(1, Page(Ui.screenPowerUps));

		Do("button ButtonB", "button ButtonB", "click Characters");
		Controller.SelectedGameObject = Ui.screenCharacters.characterList[3].GetComponent<UiCharacterItem>().mainButton.gameObject;
		Do("move right");
		Assert.Equal(1, Page(Ui.screenCharacters));
	}

	[Fact]
	public void ThePadStickAndButtonsMoveThePlayerOnlyWithAPad()
	{
		Boot();
		Do("click Play");
		Host.Run(2);
		Stick("Vertical", 1);
		Assert.Equal(0, Bounce.instance.transform.position.z, 2);
		Do("pad on");
		Stick("Vertical", 1);
		Assert.Equal(1, Bounce.instance.transform.position.z, 2);
		Do("button up");
		Stick("Horizontal", -1);
		Near((2, Bounce.instance.transform.position.z), (-0.5f, Bounce.instance.transform.position.x));
	}

	static void Stick(string axis, int value)
	{
		Program.Run("axis " + axis + " " + value);
		Program.Run("axis " + axis + " 0");
		Host.Run(1);
	}

	static void Near(params (float expected, float actual)[] values)
	{
		foreach ((float expected, float actual) in values) Assert.Equal(expected, actual, 2);
	}
}
