/*
 * Runs the rank-up reward screen: a medal and rank animation, then a row of reward cards that are
 * shuffled, revealed, mixed and made buyable. IE_Activate drives the whole sequence on a timed
 * coroutine and points each card's BuyFinished callback back at this screen. BuyPowerUp grants
 * rewards from the current rank's settings in purchase order, and SetPriceToAllCards reprices the
 * cards still unbought. Continue either plays a store animation for unbought cards or quits at
 * once. Deactivation records unbought power-up rewards in LootManager and saves card animator
 * state, which a later activation with UiManager.oldData set restores from the data snapshot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using GarageKit;
using CompleteProject;
using I2.Loc;

public class UiScreenPromotion : UiScreen
{
    public Text rankText;
    public UiCanvasGroupFader continueButtonFader;
    public UiSubPowerUp[] subPowerUps;
    public UiPlaceholderGrid grid;
    public Animator cardMixAnimator;
    public TweenPlayer tplayerMedal;
    public ParticleSystem medalParticle;
    public Transform medal;
    public TweenPlayer title;
    public GameObject fireworks;

    /// <summary>
    /// Number of purchases made on this screen; it is also the settings index of the next reward
    /// granted and the next price shown, and StorePowerUps starts from it.
    /// </summary>
    private int boughtPowerUpCount;
    /// <summary>
    /// Cached in ScreenActivation before the coroutine starts, so every method reads the same
    /// instance.
    /// </summary>
    private RankPreferences rankPreferences;
    private float enableFocusForTime;
    /// <summary>
    /// Button that held focus before focus was cleared or moved; SelectFocusOnScreen returns to it
    /// while it is still an interactable card button.
    /// </summary>
    private GameObject lastFocus;

    #region PROPERTIES

    /// <summary>
    /// When true, continue and back both lead to the Quests screen instead of the game-end,
    /// tutorial or HQ routes.
    /// </summary>
    public bool questScreen { get; set; }

    #endregion

    #region METHODS

    protected override void ScreenActivation()
    {
        // The animator is switched on again only after the cards are initialised and placed on the
        // grid.
        cardMixAnimator.enabled = false;
        rankPreferences = RankPreferences.Instance;

        StartCoroutine(IE_Activate());
    }

    IEnumerator IE_Activate() {
        medalParticle.gameObject.SetActive(false);

        // Fresh promotion builds and animates the cards from scratch; otherwise the saved layout
        // is restored without replaying the sequence.
        if(UiManager.Instance.oldData == false )
        {
            AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.RankUp);
            medal.localScale = new Vector2(2.5f, 2.5f);
            tplayerMedal.Play();
            title.ResetToStart();
            title.Play();
            // Shows the current rank first; after the fireworks the text becomes currentRank + 1,
            // e.g. 4 and then 5.
            rankText.text = RankPreferences.Instance.currentRank.ToString();

            boughtPowerUpCount = 0;

            grid.Clear(true);
            for (int i = 0; i < subPowerUps.Length; i++)
            {
                subPowerUps[i].isBought = false;
                subPowerUps[i].isPromotionScreen = true;
                // Each card reports back through BuyFinished so focus can be moved after a
                // purchase.
                subPowerUps[i].BuyFinished = BuyFinished;
                grid.Add(subPowerUps[i].GetComponent<RectTransform>());
            }

            grid.RepositionAll();

            // Shuffle: ten times, a random entry is moved to the end of the list. With three cards
            // [0,1,2], picking index 1 gives [0,2,1]; randomList[i] then picks the settings entry
            // that card i shows.
            List<int> randomList = new List<int>();
            for (int i = 0; i < subPowerUps.Length; i++)
                randomList.Add(i);

            for(int i = 0; i < 10; ++i)
            {
                int indexOfRandom = Random.Range(0, randomList.Count);
                int valueOfRandom = randomList[indexOfRandom];

                randomList.RemoveAt(indexOfRandom);
                randomList.Add(valueOfRandom);
            }

            // Every card starts with the price of the first purchase, because boughtPowerUpCount
            // is 0 here. Settings are indexed by currentRank - 1, so rank 1 reads settings[0].
            RankPreferences.CurrencySettings price = rankPreferences.settings[rankPreferences.currentRank - 1].powerUps[boughtPowerUpCount].price;
            for (int i = 0; i < subPowerUps.Length; i++)
            {
                int valueOfRandom = randomList[i];
                RankPreferences.RewardType rewardType = rankPreferences.settings[rankPreferences.currentRank - 1].powerUps[valueOfRandom].rewardType;

                // if powerup
                if (rewardType == RankPreferences.RewardType.PowerUp)
                {
                    PowerUp powerUp = rankPreferences.settings[rankPreferences.currentRank - 1].powerUps[valueOfRandom].type;
                    // The last argument is the highest valid index of the power-up's list, Count -
                    // 1.
                    subPowerUps[i].InitPowerUp(powerUp, PowerUpManager.Instance.GetPowerUpData(powerUp).index, PowerUpManager.Instance.GetList(powerUp).Count - 1);
                }
                else
                {
                    int rewardAmount = rankPreferences.settings[rankPreferences.currentRank - 1].powerUps[valueOfRandom].rewardAmount;
                    subPowerUps[i].InitCurrency(rewardType, rewardAmount);
                }

                subPowerUps[i].SetPrice(price.currency, price.value);
                subPowerUps[i].Activate(0.0f, true);
                // Buttons stay disabled through the whole reveal and are enabled only at the end
                // of the sequence.
                subPowerUps[i].DisableButton();
                subPowerUps[i].AnimationPromotionStart();
            }

            continueButtonFader.Hide(true);
            fireworks.SetActive(true);

            cardMixAnimator.enabled = true;

            // Animator triggers depend on grid orientation; the same Width/Height split is used
            // for the mix and store animations.
            if (grid.isLandscape)
                cardMixAnimator.SetTrigger("Width");
            else
                cardMixAnimator.SetTrigger("Height");

            yield return new WaitForSeconds(0.1f);

            // No control keeps focus while the cards animate; SelectFocusOnScreen sets it again at
            // the end.
            Controller.ClearFocus();

            yield return new WaitForSeconds(0.5f);

            AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Fireworks);
            yield return new WaitForSeconds(0.2f);
            rankText.text = (RankPreferences.Instance.currentRank + 1).ToString();
            yield return new WaitForSeconds(1.0f);
            medalParticle.gameObject.SetActive(true);

            for (int i = 0; i < subPowerUps.Length; i++)
            {
                // Staggered reveal: card i appears after i * 0.1 s, e.g. 0.0, 0.1 and 0.2 s for
                // three cards.
                subPowerUps[i].Show(i * 0.1f);
            }

			// Continue is shown here only if no card is free; with a free card it stays hidden
			// until BuyPowerUp shows it after a purchase.
			bool oneFree = false;
			for (int i = 0; i < subPowerUps.Length; i++)
			{
				if (subPowerUps[i].currency == Currency.free)
				{
					oneFree = true;
					break;
				}
			}

			if (!oneFree)
			{
				continueButtonFader.Show();
			}

            yield return new WaitForSeconds(2.0f);

            for (int i = 0; i < subPowerUps.Length; i++)
            {
                subPowerUps[i].AnimationPromotionShow();
                yield return new WaitForSeconds(0.2f);
            }

            yield return new WaitForSeconds(0.5f);

            if (grid.isLandscape)
                cardMixAnimator.SetTrigger("MixWidth");
            else
                cardMixAnimator.SetTrigger("MixHeight");

            AudioManager.Instance.PlayUiOneShotSound(AudioManager.SoundType.CardMix);

            // The animator is disabled only after these 1.8 s, so the mix animation plays out
            // before the cards get their buttons.
            yield return new WaitForSeconds(1.3f);
            yield return new WaitForSeconds(0.5f);

            cardMixAnimator.enabled = false;

            for (int i = 0; i < subPowerUps.Length; i++)
            {
                subPowerUps[i].AnimationPromotionShowButtons();
            }

            // if tutorial active
            if (TutorialManager.Instance.state == TutorialManager.State.DefuseBomb)
                TutorialManager.Instance.Activate(TutorialManager.State.Promotion);

            yield return new WaitForSeconds(0.5f);

            for (int i = 0; i < subPowerUps.Length; i++)
            {
                subPowerUps[i].EnableButton();
            }

            SelectFocusOnScreen();
        }
        else
        {
            // Restore path: the flag is cleared so the next activation runs the full sequence,
            // then the grid is refilled from data if a snapshot exists.
            UiManager.Instance.oldData = false;
			grid.Clear(true);

            if(data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    grid.Add(data[i]);
                }

                for (int i = 0; i < subPowerUps.Length; i++)
                {
                    subPowerUps[i].LoadAnimator();
				}
            }

            grid.RepositionAll();
        }

        // Both paths end by copying the grid items into data for a later restore.
        data = new RectTransform[grid.GetRTItems().Count];
        grid.GetRTItems().CopyTo(data);
    }

    /// <summary>
    /// Snapshot of the grid's RectTransforms, taken at the end of each activation; null until the
    /// first one.
    /// </summary>
    private RectTransform[] data;

    protected override void ScreenDeactivation()
    {
        // Unbought rewards are stored only for a fresh promotion, not after a restored one.
        if (!UiManager.Instance.oldData)
            StorePowerUps();

		for (int i = 0; i < subPowerUps.Length; i++)
		{
			// Saved states are read back by LoadAnimator on the restore path of IE_Activate.
			subPowerUps[i].SaveAnimator();
        }

        fireworks.SetActive(false);
    }

    /// <summary>
    /// Called by a card after a buy attempt; on success focus is cleared and chosen again after 1
    /// s.
    /// </summary>
    public void BuyFinished(bool bought)
    {
        if(bought == true)
        {
            ClearFocus();
            SelectFocusOnScreen(1.0f);
        }
    }

    IEnumerator IE_SelectFocusOnScreen(float delay)
    {
        yield return new WaitForSeconds(delay);

        SelectFocusOnScreen();
    }

    public void SelectFocusOnScreen(float delay)
    {
        StartCoroutine(IE_SelectFocusOnScreen(delay));
    }

    /// <summary>
    /// Returns focus to lastFocus if it is still an interactable card button; otherwise focuses the
    /// first interactable card button and records the previous selection in lastFocus. If no card
    /// button is interactable, focus is left unchanged.
    /// </summary>
    public override void SelectFocusOnScreen()
    {
        bool focusIsSelected = false;
        for(int i = 0; i < subPowerUps.Length; i++)
        {
            if (subPowerUps[i].button != null && lastFocus == subPowerUps[i].button.gameObject && subPowerUps[i].button.interactable)
            {
                focusIsSelected = true;
                Controller.SelectedGameObject = lastFocus;
                break;
            }
        }

        if(focusIsSelected == false)
        {
            for (int i = 0; i < subPowerUps.Length; i++)
            {
                if (subPowerUps[i].button != null && subPowerUps[i].button.interactable == true)
                {
                    lastFocus = Controller.LastSelectedGameObject;
                    Controller.SelectedGameObject = subPowerUps[i].button.gameObject;
                    break;
                }
            }
        }
    }

    public void ClearFocus()
    {
        // The current selection is remembered before clearing so SelectFocusOnScreen can return to
        // it.
        lastFocus = Controller.LastSelectedGameObject;
        Controller.ClearFocus();
    }

    protected override void InternetConnectionChanged()
    {
        Debug.Log("InternetConnectionChanged:" + isInternet);
    }

    /// <summary>
    /// Executed when click button continue.
    /// </summary>
    public void ExecuteButtonContinue()
    {
        // Any unbought card starts the store animation, which quits when done; if every card is
        // bought the screen quits at once. The click sound plays in both cases.
        bool skip = false;
        for(int i = 0; i < subPowerUps.Length; i++)
        {
            if(subPowerUps[i].isBought == false)
            {
                StartCoroutine(IE_AnimationStoreCards());
                skip = true;
                break;
            }
        }

        if(skip == false)
        {
            QuitFromScreen();
        }

        AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    /// <summary>
    /// Bought cards are hidden and unbought ones lose their buttons; after 0.5 s the store
    /// animation plays for 2.3 s before the screen is left.
    /// </summary>
    IEnumerator IE_AnimationStoreCards()
    {
        cardMixAnimator.enabled = true;
        continueButtonFader.Hide(false);

        for (int i = 0; i < subPowerUps.Length; i++)
        {
            if (subPowerUps[i].isBought == true)
            {
                subPowerUps[i].Hide();
            }
            else
            {
                subPowerUps[i].AnimationHideButtons();
            }
        }

        yield return new WaitForSeconds(0.5f);

        if(grid.isLandscape)
            cardMixAnimator.SetTrigger("StoreWidth");
        else
            cardMixAnimator.SetTrigger("StoreHeight");

        yield return new WaitForSeconds(2.3f);

        QuitFromScreen();
    }

    void QuitFromScreen()
    {
        // Destination order: Quests when questScreen is set, the main menu when the game has
        // ended, the next game when the tutorial is at its Promotion step, otherwise HQ.
        if(questScreen)
        {
            UiManager.Instance.SwitchToScreen(UiManager.Screens.Quests, 0.3f);
        }
        else if (GameMaster.Instance.isGameEnded == true)
            UiManager.Instance.SwitchToScreen(UiManager.Screens.MainMenu, 0.3f);
        else
        {
            if (TutorialManager.Instance.state == TutorialManager.State.Promotion)
            {
                UiManager.Instance.SwitchToScreen(UiManager.Screens.Game, 0.3f);
                GameMaster.Instance.NextGame();
            }
            else
                UiManager.Instance.SwitchToScreen(UiManager.Screens.HQ, 0.3f);
        }
    }

    public override void DebugOnInputKeySpace()
    {
        ExecuteButtonContinue();
    }

    /// <summary>
    /// The reward comes from settings entry boughtPowerUpCount, not from the entry the card was
    /// shuffled to, and the card is re-initialised to show it. E.g. the first purchase grants
    /// powerUps[0] of the rank whichever card was tapped.
    /// </summary>
    public void BuyPowerUp(UiSubPowerUp sub)
    {
        RankPreferences.RewardType rewardType = rankPreferences.settings[rankPreferences.currentRank - 1].powerUps[boughtPowerUpCount].rewardType;

        if (rewardType == RankPreferences.RewardType.PowerUp)
        {
            PowerUp powerUp = rankPreferences.settings[rankPreferences.currentRank - 1].powerUps[boughtPowerUpCount].type;
            // The power-up is levelled up first, so the card is re-initialised with its updated
            // data.
            PowerUpManager.Instance.LevelUp(powerUp);
            sub.InitPowerUp(powerUp, PowerUpManager.Instance.GetPowerUpData(powerUp).index, PowerUpManager.Instance.GetList(powerUp).Count - 1);

            // Analytics logs the offline price and currency when isOfflineCurrency is set,
            // otherwise the regular ones; the coin and money branches make the same choice.
            if (!sub.isOfflineCurrency)
            {
                Analytics.Instance.logPurchaseEvent("promotion_powerup", sub.currency, sub.price);
            }
            else
            {
                Analytics.Instance.logPurchaseEvent("promotion_powerup", sub.offlineCurrency, sub.offlinePrice);
            }
        }
        else
        {
            int rewardAmount = rankPreferences.settings[rankPreferences.currentRank - 1].powerUps[boughtPowerUpCount].rewardAmount;
            sub.InitCurrency(rewardType, rewardAmount);

            // Coins go straight into the save data; any other non-power-up type is treated as
            // money and also counts towards the SaveOrBuyMoney quest.
            if (rewardType == RankPreferences.RewardType.Coins)
            {
                SaveData data = GameSettings.Instance.data;
                data.coins += rewardAmount;
                UiManager.Instance.menuBar.UpdateCoins(true, true);

                if (!sub.isOfflineCurrency)
                {
                    Analytics.Instance.logPurchaseEvent("promotion_coins", sub.currency, sub.price);
                }
                else
                {
                    Analytics.Instance.logPurchaseEvent("promotion_coins", sub.offlineCurrency, sub.offlinePrice);
                }
            }
            else
            {
                SaveData data = GameSettings.Instance.data;
                data.money += rewardAmount;
                QuestManager.Instance.IncreaseValue(Quest.Type.SaveOrBuyMoney, rewardAmount);
                UiManager.Instance.menuBar.UpdateMoney(true, true);

                if (!sub.isOfflineCurrency)
                {
                    Analytics.Instance.logPurchaseEvent("promotion_money", sub.currency, sub.price);
                }
                else
                {
                    Analytics.Instance.logPurchaseEvent("promotion_money", sub.offlineCurrency, sub.offlinePrice);
                }
            }
        }

        sub.AnimationBuy();
        // After n purchases the cards still unbought are repriced with entry n; once every card is
        // bought no reprice is done.
        boughtPowerUpCount++;

        // set promotion price and type to each buy cards
        if (boughtPowerUpCount < subPowerUps.Length)
            SetPriceToAllCards(boughtPowerUpCount, false);

        // Continue becomes available after any purchase, which matters when a free card kept it
        // hidden.
        continueButtonFader.Show(false);
    }

    /// <summary>
    /// Reprices and re-activates only the unbought cards, using the price at priceIndex of the
    /// current rank's settings.
    /// </summary>
    public void SetPriceToAllCards(int priceIndex, bool hideCards)
    {
        RankPreferences.CurrencySettings price = rankPreferences.settings[rankPreferences.currentRank - 1].powerUps[priceIndex].price;
        for (int i = 0; i < subPowerUps.Length; i++)
        {
            if (subPowerUps[i].isBought == false)
            {
                subPowerUps[i].SetPrice(price.currency, price.value);
                subPowerUps[i].Activate(0.0f, hideCards);
            }
        }
    }

    /// <summary>
    /// Purchases use settings entries in order, so the entries from boughtPowerUpCount up to the
    /// card count are the unclaimed ones. Only those of type PowerUp go into
    /// LootManager.rankRewards; coin and money entries are not kept. E.g. with 3 cards and 1
    /// purchase, entries 1 and 2 are checked.
    /// </summary>
    public void StorePowerUps()
    {
        // for every not bought cards
        for (int i = boughtPowerUpCount; i < subPowerUps.Length; i++)
        {
            PowerUp powerUp = rankPreferences.settings[rankPreferences.currentRank - 1].powerUps[i].type;

            // if powerup
            if (rankPreferences.settings[rankPreferences.currentRank - 1].powerUps[i].rewardType == RankPreferences.RewardType.PowerUp)
            {
                SL_RankReward data = new SL_RankReward();
                data.powerUpType = powerUp;
                data.rewardType = rankPreferences.settings[rankPreferences.currentRank - 1].powerUps[i].rewardType;
                data.rewardAmount = rankPreferences.settings[rankPreferences.currentRank - 1].powerUps[i].rewardAmount;
                LootManager.Instance.rankRewards.Add(data);
                Debug.Log("Store rank reward type" + powerUp);
            }
        }
    }

    /// <summary>
    /// Back does nothing unless questScreen is set.
    /// </summary>
    public override void GoBack()
    {
        if (questScreen)
        {
            UiManager.Instance.SwitchToScreen(UiManager.Screens.Quests, 0.3f);
            AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
        }
    }

    #endregion
}
