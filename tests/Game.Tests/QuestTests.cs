using System;
using System.Linq;
using LocalNotifications;
using UnityEngine;
using UnityEngine.UI;
using SollaRex;
using Xunit;

public class QuestTests : Fixture
{
	static QuestManager Quests => Singleton<QuestManager>.Instance;
	static Quest Active => Quests.quests.Single(q => q.IsActive);

	static void Do(params string[] commands)
	{
		foreach (string c in commands) Program.Run(c);
		Host.Run(0.5f);
	}

	static string Texts(Component root) => string.Join(" ", root.GetComponentsInChildren<Text>().Where(t => t.text.Length > 0).Select(t => t.name + "=" + t.text));

	[Fact]
	public void ACompletedQuestIsClaimedFromTheQuestsScreen()
	{
		Boot();
		Do("click Play", "wait 2", "press OnPressLeft", "release OnPressLeft", "wait 0.5", "press OnPressRight", "release OnPressRight", "wait 0.5");
		Assert.Equal(2, Data.stats.moves);
		Quests.IncreaseValue(Quest.Type.Moves, 98);
		Ui.SwitchToScreen(UiManager.Screens.MainMenu);
		Host.Run(1);
		Assert.Equal("100%", Ui.screenMainMenu.questProgressPercent.text);
		Do("click Quests", "wait 1");
		UiQuestRewardCard reward = Ui.screenQuests.uiQuestRewardCard;
		Assert.True(reward.claimObject.activeSelf && reward.rewardCoins.activeSelf && !reward.rewardMoney.activeSelf);
		Assert.Contains("Value=+100 progressText=100%", Texts(reward));
		Do("click Claim", "wait 2");
		Assert.Equal((300, 1), ((int)Data.coins, Quests.quests.IndexOf(Active)));
		Assert.True(Quests.quests[0].IsCompleted);
		Assert.InRange(Functions.FromUnixTime(Quests.quests[5].unlockTime) - DateTime.UtcNow, TimeSpan.FromMinutes(119), TimeSpan.FromMinutes(120));
		Do("click Continue", "wait 1");
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<UiPopUpNotification>());
		Do("click Yes", "wait 1");
		Restart();
		Assert.Null(UnityEngine.Object.FindObjectOfType<UiPopUpNotification>());
	}

	[Fact]
	public void SkippingPaysOrGoesToTheStoreAndALockedQuestCountsDown()
	{
		Boot();
		Do("click Quests", "wait 1", "click BuyButton", "wait 1");
		Assert.Equal((UiManager.Screens.Store, UiScreenStore.ScreenType.money, 0), (Ui.currentScreen, Ui.screenStore.shouldSwitchToScreen, Quests.quests.IndexOf(Active)));
		Data.money = 30;
		Do("key Escape", "wait 1");
		for (int skipped = 1; skipped <= 5; skipped++)
		{
			Do("click BuyButton", "wait 2");
			Assert.True(Quests.quests[skipped - 1].IsCompleted);
		}
		Assert.Equal(0, (int)Data.money);
		Assert.DoesNotContain(Quests.quests, q => q.IsActive);
		UiQuestRewardCard reward = Ui.screenQuests.uiQuestRewardCard;
		Assert.True(reward.contentNewQuestTime.activeSelf);
		Assert.StartsWith("01:59:", reward.time.text);
		Do("click Continue", "wait 1");
		Assert.StartsWith("01:59:", Ui.screenMainMenu.questTimer.text);
	}

	[Fact]
	public void OnlyTheActiveQuestCountsAndItsRewardCanRaiseTheRank()
	{
		Boot();
		Quests.IncreaseValue(Quest.Type.DefuseOneGame, 4);
		Quests.IncreaseValue(Quest.Type.Moves, 150);
		Quests.CheckAll();
		Assert.Equal((0, 100), (Data.stats.defusGame, Quests.GetCurrentProgress()));
		Quests.Claim();
		Quests.IncreaseValue(Quest.Type.DefuseOneGame, 10);
		Quests.CheckAll();
		Do("click Quests", "wait 1", "click Claim", "wait 1");
		Assert.Equal((5, 1), ((int)Data.defusedBombs, (int)Data.rank));
		Assert.Equal(UiManager.Screens.Promotion, Ui.currentScreen);
	}

	[Fact]
	public void PausingSchedulesTheUnclaimedRewardAndTheNextQuest()
	{
		Boot();
		Quests.IncreaseValue(Quest.Type.Moves, 100);
		Quests.CheckAll();
		Quests.quests[5].unlockTime = Functions.ToUnixTime(DateTime.UtcNow.AddMinutes(90));
		Host.Pause(true);
		Assert.Equal(new[] { "New quest available: \"New record\".", "Claim your quest reward: 100 coins now." }, LocalNotification.scheduled.Select(n => n.message).Take(2));
		Assert.InRange(LocalNotification.scheduled[0].delay.TotalMinutes, 88, 90);
		Assert.Equal(30, (int)LocalNotification.scheduled[1].delay.TotalMinutes);
	}

	[Fact]
	public void CollectedThemeLettersShowOnTheirScreenAndCompleteTheTheme()
	{
		Boot();
		ThemeLetters letters = Singleton<ThemeLetters>.Instance;
		void Collect()
		{
			CollectableLetter letter = Singleton<ObjectPoolManager>.Instance.letterPool.Get().GetComponent<CollectableLetter>();
			letter.letter = letters.GetCharacter().ToString();
			letter.Activate();
			letter.Collect();
		}
		Line withLetter = Singleton<GroundGeneration>.Instance.levelLines.Single(l => l.generatedLetters.Count > 0);
		Assert.Equal(1, withLetter.level);
		CollectableLetter spawned = withLetter.generatedLetters.Single().GetComponent<CollectableLetter>();
		string first = spawned.letter;
		Assert.Equal(letters.GetCharacter().ToString(), first);
		spawned.Collect();
		Do("click ThemeLetters", "wait 1");
		Assert.Equal(first, Ui.screenThemeLetters.GetComponentsInChildren<Text>().Single(t => t.name == "Letter").text);
		Assert.Equal(10, Ui.screenThemeLetters.GetComponentsInChildren<Text>().Count(t => t.name == "Dot"));
		Assert.Equal(Data.themeLetters[0].collected, Data.themeLetters[0].notified);
		Do("click Home", "wait 1");
		Assert.Equal("10%", Ui.screenMainMenu.themeLettersPercents.text);
		for (int i = 0; i < 10; i++) Collect();
		Assert.Equal(1, letters.completedThemes);
		Do("click ThemeLetters", "wait 1", "click Home", "wait 1");
		Assert.Equal("0%", Ui.screenMainMenu.themeLettersPercents.text);
	}
}
