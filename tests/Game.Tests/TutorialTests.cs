using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : Fixture
{
	static TutorialManager.State State => Singleton<TutorialManager>.Instance.state;
	static bool Showing(GameObject overlay) => overlay.activeInHierarchy;

	static void Do(params string[] commands)
	{
		foreach (string c in commands) Program.Run(c);
		Host.Run(0.5f);
	}

	static void Slides()
	{
		Assert.Equal((UiManager.Screens.Game, TutorialManager.State.SlideHorizontal), (Ui.currentScreen, State));
		Assert.True(Showing(Ui.tutorial.animatorTouchSlide.gameObject));
		Do("press OnPressLeft", "wait 0.5", "release OnPressLeft", "wait 1");
		Assert.Equal(TutorialManager.State.SlideVertical, State);
		Do("press OnPressUp", "release OnPressUp", "press OnPressUp", "release OnPressUp", "wait 1");
		Assert.Equal(TutorialManager.State.DefuseBomb, State);
		Assert.True(Showing(Ui.tutorial.tutorialDefuseBomb));
	}

	static Bomb[] Bombs() => Object.FindObjectsOfType<Bomb>().Where(b => b.active && !b.wasDefused).ToArray();

	[Fact]
	public void AFirstStartPlaysTheTutorialToTheFirstCharacter()
	{
		Boot(tutorial: true);
		Slides();
		Bombs()[0].Explode();
		Host.Run(4);
		Restart(tutorial: true);
		Slides();
		foreach (Bomb b in Bombs()) b.StartDefusing();
		Host.Run(15);
		Assert.Empty(Bombs());
		Vector3 player = Bounce.instance.transform.position;
		Object.FindObjectsOfType<Checkpoint>().OrderBy(c => Mathf.Abs(c.transform.position.z - player.z)).First().SendMessage("OnTriggerEnter", GameObject.Find("PlayerObject").GetComponent<Collider>());
		Host.Run(8);
		Assert.Equal((UiManager.Screens.Promotion, TutorialManager.State.Promotion), (Ui.currentScreen, State));
		Assert.True(Showing(Ui.tutorial.tutorialPromotion));
		Do("click BuyButton", "wait 1");
		Assert.False(Showing(Ui.tutorial.tutorialPromotion));
		Do("click Continue", "wait 4");
		Assert.Equal(UiManager.Screens.Game, Ui.currentScreen);
		Singleton<GameMaster>.Instance.EndGame();
		Host.Run(3);
		Do("click Continue", "wait 4");
		Assert.Equal((UiManager.Screens.MainMenu, TutorialManager.State.SwitchToCharacters), (Ui.currentScreen, State));
		Assert.True(Showing(Ui.tutorial.tutorialSwitchToCharacters));
		Do("click Characters", "wait 2");
		Assert.Equal(TutorialManager.State.BuyCharacter, State);
		Assert.True(Showing(Ui.tutorial.tutorialBuyCharacter));
		int coins = Singleton<GameSettings>.Instance.data.coins;
		Do("click BuyButton", "wait 1");
		Assert.Equal((TutorialManager.State.Done, 1, coins - 200), (State, Singleton<GameSettings>.Instance.data.characters[1].bought, (int)Singleton<GameSettings>.Instance.data.coins));
		Assert.False(Showing(Ui.tutorial.tutorialBuyCharacter));
	}

	[Fact]
	public void ABombExplodingAsTheDefuseHintFadesBringsTheSlideHintBackAtOnce()
	{
		Boot(tutorial: true);
		Do("press OnPressLeft", "wait 0.5", "release OnPressLeft", "wait 1", "press OnPressUp", "release OnPressUp", "press OnPressUp", "release OnPressUp");
		Until(() => Ui.tutorial.timer > 0.75f);
		Bombs()[0].Explode();
		Until(() => State == TutorialManager.State.SlideHorizontal);
		Assert.False(Showing(Ui.tutorial.tutorialDefuseBomb));
		Host.Run(0.5f);
		Assert.True(Showing(Ui.tutorial.animatorTouchSlide.gameObject) && Ui.tutorial.timer >= 0.5f);
	}

	[Fact]
	public void ARestartResumesTheTutorialAsTheSaveSays()
	{
		Boot(tutorial: true);
		foreach ((TutorialManager.State saved, UiManager.Screens screen, TutorialManager.State resumed) in new[]
		{
			(TutorialManager.State.BombExploded, UiManager.Screens.Game, TutorialManager.State.SlideHorizontal),
			(TutorialManager.State.Promotion, UiManager.Screens.MainMenu, TutorialManager.State.SwitchToCharacters),
			(TutorialManager.State.BuyCharacter, UiManager.Screens.MainMenu, TutorialManager.State.SwitchToCharacters),
			(TutorialManager.State.Done, UiManager.Screens.MainMenu, TutorialManager.State.Done),
		})
		{
			Singleton<TutorialManager>.Instance.state = saved;
			Restart(tutorial: true);
			Assert.Equal((screen, resumed), (Ui.currentScreen, State));
		}
	}
}
