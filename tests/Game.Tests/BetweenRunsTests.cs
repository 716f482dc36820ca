using System.Linq;
using System.Text.RegularExpressions;
using LocalNotifications;
using UnityEngine;
using Xunit;

public class BetweenRunsTests : MenuTest
{
	static GameMaster Master => Singleton<GameMaster>.Instance;
	static LootManager Loot => Singleton<LootManager>.Instance;
	static int Level(PowerUp p) => Singleton<PowerUpManager>.Instance.GetPowerUpData(p).index;

	static void Die()
	{
		Click("Play", 3);
		Master.EndGame();
		Host.Run(3);
		Assert.Equal(UiManager.Screens.Aftermatch, Ui.currentScreen);
	}

	static void Checkpoint(float wait = 3)
	{
		Master.CheckpointReached(false);
		Host.Run(wait);
	}

	[Fact]
	public void AftermatchShowsTheRunWithARotatingOfferAndFriendsAndContinuesToTheMenuOrAPromotion()
	{
		Boot();
		Until(() => Data.playerID > 0);
		Die();
		string shown = Show();
		Assert.Contains("defusedBombsText=0", shown);
		Assert.Contains("name=" + Data.playerName + " | rank=1.", shown);
		Assert.Contains("title=Handful of Coins | rewardText=500 | priceText=$0.99", shown);
		Click("Store");
		Assert.True(Ui.screenStore.toggleCoins.isOn);
		Click("Back");
		Assert.Contains("title=Handful of Coins", Show());
		Click("Continue");
		Assert.Equal(UiManager.Screens.MainMenu, Ui.currentScreen);
		Assert.Equal(CompleteProject.Purchaser.Type.Money, Data.afterscreenStore.type);
		Die();
		Assert.Contains("title=Wad of Money", Show());
		Click("Leaderboard");
		Assert.Equal(UiManager.Screens.Leaderboards, Ui.currentScreen);
		Click("Home");
		Die();
		Assert.Contains("title=Gear Swap | priceText=5", Show());
		Data.defusedBombs = 1;
		Click("Continue", 8);
		Assert.Equal(UiManager.Screens.Promotion, Ui.currentScreen);
		Assert.Equal(1, (int)Data.rank);
		Click("Continue", 4);
		Assert.Equal(UiManager.Screens.MainMenu, Ui.currentScreen);
	}

	[Fact]
	public void HqOffersAreBoughtForTheirPriceOrLeadToTheStoreAndContinueReturnsToTheRun()
	{
		Boot();
		Data.rank = 1;
		Data.characters[1].checkpointCounter = 2;
		Click("Play", 3);
		Master.RemoveArmor(2);
		Master.AddCoin(5);
		Checkpoint();
		Assert.Equal(UiManager.Screens.HQ, Ui.currentScreen);
		Assert.Contains("offer=Heal | Price=150 | currency=coins", Show());
		Assert.Contains("offer=DoubleCoins | Price=1 | currency=money | textCoins=+5", Show());
		Assert.Contains("saleText=-30% | Price=140 | currency=coins", Show());
		Click("BuyButton 2");
		Assert.Equal(3, Master.health);
		Assert.Equal(55, (int)Data.coins);
		Click("BuyButton 1");
		Assert.Equal(2, (int)Data.money);
		Assert.Equal(60, (int)Data.coins);
		Click("BuyButton 3");
		Assert.True(Ui.screenStore.toggleCoins.isOn);
		Assert.Equal(0, Data.characters[1].bought);
		Click("Back");
		Data.coins = 190;
		Click("BuyButton 3");
		Assert.Equal(1, Data.characters[1].bought);
		Assert.Equal(50, (int)Data.coins);
		Click("Continue");
		Assert.Equal(UiManager.Screens.Game, Ui.currentScreen);
		Assert.Equal(2, Master.checkpointCount);
		Data.coins = 150;
		Checkpoint();
		Assert.DoesNotContain("offer=Heal", Show());
		Click("BuyButton 1");
		Assert.Equal(1, (int)Data.empCount);
		Assert.Equal(50, (int)Data.coins);
		Click("BuyButton 2");
		Assert.Equal(0, (int)Data.flashCount);
		Assert.Equal(UiManager.Screens.Store, Ui.currentScreen);
		Click("Back");
		UiSub freeMoney = Ui.screenHQ.subFreeMoney;
		freeMoney.Activate(0, true);
		Assert.Equal(Currency.video, freeMoney.currency);
		freeMoney.ExecuteBuyButton();
		Host.Run(1);
		Assert.Equal(3, (int)Data.money);
		Click("Continue");
		Assert.Equal(UiManager.Screens.Game, Ui.currentScreen);
	}

