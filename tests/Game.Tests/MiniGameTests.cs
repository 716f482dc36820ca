using System;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MiniGameTests : Fixture
{
	static UiScreenMiniGames Screen => Singleton<UiManager>.Instance.screenMiniGames;
	static GameMaster Master => Singleton<GameMaster>.Instance;

	// A run from the menu (once), then a bonus bomb of the type on the cell above the player and a d-pad step onto it.
	static BombBonus StepOnBonusBomb(MiniGameType type, float wait = 5.5f)
	{
		if (Singleton<UiManager>.Instance == null)
		{
			Boot();
			Program.Run("click Play");
			Host.Run(3);
		}
		GameObject go = Singleton<ObjectPoolManager>.Instance.bombMiniGameBonusPool.Get();
		go.transform.position = Bounce.instance.transform.position + Vector3.forward;
		go.SetActive(true);
		Singleton<BombManager>.Instance.AddBomb(go);
		BombBonus bomb = go.GetComponent<BombBonus>();
		bomb.Init();
		bomb.miniGameType = type;
		bomb.level = Master.level;
		bomb.Activate();
		Program.Run("press OnPressUp");
		Program.Run("release OnPressUp");
		Host.Run(wait);
		return bomb;
	}

	static bool LastMiniGameEvent(string type, bool success)
	{
		Parameter[] p = FirebaseAnalytics.events.Last(e => e.Key == "minigame").Value;
		return (string)p[0].value == type && (bool)p[2].value == success;
	}

	static void AssertLost(BombBonus bomb, int health, string type)
	{
		Host.Run(1);
		Assert.Equal(UiManager.Screens.Game, Singleton<UiManager>.Instance.currentScreen);
		Assert.True(bomb.exploded);
		Assert.Equal(health, Master.health);
		Assert.True(LastMiniGameEvent(type, false));
	}

	[Fact]
	public void ABonusBombOpensItsMiniGameAndAWonCodeLockPaysOutOnCollect()
	{
		BombBonus bomb = StepOnBonusBomb(MiniGameType.CodeLock, 1.5f);
		Assert.Equal(UiManager.Screens.MiniGames, Singleton<UiManager>.Instance.currentScreen);
		Assert.True(GameStateManager.isPaused);
		Assert.Equal(0, Singleton<MiniGameManager>.Instance.currentDifficulty);
		Assert.Equal(1, Data.miniGames.tutorialPlayedCodeLock);
		Assert.False(Screen.miniGameCodeLock.isActive);
		Host.Run(4);
		UiMiniGameCodeLock game = Screen.miniGameCodeLock;
		float time = game.time;
		Host.Run(1);
		Assert.True(game.isActive && game.time < time);
		Singleton<QuestManager>.Instance.quests.First(q => q.GetType() == Quest.Type.MinigameSuccess).IsActive = true;
		foreach (char c in game.code) Program.Run("click " + c);
		Assert.Contains("rewards: coins +10\n", Program.Run("show"));
		Assert.Equal(10, Master.coins);
		Assert.True(LastMiniGameEvent("CodeLock", true));
		Assert.Equal(1, Data.stats.minigameSuccess);
		Program.Run("click Collect");
		Host.Run(1);
		Assert.Equal(UiManager.Screens.Game, Singleton<UiManager>.Instance.currentScreen);
		Assert.False(GameStateManager.isPaused);
		Assert.True(bomb.wasDefused && !bomb.exploded);

		Singleton<MGCodeLockPreferences>.Instance.settings.RemoveRange(1, 3);
		BaseBomb other = Singleton<BombManager>.Instance.bombList.First(b => b is Bomb);
		Singleton<QuestManager>.Instance.quests.First(q => q.GetType() == Quest.Type.SaveOrBuyMoney).IsActive = true;
		StepOnBonusBomb(MiniGameType.CodeLock);
		float timer = other.timer;
		foreach (char c in Screen.miniGameCodeLock.code) Program.Run("click " + c);
		Assert.Equal(40, Master.coins);
		Assert.Equal(1, Master.money);
		Assert.Equal(timer + 10, other.timer, 2);
		Program.Run("click Collect");
		Host.Run(1);
		int money = Data.money;
		Master.EndGame();
		Host.Run(3);
		Assert.Equal(money + 1, (int)Data.money);
		Assert.Equal(1, Data.stats.saveOrBuyMoney);
	}

	[Fact]
	public void TutorialEntriesComeFirstThenEachOtherDifficultyOnceBeforeAnyRepeats()
	{
		Boot();
		MiniGameManager manager = Singleton<MiniGameManager>.Instance;
		var games = new (Action pick, Func<int> played, int count)[]
		{
			(() => Singleton<MGFusesPreferences>.Instance.GenerateSettings(), () => Data.miniGames.tutorialPlayedFuses, Singleton<MGFusesPreferences>.Instance.settings.Count),
			(() => Singleton<MGCodeLockPreferences>.Instance.GenerateSettings(), () => Data.miniGames.tutorialPlayedCodeLock, Singleton<MGCodeLockPreferences>.Instance.settings.Count),
			(() => Singleton<MGDestroyChipPreferences>.Instance.GenerateSettings(), () => Data.miniGames.tutorialPlayedDestroyChip, Singleton<MGDestroyChipPreferences>.Instance.settings.Count),
			(() => Singleton<MGVoltageStabilizationPreferences>.Instance.GenerateSettings(), () => Data.miniGames.tutorialPlayedVoltageStabilization, Singleton<MGVoltageStabilizationPreferences>.Instance.settings.Count),
			(() => Singleton<MGCutWirePreferences>.Instance.GenerateSettings(), () => Data.miniGames.tutorialPlayedCutWire, Singleton<MGCutWirePreferences>.Instance.settings.Count),
		};
		foreach (var game in games)
		{
			game.pick();
			Assert.Equal(0, manager.currentDifficulty);
			Assert.Equal(1, game.played());
			int[] picked = Enumerable.Range(1, game.count - 1).Select(_ => { game.pick(); return manager.currentDifficulty; }).OrderBy(d => d).ToArray();
			Assert.Equal(Enumerable.Range(1, game.count - 1), picked);
			game.pick();
			Assert.NotEqual(0, manager.currentDifficulty);
			Assert.Equal(1, game.played());
		}
	}

	[Fact]
	public void AWrongCodeOrTheTimeRunningOutExplodesTheBombAndInjuresThePlayer()
	{
		BombBonus bomb = StepOnBonusBomb(MiniGameType.CodeLock);
		string code = Screen.miniGameCodeLock.code;
		Program.Run("click " + "0123456789".First(c => c != code[0]));
		foreach (char c in code.Substring(1)) Program.Run("click " + c);
		AssertLost(bomb, 2, "CodeLock");

		bomb = StepOnBonusBomb(MiniGameType.Fuses);
		Host.Run(Screen.miniGameFuses.time);
		AssertLost(bomb, 1, "Fuses");
	}

	[Fact]
	public void CuttingTheRedWireWinsAndAnyOtherWireLoses()
	{
		Func<UiWire, bool> red = w => w.transform.Find("Wire").GetComponent<Image>().color == Color.red;
		for (int round = 0; round < 2; round++)
		{
			BombBonus bomb = StepOnBonusBomb(MiniGameType.CutWire);
			UiWire[] wires = Screen.miniGameCutWire.wires.Where(w => w.gameObject.activeSelf).ToArray();
			Assert.Single(wires, w => red(w));
			Program.Run("click " + wires.First(w => red(w) == (round == 0)).name);
			if (round == 1) AssertLost(bomb, 2, "CutWire");
			else
			{
				Assert.True(LastMiniGameEvent("CutWire", true));
				Program.Run("click Collect");
				Host.Run(3);
			}
		}
	}

	[Fact]
	public void FusesPlugOnlyIntoTheSocketOfTheirColourAndLetterAndAllPluggedWins()
	{
		StepOnBonusBomb(MiniGameType.Fuses);
		UiFuseSocket[] sockets = Screen.miniGameFuses.sockets.Where(s => s.text.text != "").ToArray();
		UiFuse[] fuses = Screen.miniGameFuses.fuses.Where(f => f.gameObject.activeSelf).ToArray();
		Assert.Equal(2, sockets.Length);
		Func<UiFuse, UiFuseSocket, bool> fits = (f, s) => f.letter == s.text.text && f.image.color == s.image.color;
		Program.Run("drag " + fuses[0].name + " " + sockets.First(s => !fits(fuses[0], s)).name);
		Program.Run("drag " + fuses[0].name + " " + Screen.miniGameFuses.sockets.First(s => s.text.text == "").name);
		Assert.False(fuses[0].isPlugged || sockets.Any(s => s.isPlugged));
		foreach (UiFuseSocket s in sockets) Program.Run("drag " + fuses.First(f => !f.isPlugged && fits(f, s)).name + " " + s.name);
		Assert.True(sockets.All(s => s.isPlugged));
		Assert.True(LastMiniGameEvent("Fuses", true));
		Assert.True(Screen.containerReward.activeInHierarchy);
	}

	[Fact]
	public void ATapDestroysOnlyTheActiveChipUnderTheScrewdriverAndAllDestroyedWins()
	{
		StepOnBonusBomb(MiniGameType.DestroyChip);
		UiMiniGameDestroyChip game = Screen.miniGameDestroyChip;
		Func<UiSwitch[]> chips = () => game.gridTransform.GetComponentsInChildren<UiSwitch>();
		Func<UiSwitch> under = () => chips().FirstOrDefault(c => Mathf.Abs(game.mainSpace.InverseTransformPoint(game.sdTransform.position).x - c.transform.localPosition.x) < 20);
		while (under() == null || under().state != UiSwitch.State.None) Host.Step();
		Program.Run("tap");
		Host.Run(1);
		Assert.Equal(1, chips().Count(c => c.state == UiSwitch.State.Active));
		while (under() == null || under().state != UiSwitch.State.Active) Host.Step();
		Program.Run("tap");
		Host.Run(1);
		Assert.DoesNotContain(chips(), c => c.state == UiSwitch.State.Active);
		Assert.True(LastMiniGameEvent("DestroyChip", true));
	}

	[Fact]
	public void HoldingEachMeterInItsGreenZoneStabilisesTheVoltageAndLettingGoRunsOutTheTime()
	{
		StepOnBonusBomb(MiniGameType.VoltageStabilization, 1.5f);
		UiMiniGameVoltageStabilization game = Screen.miniGameVoltageStabilization;
		Func<Transform, float> dial = t => (360 - t.localEulerAngles.z) % 360;
		UiVoltageMeter[] meters = game.container.GetComponentsInChildren<UiVoltageMeter>();
		while (!game.isActive) Host.Step();
		Assert.All(meters, m => Assert.Equal(dial(m.greenBar), dial(m.pointer), 5f));
		bool[] held = new bool[meters.Length];
		for (int frame = 0; game.isActive && frame < 900; frame++)
		{
			for (int i = 0; i < meters.Length; i++)
			{
				float middle = dial(meters[i].greenBar) + meters[i].greenBar.GetComponent<Image>().fillAmount * 180;
				GameObject button = meters[i].transform.Find("OnVoltageMeterButton").gameObject;
				if (held[i] == dial(meters[i].pointer) < middle) continue;
				held[i] = !held[i];
				Assert.True(held[i] ? EventSystem.current.PointerDown(button) : EventSystem.current.PointerUp(button));
			}
			Host.Step();
		}
		Assert.True(LastMiniGameEvent("VoltageStabilization", true));
		Program.Run("click Collect");
		Host.Run(3);

		BombBonus bomb = StepOnBonusBomb(MiniGameType.VoltageStabilization);
		Host.Run(game.time + 0.1f);
		AssertLost(bomb, 2, "VoltageStabilization");
	}
}
