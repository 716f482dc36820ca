/*
 * Builds and runs a storage screen that deals reward power-up cards from the loot manager's mixed
 * reward list into a placeholder grid, followed by a button that leads to the power-up screen. On
 * activation the number of dealt cards is capped by both the card pool and the reward count, and
 * each card is priced as free or as 5 money depending on whether free loot is available. Buying a
 * card levels up its power-up, consumes the free loot if there is one, and removes the reward from
 * the list. A coroutine then flies the card into the power-up button and either refills it with a
 * reward no other card shows or hides it when rewards run out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UiScreenStorage : UiScreen
{
	#region PUBLIC
	public UiSubPowerUp[] subPowerUps;
	public UiCard powerUpButton;
	public UiPlaceholderGrid grid;
	public Text allPowerUpCardDescription;
	public TweenScale powerUpButtonTween;
	#endregion

	#region PRIVATE
	/// <summary>
	/// Cached singleton reference, assigned on every activation.
	/// </summary>
	private RankPreferences rankPreferences;
	/// <summary>
	/// Number of cards currently dealt, equal to min(card pool size, reward count) at activation;
	/// only decremented afterwards, when a bought card is hidden.
	/// </summary>
	private int activeCardCount;
	/// <summary>
	/// Free-loot state seen at the last activation, used by Update to detect free loot becoming
	/// available while the screen is open.
	/// </summary>
	private bool freeLoot;
	#endregion

	protected override void ScreenActivation()
	{
		freeLoot = Singleton<LootManager>.Instance.IsFreeLoot();

		Singleton<LootManager>.Instance.PopulateMixedRewards();
		rankPreferences = Singleton<RankPreferences>.Instance;

		grid.Clear(true);

		// Example: with 4 cards and 2 rewards only cards 0 and 1 are used and cards 2 and 3 are
		// hidden; with 6 rewards all 4 are used.
		if (Singleton<LootManager>.Instance.rankRewardsMixed.Count >= subPowerUps.Length)
		{
			activeCardCount = subPowerUps.Length;
		}
		else
		{
			activeCardCount = Singleton<LootManager>.Instance.rankRewardsMixed.Count;
		}

		for (int i = 0; i < subPowerUps.Length; i++)
		{
			if (i < activeCardCount)
			{
				subPowerUps[i].isBought = false;
				subPowerUps[i].isPromotionScreen = false;
				grid.Add(subPowerUps[i].GetComponent<RectTransform>());
				subPowerUps[i].Activate(0, true);
			}
			else
			{
				subPowerUps[i].SetVisibility(false);
			}

			if (subPowerUps[i].isBought)
			{
				subPowerUps[i].AnimationStorageStart();
			}
		}

		// The power-up button is added after the cards so it takes the grid slot following the
		// last dealt card.
		grid.Add(powerUpButton.GetComponent<RectTransform>());
		grid.RepositionAll();

		// Separate reward index, advanced only for cards that receive a reward, so rewards are
		// assigned in list order to unbought cards.
		int j = 0;

		for (int i = 0; i < activeCardCount; i++)
		{
			if (!subPowerUps[i].isBought)
			{
				if (Singleton<LootManager>.Instance.IsFreeLoot())
				{
					var powerUpType = Singleton<LootManager>.Instance.rankRewardsMixed[j].powerUpType;
					subPowerUps[i].SetPrice(Currency.free, 0);
					subPowerUps[i].Activate(0, false);
					subPowerUps[i].InitPowerUp(powerUpType, Singleton<PowerUpManager>.Instance.GetPowerUpData(powerUpType).index, Singleton<PowerUpManager>.Instance.GetList(powerUpType).Count - 1);
					subPowerUps[i].AnimationStorageStart();
				}
				else
				{
					var powerUpType = Singleton<LootManager>.Instance.rankRewardsMixed[j].powerUpType;
					subPowerUps[i].SetPrice(Currency.money, 5);
					subPowerUps[i].Activate(0, false);
					subPowerUps[i].InitPowerUp(powerUpType, Singleton<PowerUpManager>.Instance.GetPowerUpData(powerUpType).index, Singleton<PowerUpManager>.Instance.GetList(powerUpType).Count - 1);
					subPowerUps[i].AnimationLootStart();
				}
				j++;
			}
			// Each dealt card reports back through BuyFinished so focus can move to another card
			// after a purchase.
			subPowerUps[i].BuyFinished = BuyFinished;
		}

		for (int i = 0; i < subPowerUps.Length; i++)
		{
			if (i < activeCardCount)
			{
				// Cards appear one after another, 0.1 seconds apart.
				subPowerUps[i].Show(i * 0.1f);
			}
		}

		powerUpButton.BaseInit();
		powerUpButton.Show(0.3f);

		allPowerUpCardDescription.text = string.Format(I2.Loc.ScriptLocalization.Get("UNLOCKED_VAR"), Singleton<PowerUpManager>.Instance.GetBoughtPowerUpsCount(), Singleton<PowerUpManager>.Instance.GetAllPowerUpsCount());
		powerUpButton.gameObject.SetActive(true);
	}

	protected override void ScreenDeactivation()
	{
	}

	private void Update()
	{
		// Fires once when free loot turns on while the screen is open; freeLoot is updated before
		// switching so the next frame does not switch again, and re-entering the screen rebuilds
		// the cards with free prices.
		if (IsActivated && !freeLoot && Singleton<LootManager>.Instance.IsFreeLoot())
		{
			freeLoot = Singleton<LootManager>.Instance.IsFreeLoot();
			Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Storage, 0.3f);
		}
	}

	protected override void InternetConnectionChanged()
	{
		Debug.Log("InternetConnectionChanged:" + isInternet);
	}

	public void ExecuteButtonContinue()
	{
		Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.MainMenu, 0.3f);
		Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
	}

	public void ExecuteButtonPowerUps()
	{
		Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.PowerUps, 0.3f);
		Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
	}

	public override void DebugOnInputKeySpace()
	{
		ExecuteButtonContinue();
	}

	public void BuyFinished(bool bought)
	{
		if (bought)
		{
			SelectFocusOnScreen();
		}
	}

	public override void SelectFocusOnScreen()
	{
		bool selectButton = false;
		// Focuses the first card whose button the controller can select, otherwise falls back to
		// the base screen focus.
		for (int i = 0; i < subPowerUps.Length; i++)
		{
			if (Controller.IsSelectable(subPowerUps[i].button))
			{
				selectButton = true;
				Controller.SelectedGameObject = subPowerUps[i].button.gameObject;
				break;
			}
		}

		if (!selectButton)
		{
			base.SelectFocusOnScreen();
		}
	}

	private IEnumerator IE_SelectFocusOnScreen(float delay)
	{
		yield return new WaitForSeconds(delay);
		SelectFocusOnScreen();
	}

	public void SelectFocusOnScreen(float delay)
	{
		StartCoroutine(IE_SelectFocusOnScreen(delay));
	}

	public void ClearFocus()
	{
		Controller.ClearFocus();
	}

	public void BuyPowerUp(UiSubPowerUp sub)
	{
		var type = sub.powerUpType;

		// Both branches level up and log the purchase the same way; they differ only in the buy
		// animation played.
		if (Singleton<LootManager>.Instance.IsFreeLoot())
		{
			Singleton<PowerUpManager>.Instance.LevelUp(type);
			sub.InitPowerUp(type, Singleton<PowerUpManager>.Instance.GetPowerUpData(type).index, Singleton<PowerUpManager>.Instance.GetList(type).Count - 1);

			if (!sub.isOfflineCurrency)
				Analytics.Instance.logPurchaseEvent("storage_powerup", sub.currency, sub.price);
			else
				Analytics.Instance.logPurchaseEvent("storage_powerup", sub.offlineCurrency, sub.offlinePrice);

			sub.AnimationBuy();
		}
		else
		{
			Singleton<PowerUpManager>.Instance.LevelUp(type);
			sub.InitPowerUp(type, Singleton<PowerUpManager>.Instance.GetPowerUpData(type).index, Singleton<PowerUpManager>.Instance.GetList(type).Count - 1);

			if (!sub.isOfflineCurrency)
				Analytics.Instance.logPurchaseEvent("storage_powerup", sub.currency, sub.price);
			else
				Analytics.Instance.logPurchaseEvent("storage_powerup", sub.offlineCurrency, sub.offlinePrice);

			sub.AnimationLootBuy();
		}

		// Checked after the level-up, so free loot is consumed by this purchase only if it was
		// still available.
		bool freeLootTaken = false;

		if (Singleton<LootManager>.Instance.IsFreeLoot())
		{
			Singleton<LootManager>.Instance.GetFree();
			freeLootTaken = true;
		}

		Singleton<LootManager>.Instance.RemoveReward(type);
		Singleton<LootManager>.Instance.PopulateMixedRewards();

		// Once the free pick is used, every remaining unbought card is repriced at 5 money.
		for (int i = 0; i < activeCardCount; i++)
		{
			if (!subPowerUps[i].isBought && freeLootTaken)
			{
				subPowerUps[i].SetPrice(Currency.money, 5);
				subPowerUps[i].Activate(0, false);
				subPowerUps[i].AnimationLootSwitch();
			}
		}

		// The card is animated into the button with a 1 second button-enable delay passed on to
		// SetPrice.
		StartCoroutine(IE_MoveToCard(sub, 1));
		allPowerUpCardDescription.text = string.Format(I2.Loc.ScriptLocalization.Get("UNLOCKED_VAR"), Singleton<PowerUpManager>.Instance.GetBoughtPowerUpsCount(), Singleton<PowerUpManager>.Instance.GetAllPowerUpsCount());
	}

	private IEnumerator IE_MoveToCard(UiSubPowerUp subPowerUp, float enableButtonForTime)
	{
		// Timeline: 2 seconds for the buy animation, 0.5 seconds for the move, then 0.6 seconds
		// for the button tween before the card is reused.
		yield return new WaitForSeconds(2);

		Singleton<AudioManager>.Instance.PlayUiOneShotSound(AudioManager.SoundType.CardMoveToLoot);

		subPowerUp.Move(powerUpButton.transform.localPosition);
		subPowerUp.Scale(new Vector3(0.7f, 0.7f, 1f));
		yield return new WaitForSeconds(0.5f);
		powerUpButtonTween.PlayForward();
		yield return new WaitForSeconds(0.6f);

		// If fewer rewards remain than dealt cards, this card is not refilled and the dealt count
		// shrinks.
		if (activeCardCount > Singleton<LootManager>.Instance.rankRewardsMixed.Count)
		{
			subPowerUp.SetVisibility(false);
			activeCardCount--;
		}
		else
		{
			// Collects the remaining rewards and then removes one entry per unbought card showing
			// that type, leaving the rewards not yet on screen. Example: rewards [A, B, C, D] with
			// unbought cards showing B and C leaves [A, D], so this card becomes A.
			List<PowerUp> rewards = new List<PowerUp>();

			for (int i = 0; i < Singleton<LootManager>.Instance.rankRewardsMixed.Count; i++)
			{
				rewards.Add(Singleton<LootManager>.Instance.rankRewardsMixed[i].powerUpType);
			}

			for (int i = 0; i < subPowerUps.Length; i++)
			{
				if (!subPowerUps[i].isBought)
				{
					for (int j = 0; j < rewards.Count; j++)
					{
						if (rewards[j] == subPowerUps[i].powerUpType)
						{
							rewards.RemoveAt(j);
							break;
						}
					}
				}
			}

			subPowerUp.isBought = false;

			SetPrice(subPowerUp, enableButtonForTime);

			grid.RepositionObjectInList(subPowerUp.GetComponent<RectTransform>());

			subPowerUp.Show();
			subPowerUp.InitPowerUp(rewards[0], Singleton<PowerUpManager>.Instance.GetPowerUpData(rewards[0]).index, Singleton<PowerUpManager>.Instance.GetList(rewards[0]).Count - 1);
			subPowerUp.AnimationLootStart();
		}
	}

	/// <summary>
	/// Reprices a card only if it is not bought, using free loot availability at the moment of the
	/// call.
	/// </summary>
	public void SetPrice(UiSubPowerUp subPowerUp, float enableButtonForTime)
	{
		if (!subPowerUp.isBought)
		{
			if (Singleton<LootManager>.Instance.IsFreeLoot())
			{
				subPowerUp.SetPrice(Currency.free, 0);
				subPowerUp.Activate(enableButtonForTime, false);
			}
			else
			{
				subPowerUp.SetPrice(Currency.money, 5);
				subPowerUp.Activate(enableButtonForTime, false);
			}
		}
	}

	public override void GoBack()
	{
		ExecuteButtonContinue();
	}
}