	[Fact]
	public void PromotionRewardsAreTakenOrBoughtAndTheUnboughtPowerUpsGoToStorage()
	{
		Boot();
		Click("Play", 3);
		Data.defusedBombs = 1;
		Checkpoint(8);
		Assert.Equal(UiManager.Screens.Promotion, Ui.currentScreen);
		Assert.Contains("rankText=2", Show());
		Click("BuyButton 1");
		Assert.Equal(1, Level(PowerUp.FasterDefus));
		Assert.Contains("Price=150 | currency=coins", Show());
		Data.coins = 100;
		Click("BuyButton 2");
		Assert.True(Ui.screenStore.toggleCoins.isOn);
		Click("Back");
		Assert.Contains("Price=150 | currency=coins", Show());
		Click("Continue", 4);
		Assert.Equal(UiManager.Screens.HQ, Ui.currentScreen);
		Assert.Equal(new[] { PowerUp.Magnet }, Loot.rankRewards.Select(r => r.powerUpType));
		Click("Continue");
		Data.defusedBombs = 10;
		Data.coins = 150;
		Data.money = 5;
		Checkpoint(8);
		Assert.Contains("rankText=3", Show());
		Click("BuyButton 1");
		Click("BuyButton 2");
		Click("BuyButton 3");
		Assert.Equal(1, Level(PowerUp.MoreMoneyCoins));
		Assert.Equal(1, Level(PowerUp.MoreTimeCoins));
		Assert.Equal(0, (int)Data.coins);
		Assert.Equal(3, (int)Data.money);
		Click("Continue");
		Assert.Equal(UiManager.Screens.HQ, Ui.currentScreen);
		Assert.Single(Loot.rankRewards);
	}

	[Fact]
	public void StorageGivesFreeLootAfterItsCooldownSellsPowerUpsForMoneyAndPagesThePowerUps()
	{
		Boot();
		foreach (PowerUp p in new[] { PowerUp.Magnet, PowerUp.FasterDefus, PowerUp.SniperSlowdown })
			Loot.rankRewards.Add(new SL_RankReward { powerUpType = p, rewardType = RankPreferences.RewardType.PowerUp });
		Click("Barracks", 2);
		Assert.Equal(3, Regex.Matches(Show(), "currency=free").Count);
		Assert.Contains("allPowerUpCardDescription=Unlocked 0/27", Show());
		PowerUp first = Ui.screenStorage.subPowerUps[0].powerUpType;
		string proxy = System.Environment.GetEnvironmentVariable("http_proxy");
		System.Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
		Click("BuyButton 1", 4);
		Assert.Equal(1, Level(first));
		Assert.Contains("Price=5 | currency=money", Show());
		Assert.Contains("Unlocked 1/27", Show());
		Assert.Equal(1, (long)Data.nextFreeLootTime);
		System.Environment.SetEnvironmentVariable("http_proxy", proxy);
		Restart();
		Click("Barracks", 2);
		Until(() => Loot.GetRemainingTime().Length > 0);
		Assert.False(Loot.IsFreeLoot());
		Host.Pause(true);
		Assert.Contains(LocalNotification.scheduled, n => n.message == "Free loot is waiting for you!" && n.delay.TotalHours > 23);
		Click("BuyButton 1");
		Assert.Equal(UiManager.Screens.Store, Ui.currentScreen);
		Click("Back");
		Data.money = 10;
		PowerUp second = Ui.screenStorage.subPowerUps[0].powerUpType;
		Click("BuyButton 1", 4);
		Assert.Equal(1, Level(second));
		Assert.Equal(5, (int)Data.money);
		Data.nextFreeLootTime = 1000;
		Host.Run(2);
		Assert.Contains("currency=free", Show());
		Host.Pause(true);
		Assert.Contains(LocalNotification.scheduled, n => n.message == "Your free loot is ready! Come and collect it.");
		foreach (PowerUp p in new[] { PowerUp.LongerStun, PowerUp.EasierMiniGames })
			for (int level = 0; level < 4; level++) Singleton<PowerUpManager>.Instance.powerUps.Add(new PowerUpSettings { type = p });
		Click("PowerUps", 2);
		Assert.Equal(4, Regex.Matches(Show(), "title=").Count);
		Click("ArrowRight");
		Assert.Equal(4, Regex.Matches(Show(), "title=").Count);
		Swipe("left");
		Assert.Equal(3, Regex.Matches(Show(), "title=").Count);
		Click("ArrowLeft");
		Swipe("right");
		Assert.Contains("valueText=1/3", Show());
		Click("Home");
		Assert.Equal(UiManager.Screens.Storage, Ui.currentScreen);
	}
}
