using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class CharactersTests : MenuTest
{
	static UiCharacterItem Card(int i) => Ui.screenCharacters.characterList[i].GetComponent<UiCharacterItem>();

	[Fact]
	public void TenCharacterCardsOnThreePagesShowTheirStatesAndTurnByArrowsAndSwipes()
	{
		Boot();
		Click("Characters", 3);
		Assert.Contains("state=Equipped | rankText=0 | state=EarlyAccess | Price=20 | currency=money | rankText=2 | state=Locked | rankText=4 | state=Locked | rankText=6", Show());
		Assert.StartsWith("no active", Program.Run("click Button"));
		Click("ArrowRight");
		Assert.Contains("rankText=8 | state=Locked | rankText=10 | state=Locked | rankText=12 | state=Locked | rankText=14", Show());
		Assert.StartsWith("no active", Program.Run("click Button"));
		Swipe("left");
		Assert.Contains("rankText=16 | state=Locked | rankText=18", Show());
		Assert.Contains("\"BuyButton\", Button, ", Show());
		Swipe("right");
		Card(1).ExecuteBuyButton();
		Host.Run(1);
		Assert.Equal(UiManager.Screens.Characters, Ui.currentScreen);
		Click("ArrowLeft");
		Assert.Contains("rankText=0", Show());
		Click("Home");
		Data.rank = 3;
		Data.characters[1].bought = 1;
		Data.characters[3].bought = 1;
		Click("Characters", 3);
		Assert.Contains("state=Equipped | rankText=0 | state=Equip | rankText=2 | Price=20 | currency=money | rankText=4", Show());
		Assert.Equal(CharacterPreferences.StateType.Unlocked, Card(2).State);
		Click("ArrowRight");
		Assert.Contains("rankText=6 | state=EarlyAccess | Price=80 | currency=money | rankText=8 | state=Locked | rankText=10 | state=Locked | rankText=12", Show());
	}

	[Fact]
	public void BuyingTakesThePriceAndEquipsTheCharacterForTheRunAndTooLittleLeadsToTheStore()
	{
		Boot();
		Data.rank = 5;
		Data.characters[1].bought = 1;
		Data.characters[2].bought = 1;
		Click("Characters", 3);
		Card(3).ExecuteBuyButton();
		Host.Run(1);
		Assert.Equal(UiManager.Screens.Store, Ui.currentScreen);
		Assert.True(Ui.screenStore.toggleCoins.isOn);
		Assert.Equal(0, Data.characters[3].bought);
		Click("Back", 3);
		Data.coins = 1600;
		Card(3).ExecuteBuyButton();
		Host.Run(1);
		Assert.Equal(100, (int)Data.coins);
		Assert.Equal(1, Data.characters[3].bought);
		Assert.Equal(3, (int)Data.characterEquipped);
		Assert.Equal(CharacterPreferences.StateType.Bought, Card(0).State);
		Card(1).ExecuteBuyButton();
		Assert.Equal(1, (int)Data.characterEquipped);
		Card(3).ExecuteBuyButton();
		Click("Home");
		Click("Play", 3);
		Assert.Equal(4, Singleton<GameMaster>.Instance.health);
		Assert.NotNull(Object.FindObjectOfType<Player>().transform.Find("Character3(Clone)"));
	}

	[Fact]
	public void OwnedSkinsAreListedAndEquippedForTheRunAndTheOfferCardCountsDownToTheStore()
	{
		Boot();
		Data.characters[1].bought = 1;
		Data.characterEquipped = 1;
		Click("Characters", 3);
		Click("Button");
		Assert.Equal(UiManager.Screens.Skins, Ui.currentScreen);
		Assert.Matches("state=Get \\| state=New \\| timer=[0-9]{2}:[0-9]{2}:[0-9]{2} \\| skinText=Stig", Show());
		Click("Button");
		Assert.True(Ui.screenStore.toggleSpecial.isOn);
		StandInStore.payNextPurchase = true;
		Click("Pay 1");
		Data.nextChooseSkin = 0;
		Host.Run(1.5f);
		Click("Back");
		Assert.Contains("state=Equipped | skinText=Stig | state=Get | state=New", Show());
		Assert.Contains("skinText=Pilot", Show());
		Click("Button 2");
		StandInStore.payNextPurchase = true;
		Click("Pay 1");
		Click("Back");
		Assert.Contains("state=Equip | skinText=Stig", Show());
		Assert.Contains("state=Equipped | skinText=Pilot", Show());
		Click("Button 1");
		Assert.Equal(1, (int)Singleton<SkinPreferences>.Instance.Data(SkinPreferences.SkinType.Stig).isEquipped);
		Assert.Equal(CharacterPreferences.StateType.UnEquipped, Singleton<CharacterPreferences>.Instance.State(1));
		Click("Back");
		Click("Home");
		Click("Play", 3);
		Assert.NotNull(Object.FindObjectOfType<Player>().transform.Find("SkinStig(Clone)"));
	}
}
