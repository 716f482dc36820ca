using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : Fixture
{
	static GameMaster Gm => Singleton<GameMaster>.Instance;
	static ObjectPoolManager Pools => Singleton<ObjectPoolManager>.Instance;
	static Vector3 At => Bounce.instance.transform.position;
	static Bomb[] Bombs => Singleton<BombManager>.Instance.bombList.OfType<Bomb>().Where(b => b.isInCurrentLevel && b.canBeVisibleTimer).ToArray();

	static void Step(string dir)
	{
		Program.Run("swipe " + dir);
		Host.Run(0.4f);
	}

	static void Pad(string dir)
	{
		Program.Run("press OnPress" + dir);
		Program.Run("release OnPress" + dir);
		Host.Run(0.4f);
	}

	static void Line(string name, float z) => Object.Instantiate(Singleton<GroundGeneration>.Instance.lines.First(l => l.name == name)).transform.position = new Vector3(0, 0, z);

	static void Teleport(float x, float z)
	{
		Vector3 v = new Vector3(x, 0, z);
		TweenPosition t = Bounce.instance.GetComponent<TweenPosition>();
		t.from = t.to = Bounce.instance.transform.position = Bounce.instance.lastGroundPosition = v;
		Host.Run(0.1f);
	}

	static T Put<T>(Pool pool, float x, float z) where T : Component
	{
		GameObject go = pool.Get();
		go.transform.position = new Vector3(x, 0, z);
		go.SetActive(true);
		return go.GetComponent<T>();
	}

	[Fact]
	public void PlayStartsARunWithTheGeneratedLevelFullHealthAndTheHud()
	{
		Boot();
		Assert.StartsWith("clicked", Program.Run("click Play"));
		Host.Run(3);
		GroundGeneration ground = Singleton<GroundGeneration>.Instance;
		Assert.Equal(UiManager.Screens.Game, Ui.currentScreen);
		Assert.Equal(new[] { -1, 0, 1 }, ground.levelLines.Select(l => l.level).Distinct().OrderBy(l => l));
		Assert.Equal(ground.levels[0].bombs, Bombs.Length);
		Assert.All(Bombs, b => Assert.True(b.active && b.timer > 0));
		Assert.Equal(Singleton<CharacterPreferences>.Instance.currentMaxHealth, Gm.health);
		Assert.All(Ui.gameBar.hearts.Take(Gm.health), h => Assert.True(h.gameObject.activeSelf && h.sprite == Ui.gameBar.heartFull));
		Assert.Equal("0", Ui.gameBar.defusedBombs.text);
		Assert.Contains("hearts " + Gm.health + "/" + Gm.health, Program.Run("show"));
	}

	[Fact]
	public void EachInputMovesOneCellWhileObstaclesTheLaneEdgesAndTheStartHold()
	{
		StartRun();
		Step("down");
		Assert.Equal(new Vector3(0.5f, 0, 0), At);
		Step("up");
		Program.Run("tap");
		Host.Run(0.4f);
		Assert.Equal(2, At.z);
		Step("down");
		for (int i = 0; i < 7; i++) Step("right");
		Assert.Equal(new Vector3(6.5f, 0, 1), At);
		Assert.True(Gm.player.animationController.pyrotechnist.GetCurrentAnimatorStateInfo(0).IsName("SmallJump"));
		Data.options.controls = Controls.dpad_left;
		Ui.screenGame.RefreshControl();
		Pad("Left");
		Assert.Equal(new Vector3(5.5f, 0, 1), At);
		Teleport(-6.5f, -1);
		Pad("Left");
		Pad("Left");
		Assert.Equal(new Vector3(-7.5f, 0, -1), At);
		Assert.Equal(11, Data.stats.moves);
	}

	[Fact]
	public void WaterCostsAHeartAndRespawnsOnGroundWhileBridgesAndBarrelsCarryThePlayer()
	{
		StartRun();
		Line("Line_Water", -10);
		Line("Line_Barrels", -20);
		Teleport(0.5f, -10);
		Step("up");
		Assert.Equal(2, Gm.health);
		Assert.False(Gm.player.canMove);
		Host.Run(2);
		Assert.Equal(new Vector3(0.5f, 0, -10), At);
		Assert.True(Gm.player.canMove && Gm.player.immortal);
		Teleport(2.5f, -10);
		Step("up");
		Step("up");
		Assert.Equal(new Vector3(2.5f, 0, -8), At);
		Assert.Equal(2, Gm.health);
		Host.Run(3);
		Transform barrel = Object.FindObjectsOfType<Collider>().First(c => c.tag == "MovingBridge" && Mathf.Abs(c.transform.position.x) < 4).transform;
		Teleport(Mathf.Round(barrel.position.x + 0.5f) - 0.5f, -20);
		Step("up");
		Assert.True(Bounce.instance.onBridge);
		float x = At.x;
		Host.Run(1);
		Assert.True(Mathf.Abs(barrel.position.x - At.x) < 0.1f);
		Assert.NotEqual(x, At.x);
		Step("up");
		Assert.Equal(-18, At.z);
		Assert.Equal(2, Gm.health);
	}

	[Fact]
	public void PickupsAreCollectedOnContactAndApplyTheirEffects()
	{
		StartRun();
		Collectable[] items = { Put<Collectable>(Pools.fbBoxPool, 0.5f, 1), Put<Collectable>(Pools.coinPool, 1.5f, 1), Put<Collectable>(Pools.timePool, 2.5f, 1),
			Put<Collectable>(Pools.magnetPool, 3.5f, 1), Put<Collectable>(Pools.empPool, 4.5f, 1), Put<Collectable>(Pools.flashPool, 5.5f, 1), Put<Collectable>(Pools.letterPool, 6.5f, 1) };
		Collectable near = Put<Collectable>(Pools.coinPool, 4.5f, 3);
		Singleton<GroundGeneration>.Instance.levelLines[0].generatedCoins.Add(near.gameObject);
		foreach (Collectable c in items.Append(near)) c.Activate();
		int emp = Data.empCount, flash = Data.flashCount, letters = Data.themeLetters[0].collected.Count(l => l);
		Bomb bomb = Bombs[0];
		float timer = bomb.timer, time = Time.time;
		Step("up");
		for (int i = 0; i < 6; i++) Step("right");
		Assert.All(items.Append(near), c => Assert.True(c.isCollected));
		Assert.Equal(40 + items[1].value + near.value, Gm.coins);
		Assert.Equal(timer - (Time.time - time) + items[2].value, bomb.timer, 1);
		Assert.True(Gm.player.magnetTime > 0);
		Assert.Equal(emp + 1, (int)Data.empCount);
		Assert.Equal(flash + 1, (int)Data.flashCount);
		Assert.Equal(letters + 1, Data.themeLetters[0].collected.Count(l => l));
		Assert.Equal((emp + 1).ToString(), Ui.screenGame.empCountText.text);
	}

	[Fact]
	public void ABombCountsDownAndIsDefusedByStandingOnItWhileTheAlertZoneWarnsAndEmpDisables()
	{
		StartRun();
		Bomb bomb = Bombs[0], other = Bombs[1];
		Vector3 p = bomb.transform.position;
		float timer = bomb.timer;
		Host.Run(1);
		Assert.Equal(timer - 1, bomb.timer, 1);
		Assert.InRange(bomb.defusingTimer, 2.5f, 3.5f);
		Teleport(p.x - 1, p.z);
		Assert.All(Bombs, b => Assert.True(b.isShortTimeAlertActive));
		Teleport(p.x, p.z);
		Host.Run(1);
		Assert.True(bomb.defusing);
		Teleport(p.x - 1, p.z);
		Assert.False(bomb.defusing || bomb.wasDefused);
		Teleport(p.x, p.z);
		Host.Run(3.5f);
		Assert.True(bomb.wasDefused);
		Assert.Equal(1, Gm.totalDefusedBombs);
		Assert.Equal(1, (int)Data.defusedBombs);
		Host.Run(3);
		Assert.Equal("1", Ui.gameBar.defusedBombs.text);
		for (int i = 0; i < 3; i++) Singleton<PowerUpManager>.Instance.LevelUp(PowerUp.FasterDefus);
		Bomb faster = Put<Bomb>(Pools.bombPool, 0, -5);
		faster.Init();
		Assert.InRange(faster.defusingTimer, 1.6f, 2.0f);
		Data.empCount = 1;
		Gm.UseEmp();
		Assert.True(other.isDisabledByEmp && other.wasDefused && Singleton<BombManager>.Instance.isAllBombsDefused);
		Assert.Equal(1, Gm.totalDefusedBombs);
	}

	[Fact]
	public void ABombAtZeroExplodesAndEndsTheRunUnlessItMalfunctions()
	{
		StartRun();
		Bomb bomb = Bombs[0], other = Bombs[1];
		Data.defusedBombsLuck = 1001;
		bomb.timer = 0.05f;
		Host.Run(0.2f);
		Assert.True(bomb.isDisabledByEmp && !bomb.exploded && !Gm.isGameEnded);
		Assert.Equal(0, (int)Data.defusedBombsLuck);
		other.timer = 0.05f;
		Host.Run(0.2f);
		Assert.True(other.exploded && Gm.isGameEnded);
		Assert.Contains(Firebase.Analytics.FirebaseAnalytics.events, e => e.Key == "death" && (string)e.Value[0].value == "BombExplode");
		Host.Run(4);
		Assert.Equal(UiManager.Screens.Aftermatch, Ui.currentScreen);
	}

	[Fact]
	public void SnipersAndGrenadiersInjureThePlayerUntilAFlashStunsThem()
	{
		StartRun();
		Line line = Singleton<GroundGeneration>.Instance.levelLines.First(l => l.level == Gm.level);
		Sniper sniper = Put<Sniper>(Pools.sniperPool, 4.5f, 0);
		sniper.Init(0);
		sniper.sniper.localRotation = Quaternion.Euler(0, 270, 0);
		line.generatedSnipers.Add(sniper.gameObject);
		Host.Run(2);
		Assert.Equal(2, Gm.health);
		Assert.Contains(Firebase.Analytics.FirebaseAnalytics.events, e => e.Key == "injure" && (string)e.Value[0].value == "sniper");
		Data.flashCount = 1;
		Gm.UseFlash();
		Assert.True(sniper.isStunned);
		Host.Run(6);
		Assert.Equal(2, Gm.health);
		ExplosionManager strikes = Singleton<ExplosionManager>.Instance;
		strikes.showDecals = strikes.showLight = false;
		Grenadier grenadier = Put<Grenadier>(Pools.grenadierPool, 2.5f, 2);
		grenadier.Init(0);
		Host.Run(1);
		Assert.Contains(Object.FindObjectsOfType<ExplosionSquare>(), x => x.transform.position == new Vector3(0.5f, 0.03f, 0));
		Gm.player.animationController.playerObject.transform.localRotation = Quaternion.Euler(0, -0.1f, 0);
		Host.Run(1);
		Assert.Equal(1, Gm.health);
		Assert.True(Gm.player.animationController.pyrotechnist.GetCurrentAnimatorStateInfo(0).IsName("HitBack"));
		Assert.Equal("explosion", Firebase.Analytics.FirebaseAnalytics.events.Last(e => e.Key == "injure").Value[0].value);
		Host.Run(4.5f);
		Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "BurntGround" || t.name == "Light");
	}

	[Fact]
	public void TasersAndDronesStunThePlayerAndCarsInjureWithTheHitAnimationUntilDeath()
	{
		StartRun();
		TaserUnit taser = Put<TaserUnit>(Pools.taserUnitPool, 0.5f, 2);
		taser.transform.rotation = Quaternion.Euler(0, 180, 0);
		Singleton<GroundGeneration>.Instance.levelLines.First(l => l.level == Gm.level).generatedTaser.Add(taser.gameObject);
		Gm.PauseGame();
		Host.Run(1);
		Gm.UnpauseGame();
		Host.Run(2.2f);
		Assert.False(Gm.player.frozen);
		Host.Run(2.5f);
		Assert.True(Gm.player.frozen);
		Step("up");
		Assert.Equal(0, At.z);
		taser.gameObject.SetActive(false);
		Host.Run(2);
		Assert.False(Gm.player.frozen);
		Put<DronePilot>(Pools.droneUnitPool, 0.5f, 0);
		Host.Run(0.2f);
		Assert.True(Gm.player.frozen);
		GameObject car = Singleton<GroundGeneration>.Instance.lines.First(l => l.name == "Line_Road").GetComponentInChildren<ObjectGeneration>(true).carPrefab;
		Animator animator = Gm.player.animationController.pyrotechnist;
		for (int health = 2; health >= 0; health--)
		{
			Object.Instantiate(car).transform.position = At;
			Host.Run(0.1f);
			Assert.Equal(health, Gm.health);
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName(health > 0 ? "HitRight" : "FallToLeft"));
			Gm.player.immortal = false;
		}
		Assert.True(Gm.isGameEnded);
		Assert.Equal("car", Firebase.Analytics.FirebaseAnalytics.events.Last(e => e.Key == "death").Value[0].value);
	}

	[Fact]
	public void AHazardIsAnnouncedOnItsFirstAppearanceOnly()
	{
		StartRun();
		GameNotificationManager notices = Singleton<GameNotificationManager>.Instance;
		UiGameNotification notice = Ui.screenGame.uiGameNotification;
		for (int i = 0; i < 2; i++)
		{
			notices.AddNotification(GameNotificationManager.Type.Sniper, Gm.level);
			notices.Show(0.5f);
			Host.Run(1);
			Assert.Equal(i == 0, notice.gameObject.activeSelf);
			Host.Run(4);
			notices.Clear();
		}
		Assert.Equal("Snipers ahead! Stay out of their sight.", notice.text.text);
		Assert.Equal(new[] { GameNotificationManager.Type.Sniper }, Data.gameNotifications);
	}

	[Fact]
	public void TheEmpAndFlashButtonsSpendTheSavedCountsWithA25SecondCooldown()
	{
		StartRun();
		Assert.EndsWith("not interactable", Program.Run("click Emp"));
		Data.empCount = 2;
		Data.flashCount = 1;
		Host.Run(0.1f);
		Assert.StartsWith("clicked", Program.Run("click Emp"));
		Assert.StartsWith("clicked", Program.Run("click Flash"));
		Assert.Empty(Bombs);
		Assert.Equal("1", Ui.screenGame.empCountText.text);
		Assert.Equal(0, (int)Data.flashCount);
		Assert.Equal(1, (int)Data.usedFlash);
		Host.Run(24.5f);
		Assert.EndsWith("not interactable", Program.Run("click Emp"));
		Host.Run(0.5f);
		Assert.StartsWith("clicked", Program.Run("click Emp"));
		Assert.Equal(0, (int)Data.empCount);
	}

	static Vector3 Gate(int level) => Singleton<GroundGeneration>.Instance.levelLines.First(l => l.level == level && l.checkpoint != null).checkpoint.transform.position;

	[Fact]
	public void TheGateOpensOnceTheSectionIsClearedAndReachingItBanksTheRunChecksTheRankAndContinues()
	{
		StartRun();
		Vector3 gate = Gate(0);
		Teleport(gate.x + 0.5f, gate.z - 1);
		Step("up");
		Assert.Equal(gate.z - 1, At.z);
		foreach (Bomb b in Bombs) b.Defuse();
		Host.Run(1.5f);
		Assert.True(Ui.screenGame.gateTimer.gameObject.activeSelf);
		Gm.AddCoin(5);
		Gm.AddMoney(2);
		int coins = Data.coins, money = Data.money;
		Step("up");
		Host.Run(2.5f);
		Assert.Equal(UiManager.Screens.Promotion, Ui.currentScreen);
		Assert.Equal(coins + 5, (int)Data.coins);
		Assert.Equal(money + 2, (int)Data.money);
		Assert.False(Ui.screenGame.gateTimer.gameObject.activeSelf);
		Program.Run("click Continue");
		Host.Run(5);
		Assert.Equal(UiManager.Screens.HQ, Ui.currentScreen);
		Program.Run("click Continue");
		Host.Run(2);
		Assert.Equal(UiManager.Screens.Game, Ui.currentScreen);
		Assert.Equal(1, Gm.level);
		Assert.Equal(0, Gm.coins);
		gate = Gate(1);
		foreach (Bomb b in Bombs) b.Defuse();
		Host.Run(1.5f);
		Gm.AddCoin(5);
		Gm.AddMoney(2);
		Host.Run(int.Parse(Ui.screenGame.gateTimerText.text) + 1);
		Assert.Equal("0", Ui.screenGame.gateTimerText.text);
		coins = Data.coins;
		money = Data.money;
		Teleport(gate.x + 0.5f, gate.z - 1);
		Step("up");
		Host.Run(3);
		Assert.Equal(UiManager.Screens.HQ, Ui.currentScreen);
		Assert.Equal(coins, (int)Data.coins);
		Assert.Equal(money, (int)Data.money);
		Assert.Equal(5, Gm.totalCoins);
	}

	[Fact]
	public void PauseStopsTheRunUntilResumedAndHomeEndsIt()
	{
		StartRun();
		Bomb bomb = Bombs[0];
		Program.Run("key Escape");
		Host.Run(1);
		Assert.Equal(UiManager.Screens.Pause, Ui.currentScreen);
		float timer = bomb.timer;
		Host.Run(2);
		Assert.Equal(timer, bomb.timer);
		Assert.Contains("questName=", Program.Run("show"));
		Program.Run("click ControlsRight");
		Program.Run("click toggleSound");
		Assert.Equal(Controls.dpad_right, Data.options.controls);
		Assert.False(Data.options.sound);
		Assert.Contains("soundText=Sounds: Off", Program.Run("show"));
		Program.Run("click ResumeGame");
		Host.Run(1.5f);
		Assert.Equal(UiManager.Screens.Game, Ui.currentScreen);
		Assert.True(bomb.timer < timer && Ui.screenGame.dpad.gameObject.activeSelf);
		Program.Run("click Pause");
		Host.Run(1);
		Program.Run("click Home");
		Host.Run(4);
		Assert.Equal(UiManager.Screens.Aftermatch, Ui.currentScreen);
		Program.Run("click Continue");
		Host.Run(2);
		Assert.Equal(UiManager.Screens.MainMenu, Ui.currentScreen);
	}

	[Fact]
	public void DeathShowsTheAftermatchAndANewHighscoreIsSavedAndSentToTheServer()
	{
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		try
		{
			for (int run = 0; run < 2; run++)
			{
				if (run == 0) StartRun();
				else
				{
					Program.Run("click Play");
					Host.Run(3);
				}
				if (run == 0) Bombs[0].Defuse();
				Gm.AddCoin(7);
				Gm.RemoveArmor(Gm.health, DeathType.explosion);
				Host.Run(4);
				string show = Program.Run("show");
				Assert.Contains("coinsText=7 | moneyText=0 | defusedBombsText=" + (1 - run), show);
				Assert.Equal(run == 0, show.Contains("New highscore!"));
				for (int i = 0; i < 3 && Ui.currentScreen != UiManager.Screens.MainMenu; i++)
				{
					Program.Run("click Continue");
					Host.Run(5);
				}
			}
			Assert.Equal(1, (int)Data.highscore);
			Assert.Equal(214, (int)Data.coins);
			Until(() => log.ToString().Contains("&score=1 -> updateLeaderboardStatus:success"));
			Assert.Contains("&score=1 -> updateLeaderboardStatus:success", log.ToString());
		}
		finally
		{
			System.Console.SetOut(console);
		}
	}
}
