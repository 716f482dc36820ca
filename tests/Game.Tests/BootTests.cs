using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : Fixture
{
	[Fact]
	public void LoaderBootsToTheMainMenuWithTheGameSceneLoaded()
	{
		Boot();
		Assert.NotNull(GameObject.FindWithTag("GameSettings"));
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.True(SceneManager.GetSceneByName("Game").isLoaded);
		Assert.Equal(UiManager.Screens.MainMenu, Singleton<UiManager>.Instance.currentScreen);
		Assert.True(Singleton<UiManager>.Instance.screenMainMenu.gameObject.activeInHierarchy);
	}

	[Fact]
	public void ASaveLoadsBackWithTheSameValues()
	{
		Boot();
		GameSettings settings = Singleton<GameSettings>.Instance;
		settings.data.coins = 1234;
		settings.data.characters[3].bought = 1;
		Singleton<QuestManager>.Instance.quests[0].IsCompleted = true;
		settings.data.skins[0].isBought = 1;
		settings.SaveAll();
		settings.data = null;
		settings.LoadAll();
		Assert.Equal(1234, (int)settings.data.coins);
		Assert.Equal(1, settings.data.characters[3].bought);
		Assert.True(settings.data.quests[0].isCompleted);
		Assert.Equal(1, (int)settings.data.skins[0].isBought);
	}
}
