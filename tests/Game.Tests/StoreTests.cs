using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public abstract class MenuTest : Fixture
{
	protected static string Show() => Program.Run("show");

	protected static void Click(string name, float wait = 1.5f)
	{
		Assert.StartsWith("clicked", Program.Run("click " + name));
		Host.Run(wait);
	}

	protected static void Swipe(string direction)
	{
		Program.Run("swipe " + direction);
		Host.Run(1.5f);
	}
}

public class StoreTests : MenuTest
{
	[Fact]
	public void MenuBarButtonsOpenTheStoreOnTheirPageAndItsFourPagesTurnByArrowsTabsAndSwipes()
	{
		Boot();
		Click("StoreMoney");
		Assert.Equal(UiManager.Screens.Store, Ui.currentScreen);
		Assert.True(Ui.screenStore.toggleMoney.isOn);
		Assert.Contains("title=Wad of Money | rewardText=5 | priceText=$0.99", Show());
		Assert.DoesNotContain("Handful of Coins", Show());
		Click("Right");
		Assert.Contains("title=Gear Swap | priceText=5", Show());
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Show(), "\\(on\\)"));
		Swipe("left");
		Assert.Contains("title=New Skin | priceText=$1.99", Show());
		Click("Right");
		Assert.Contains("title=Handful of Coins | rewardText=500 | priceText=$0.99", Show());
		Click("Left");
		Assert.Contains("title=New Skin", Show());
		Click("ToggleGear");
		Assert.Contains("title=Big Gear Pack", Show());
		Swipe("right");
		Assert.Contains("title=Stack of Money", Show());
		Click("Home");
		Assert.Equal(UiManager.Screens.MainMenu, Ui.currentScreen);
		Click("StoreCoins");
		Assert.Contains("title=Chest of Coins", Show());
	}

	[Fact]
	public void APaidProductIsDeclinedAndGrantsNothingUnlessTheStorePays()
	{
		Boot();
		Click("StoreCoins");
		Click("Pay 1");
		Assert.Equal(200, (int)Data.coins);
		Swipe("left");
		Swipe("right");
		StandInStore.payNextPurchase = true;
		Click("Pay 1");
		Assert.Equal(700, (int)Data.coins);
		Assert.Contains("coinsText=700", Show());
	}

	[Fact]
	public void GearBoughtWithMoneyGrantsFlashesAndEmpsAndTooLittleMoneyLeadsToTheMoneyPage()
	{
		Boot();
		Click("StoreCoins");
		Click("ToggleGear");
		Click("Pay 1");
		Assert.Equal(3, (int)Data.money);
		Assert.Equal(0, (int)Data.flashCount);
		Assert.True(Ui.screenStore.toggleMoney.isOn);
		Assert.Contains("title=Wad of Money", Show());
		Data.money = 20;
		Click("ToggleGear");
		Click("Pay 2");
		Assert.Equal(8, (int)Data.money);
		Assert.Equal(3, (int)Data.flashCount);
		Assert.Equal(3, (int)Data.empCount);
		Assert.Contains("moneyText=8", Show());
		Assert.Contains("title=Big Gear Swap", Show());
	}

	[Fact]
	public void RestoreIsOfferedOnIosOnlyAndRestoresNothing()
	{
		Boot();
		Click("StoreCoins");
		Assert.All(Object.FindObjectsOfType<UiStoreCard>(), c => Assert.Equal("ExecuteButtonPay", c.GetComponentsInChildren<UnityEngine.UI.Button>().Single().name));
		Host.Reset();
		Scenes.Register();
		Application.platform = RuntimePlatform.IPhonePlayer;
		Boot();
		Click("StoreCoins");
		Click("ToggleSpecial");
		Assert.Contains("priceText=N/A", Show());
		Assert.Equal("ExecuteRestorePurchases", Object.FindObjectsOfType<UiStoreCard>().Single(c => c.type == CompleteProject.Purchaser.Type.Restore).GetComponentsInChildren<UnityEngine.UI.Button>().Single().name);
		Click("RestorePurchases");
		Assert.Equal(200, (int)Data.coins);
		Assert.All(Data.skins, s => Assert.Equal(0, (int)s.isBought));
	}
}
