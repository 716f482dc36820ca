using System.Collections;
using UnityEngine;

public class TutorialManager : Singleton<TutorialManager>
{
	public enum State
	{
		NONE,
		Start,
		SlideHorizontal,
		SlideVertical,
		LETTERS,
		DefuseBomb,
		BombExploded,
		SwitchRole,
		Promotion,
		SwitchToCharacters,
		BuyCharacter,
		Complete,
		Done
	}

	public State state
	{
		get { return Singleton<GameSettings>.Instance.data.tutorialState; }
		set { Singleton<GameSettings>.Instance.data.tutorialState = value; }
	}

	public bool activated { get; private set; }

	void Update()
	{
		switch (state)
		{
			case State.Start:
				if (!GameStateManager.isPaused && !Singleton<UiManager>.IsNull && Singleton<UiManager>.Instance.currentScreen == UiManager.Screens.Game)
				{
					Activate(State.SlideHorizontal);
				}
				break;
			case State.Promotion:
				if (activated && (Singleton<UiManager>.Instance.currentScreen != UiManager.Screens.Promotion || System.Array.Exists(Singleton<UiManager>.Instance.screenPromotion.subPowerUps, s => s.isBought)))
				{
					Deactivate();
				}
				break;
		}
	}

	public void Activate(State state)
	{
		this.state = state;
		activated = true;

		if (state == State.DefuseBomb)
		{
			Singleton<BombManager>.Instance.RecalculateBombs(Singleton<GameMaster>.Instance.level);
			Singleton<BombManager>.Instance.SortBombsUi();
		}

		if (!Singleton<UiManager>.IsNull)
		{
			Singleton<UiManager>.Instance.tutorial.Show(state);
		}
	}

	public void Deactivate(float delay = 0)
	{
		activated = false;

		if (state == State.SlideHorizontal || state == State.SlideVertical)
		{
			Singleton<UiManager>.Instance.tutorial.Hide();
			Activate(state == State.SlideHorizontal ? State.SlideVertical : State.DefuseBomb);
			return;
		}

		if (state == State.BuyCharacter)
		{
			state = State.Done;
		}

		StartCoroutine(IE_Deactivate(delay));
	}

	IEnumerator IE_Deactivate(float delay)
	{
		yield return new WaitForSeconds(delay);

		Singleton<UiManager>.Instance.tutorial.Hide();
	}
}
