/*
 * Hosts the current mini-game. Activation hides every mini-game and hint, then shows only the pair
 * that matches MiniGameManager.currentMiniGame's type, with a description shown first. After 4 s
 * of unscaled time, or sooner on a touch, Update fades the description out and activates the
 * mini-game. Succeed switches to the reward view, applies coin, money and time rewards at once and
 * lays out the reward widgets. ExecuteButtonCollect then defuses the current bomb, waiting longer
 * for each reward, and ends the mini-game. Succeed clears shouldStartGame and the description
 * timer, so a pending countdown cannot start the game afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiScreenMiniGames : UiScreen 
{
	public UiMiniGameFuses miniGameFuses;
	public UiMiniGameCodeLock miniGameCodeLock;
	public UiMiniGameDestroyChip miniGameDestroyChip;
	public UiMiniGameVoltageStabilization miniGameVoltageStabilization;
	public UiMiniGameCutWire miniGameCutWire;
	public UiPlaceholderGrid placeholderGrid;
	public TweenAlpha descriptionFader;
	public TweenAlpha rewardFader;
	public GameObject bar;
	public GameObject containerHint;
	public GameObject containerReward;
	public Text hintCodeLockText;
	public GameObject[] hintCodeLockButtonText;
	public GameObject hintCodeLock;
	public GameObject hintFuses;
	public GameObject hintDestroyChip;
	public GameObject hintCutWire;
	public GameObject hintVoltageStabilization;
	public UiReward[] rewards;
	public CanvasGroup canvasGroup;
	public GameObject mainBackground;

	/// <summary>
	/// Seconds of description time left. The countdown uses unscaled time, so it keeps running
	/// whatever Time.timeScale is.
	/// </summary>
	private float hideDescriptionForTime = 0f;
	/// <summary>
	/// True from activation until the game starts or Succeed runs; it gates both the start and the
	/// touch skip.
	/// </summary>
	private bool shouldStartGame;
	protected override void ScreenActivation()
	{
		bar.SetActive (false);
		hideDescriptionForTime = 4f;
		// Input on the screen stays blocked until the description period ends.
		canvasGroup.blocksRaycasts = false;
		shouldStartGame = true;
		containerHint.SetActive (true);
		containerReward.SetActive (false);
		descriptionFader.ResetToStart();
		descriptionFader.gameObject.SetActive (true);
		descriptionFader.GetComponent<CanvasGroup> ().blocksRaycasts = true;

		rewardFader.gameObject.SetActive (false);

		miniGameFuses.gameObject.SetActive (false);
		miniGameCodeLock.gameObject.SetActive (false);
		miniGameDestroyChip.gameObject.SetActive (false);
		miniGameVoltageStabilization.gameObject.SetActive (false);
		miniGameCutWire.gameObject.SetActive (false);

		mainBackground.SetActive (true);
		hintFuses.SetActive (false);
		hintCodeLock.SetActive (false);
		hintDestroyChip.SetActive (false);
		hintCutWire.SetActive (false);
		hintVoltageStabilization.SetActive (false);

		switch (Singleton<MiniGameManager>.Instance.currentMiniGame.minigameType) 
		{
		case MiniGameType.Fuses:
			hintFuses.SetActive (true);
			miniGameFuses.gameObject.SetActive (true);
			break;
		case MiniGameType.CodeLock:
			hintCodeLock.SetActive (true);
			// The code is read from the current mini-game's component. Each character becomes one
			// button label, so 4071 fills buttons 0 to 3 with "4", "0", "7", "1";
			// hintCodeLockButtonText needs at least as many entries as the code has characters.
			string currentCode = Singleton<MiniGameManager>.Instance.currentMiniGame.GetComponent<UiMiniGameCodeLock> ().code.ToString();
			hintCodeLockText.text = currentCode;
			for (int i = 0; i < hintCodeLockButtonText.Length; i++) 
			{
				hintCodeLockButtonText [i].SetActive (false);
			}
			for (int i = 0; i < currentCode.Length; i++) 
			{
				hintCodeLockButtonText[i].transform.GetChild(0).GetComponent<Text>().text = currentCode.Substring (i, 1);
				hintCodeLockButtonText[i].SetActive (true);
			}
			miniGameCodeLock.gameObject.SetActive (true);
			break;
		case MiniGameType.DestroyChip:
			hintDestroyChip.SetActive (true);
			miniGameDestroyChip.gameObject.SetActive (true);
			break;
		case MiniGameType.VoltageStabilization:
			miniGameVoltageStabilization.gameObject.SetActive (true);
			hintVoltageStabilization.SetActive (true);
			break;
		case MiniGameType.CutWire:
			miniGameCutWire.gameObject.SetActive (true);
			hintCutWire.SetActive (true);
			break;
		default:
			break;
		}


		// Set to its end state here; Update resets it to its start state once the game begins.
		Singleton<MiniGameManager>.Instance.currentMiniGame.GetComponent<TweenAlpha> ().ResetToEnd ();
	}

    protected override void ScreenDeactivation()
    {
    }

	protected override void OnScreenHide()
	{
		Singleton<MiniGameManager>.Instance.currentMiniGame.OnHide ();
	}

    void Update()
	{
		if (hideDescriptionForTime > 0f)
		{
			hideDescriptionForTime -= Time.unscaledDeltaTime;
			if (hideDescriptionForTime <= 0f)
			{
				if (shouldStartGame)
				{
					descriptionFader.GetComponent<CanvasGroup>().blocksRaycasts = false;
					descriptionFader.PlayForward ();
					Singleton<MiniGameManager>.Instance.currentMiniGame.Activate ();
					shouldStartGame = false;
					Singleton<MiniGameManager>.Instance.currentMiniGame.GetComponent<TweenAlpha> ().ResetToStart ();
				}
				canvasGroup.blocksRaycasts = true;
			}
		}
		// A touch during the description sets the time to 0.001 s, so the next frame's countdown
		// expires and the game starts through the normal path.
		if (shouldStartGame && hideDescriptionForTime > 0f && Input.touchCount > 0)
		{
			hideDescriptionForTime = 0.001f;
		}
    }

    protected override void InternetConnectionChanged()
    {
        Debug.Log("InternetConnectionChanged:" + isInternet);
    }

	public void Succeed()
	{
		mainBackground.SetActive (false);
		Singleton<MiniGameManager>.Instance.currentBomb.StopBeepSound ();
		descriptionFader.gameObject.SetActive (false);
		hideDescriptionForTime = 0f;
		rewardFader.gameObject.SetActive (true);
		rewardFader.ResetToStart ();
		rewardFader.PlayForward ();
		canvasGroup.blocksRaycasts = true;
		shouldStartGame = false;
        containerHint.SetActive(false);
		containerReward.SetActive (true);
		placeholderGrid.Clear (true);
		// Coins and money are credited here, at success, not when the player collects. Each reward
		// needs a matching widget in this.rewards, and widgets whose reward type is not recognised
		// stay hidden.
		MiniGame.Reward[] rewards = GetMiniGameReward ();
		for (int i = 0; i < rewards.Length; i++)
        {
			this.rewards[i].gameObject.SetActive (false);
            if (rewards [i].type == MiniGame.RewardType.Coins)
            {
				Singleton<GameMaster> .Instance.AddCoin (rewards [i].value);
				this.rewards[i].gameObject.SetActive (true);
				this.rewards[i].Init (UiReward.RewardType.Coins, rewards [i].value);
				placeholderGrid.Add (this.rewards [i].GetComponent<RectTransform> ());
			}
			else if (rewards [i].type == MiniGame.RewardType.Money)
			{
                Singleton<GameMaster>.Instance.AddMoney(rewards[i].value);
				this.rewards[i].gameObject.SetActive (true);
				this.rewards[i].Init (UiReward.RewardType.Money, rewards [i].value);
				placeholderGrid.Add (this.rewards [i].GetComponent<RectTransform> ());
			}
			else if (rewards [i].type == MiniGame.RewardType.Time)
			{
				this.rewards[i].gameObject.SetActive (true);
				this.rewards [i].Init (UiReward.RewardType.Time, rewards [i].value);
				placeholderGrid.Add (this.rewards [i].GetComponent<RectTransform> ());
				BombManager bombManager = Singleton<BombManager> .Instance;
				foreach(BaseBomb item in bombManager.bombList)
				{
                    // A time reward suspends every bomb in BombManager's list, and the gate timer,
                    // by the reward value.
                    item.Suspend(rewards[i].value);
                }

				Singleton<GameMaster>.Instance.SuspendGateTimer(rewards[i].value);
			}
		}
		placeholderGrid.RepositionAll ();
		Singleton<MiniGameManager>.Instance.currentMiniGame.GetComponent<TweenAlpha> ().ResetToEnd ();
	}

	public void End()
	{
	}

	public void DebugActivate()
	{
		ScreenActivation ();
	}

	public override void DebugOnInputKeySpace()
	{
	}

	public void ExecuteButtonCollect()
	{
		bool coins = false;
		bool money = false;
		bool time = false;
		MiniGame.Reward[] rewards = GetMiniGameReward ();
		// The delay is 0.5 s plus 0.5 s per recognised reward, so two rewards give 1.5 s.
		float defuseDelay = 0.5f;
		for (int i = 0; i < rewards.Length; i++)
		{
			if (rewards [i].type == MiniGame.RewardType.Coins)
			{
				coins = true;
				defuseDelay += 0.5f;
			}
			else if (rewards [i].type == MiniGame.RewardType.Money)
			{
				money = true;
				defuseDelay += 0.5f;
			}
			else if (rewards [i].type == MiniGame.RewardType.Time)
			{
				time = true;
				defuseDelay += 0.5f;
			}
		}
		Singleton<MiniGameManager>.Instance.currentBomb.Defuse (defuseDelay);
		// The flags tell BombBonus which kinds of reward to display.
		Singleton<MiniGameManager>.Instance.currentBomb.GetComponent<BombBonus> ().ShowReward (coins, money, time);
		Singleton<GameMaster>.Instance.DeactivateMiniGame (true);

        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Claim, 0, 0);
    }

	/// <summary>
	/// Maps the current type to the reward list of this screen's own mini-game component of that
	/// type; any other type returns null.
	/// </summary>
	private MiniGame.Reward[] GetMiniGameReward()
	{
		switch (Singleton<MiniGameManager>.Instance.currentMiniGame.minigameType) 
		{
		case MiniGameType.Fuses:
			return miniGameFuses.settings.rewards;
		case MiniGameType.CodeLock:
			return miniGameCodeLock.settings.rewards;
		case MiniGameType.DestroyChip:
			return miniGameDestroyChip.settings.rewards;
		case MiniGameType.VoltageStabilization:
			return miniGameVoltageStabilization.settings.rewards;
		case MiniGameType.CutWire:
			return miniGameCutWire.settings.rewards;
		default:
			return null;
		}
	}

	public override void GoBack()
	{
	}
}
