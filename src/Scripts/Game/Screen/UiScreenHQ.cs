/*
 * Builds the post-round HQ screen as a grid of at most four cards: the score card first, then
 * offer cards (heal, double coins, a character sale, EMP bomb, flash, free money), picked in that
 * order from game state, random rolls and flags. The previousUsed flags are set from outside, are
 * read on the next activation and are then cleared. When UiManager.oldData is set, the screen
 * instead rebuilds the grid from the RectTransforms saved on the previous activation. Update runs
 * two countdowns: one reveals the continue button and one delays when focus is first moved onto a
 * card. Each card with a button reports purchases back through BuyFinished, which moves focus
 * again.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UiScreenHQ : UiScreen {

	/// <summary>
	/// Layout container for the cards; every "grid.count &lt; 4" check below caps the screen at
	/// four entries, the score card included.
	/// </summary>
	public UiPlaceholderGrid grid;
    public UiSub subDoubleCoins;
    public UiSub subEmpBomb;
    public UiSub subHeal;
    public UiSub subFreeMoney;
    public UiSub subFlash;
    public UiCharacterItem subCharacter;
    public GameObject scoreCard;
    public Text scoreCardScore;
    public Text scoreCardHighscore;
    public UiCanvasGroupFader continueButtonFader;
    public GameObject replayKitGO;

    /// <summary>
    /// Set from outside to hide that offer on the next activation; ScreenActivation clears each
    /// flag after reading it, so it only lasts one visit.
    /// </summary>
    [HideInInspector]
    public bool previousUsedHeal;
    [HideInInspector]
    public bool previousUsedDoubleCoins;
    [HideInInspector]
    public bool previousUsedFreeMoney;
    [HideInInspector]
    public bool previousUsedEmpBomb;
    [HideInInspector]
    public bool previousUsedFlash;
    [HideInInspector]
    public bool previousUsedCharacterSale;
    /// <summary>
    /// For EMP bomb and flash, the showed flag makes the card alternate: shown on one activation,
    /// skipped on the next, then eligible again.
    /// </summary>
    private bool previousShowedHeal;
    private bool previousShowedDoubleCoins;
    private bool previousShowedFreeMoney;
    private bool previousShowedEmpBomb;
    private bool previousShowedFlash;
    private bool previousShowedCharacterSale;
    private GameMaster master;
    /// <summary>
    /// Snapshot of the grid's items from the last activation, used to rebuild the same cards when
    /// UiManager.oldData is set.
    /// </summary>
    private RectTransform[] data;
    
    /// <summary>
    /// Seconds until the continue button is revealed; zero means it is already visible.
    /// </summary>
    private float continueFaderTime;
    /// <summary>
    /// Seconds before focus may be moved to a card; SelectFocusOnScreen does nothing while this is
    /// above zero.
    /// </summary>
    private float enableFocusTime;
	
	protected override void ScreenActivation() {
        
        replayKitGO.SetActive(false);
        enableFocusTime = 1.0f;

        // Fresh visit: hide every offer card, then add back only those that pass their checks, in
        // a fixed priority order.
        if (!Singleton<UiManager>.Instance.oldData) {
            continueFaderTime = 2.0f;
            continueButtonFader.Hide(true);
            master = Singleton<GameMaster>.Instance;
            subDoubleCoins.gameObject.SetActive(false);
            subEmpBomb.gameObject.SetActive(false);
            subHeal.gameObject.SetActive(false);
            subFreeMoney.gameObject.SetActive(false);
            subCharacter.gameObject.SetActive(false);
            subFlash.gameObject.SetActive(false);
            scoreCard.gameObject.SetActive(true);

            // The score card is always added first, so the grid holds one item before the offers
            // are checked.
            grid.Clear(true);

            scoreCard.gameObject.SetActive (true);
            
            grid.Add(scoreCard.GetComponent<RectTransform>());
            scoreCardScore.text = Singleton<GameMaster>.Instance.totalDefusedBombs.ToString();
            // Shows the larger of the saved highscore and this round's total. With a highscore of
            // 50 and 62 defused bombs, the text shows 62.
            if (Singleton<GameMaster>.Instance.totalDefusedBombs < (int)Singleton<GameSettings>.Instance.data.highscore)
            {
                scoreCardHighscore.text = string.Format(ScriptLocalization.Get("HIGHSCORE_VAR"), (int)Singleton<GameSettings>.Instance.data.highscore);
            }
            else
            {
                scoreCardHighscore.text = string.Format(ScriptLocalization.Get("HIGHSCORE_VAR"), Singleton<GameMaster>.Instance.totalDefusedBombs);
            }

            // The heal offer needs missing health: health below the current character's maximum.
            if (!previousUsedHeal && grid.count < 4 && master.health < Singleton<CharacterPreferences>.Instance.currentMaxHealth) {
                previousShowedHeal = true;
                grid.Add(subHeal.GetComponent<RectTransform>());
                subHeal.Activate (0, true);
            } else {
                previousShowedHeal = false;
            }
            previousUsedHeal = false;

            // Double coins needs at least two coins.
            if (!previousUsedDoubleCoins && grid.count < 4 && master.coins >= 2) {
                previousShowedDoubleCoins = true;
                grid.Add(subDoubleCoins.GetComponent<RectTransform>());
                subDoubleCoins.Activate(0, true);
            } else {
                previousShowedDoubleCoins = false;
            }
            previousUsedDoubleCoins = false;

            // Character sale: the first eligible character wins, and the loop breaks, so at most
            // one sale card is added.
            if (grid.count < 4) {
                int charactersCount;
                // At most the first ten characters are checked.
                if (Singleton<CharacterPreferences>.Instance.characterSettings.Count < 10) {
                    charactersCount = Mathf.Clamp(Singleton<CharacterPreferences>.Instance.characterSettings.Count, 0, 10);
                } else {
                    charactersCount = Mathf.Clamp(Singleton<CharacterPreferences>.Instance.characterSettings.Count, 0, 10);
                }
                for (int i = 0; i < charactersCount; i++) {
                    CharacterPreferences.StateType state = Singleton<CharacterPreferences>.Instance.State(i);
                    if (state == CharacterPreferences.StateType.Unlocked || state == CharacterPreferences.StateType.EarlyAccess) {
                        if (Singleton<CharacterPreferences>.Instance.characterSettings [i].bigSaleCheckpoint != 0) {
                            // Every unlocked or early-access character with a checkpoint counts
                            // one more visit each time the loop reaches it. After the break, later
                            // characters are not counted.
                            Singleton<GameSettings>.Instance.data.characters [i].checkpointCounter++;
                            // The big sale fires once, on the visit where the counter equals the
                            // checkpoint. With a checkpoint of 3, it fires on the third counted
                            // visit, and bigSaleShowed stops it from firing again.
                            if (!Singleton<GameSettings>.Instance.data.characters [i].bigSaleShowed && Singleton<CharacterPreferences>.Instance.characterSettings [i].bigSaleCheckpoint == Singleton<GameSettings>.Instance.data.characters [i].checkpointCounter) {
                                Singleton<GameSettings>.Instance.data.characters [i].bigSaleShowed = true;
                                subCharacter.gameObject.SetActive (true);
                                grid.Add (subCharacter.GetComponent<RectTransform> ());
                                subCharacter.ActivateWithSale (i, Singleton<CharacterPreferences>.Instance.characterSettings [i].bigSalePercent);
                                break;
                            } else if (0.1f >= Random.value) {
                                subCharacter.gameObject.SetActive (true);
                                grid.Add (subCharacter.GetComponent<RectTransform> ());
                                subCharacter.ActivateWithSale (i, Singleton<CharacterPreferences>.Instance.characterSettings [i].smallSalePercent);
                                break;
                            }
                        }
                    }
                }
            } 
            if  (grid.count < 4 && !previousShowedEmpBomb && !previousUsedEmpBomb) {
                previousShowedEmpBomb = true;
                grid.Add(subEmpBomb.GetComponent<RectTransform>());
                subEmpBomb.Activate(0, true);
            } else {
                previousShowedEmpBomb = false;
            }
            previousUsedEmpBomb = false;
            if (grid.count < 4 && !previousShowedFlash && !previousUsedFlash) {
                previousShowedFlash = true;
                grid.Add(subFlash.GetComponent<RectTransform>());
                subFlash.Activate(0, true);
            } else {
                previousShowedFlash = false;
            }
            previousUsedFlash = false;

            

            // && binds tighter than ||, so free money is offered either after a 50% roll (when not
            // previously used and there is room) or whenever the grid holds only the score card. A
            // screen with no offer card therefore always gets this one.
            if (!previousUsedFreeMoney && grid.count < 4 && Random.value < 0.5f || grid.count == 1) {
                previousShowedFreeMoney = true;
                grid.Add(subFreeMoney.GetComponent<RectTransform>());
                subFreeMoney.Activate(0, true);
            } else {
                previousShowedFreeMoney = false;
            }
            previousUsedFreeMoney = false;

            // Cards are shown one after another, 0.2 seconds apart by grid position.
            grid.RepositionAll();
            for (int i = 0; i < grid.count; i++) {
                grid.GetRTItems() [i].GetComponent<UiCard>().Show(i * 0.2f, true);
            }
        } else {
            // Return visit: clear the flag so the next activation builds the grid from scratch
            // again, and show the continue button at once.
            Singleton<UiManager>.Instance.oldData = false;
            continueFaderTime = 0.0f;
            continueButtonFader.Show(true);
            grid.Clear(true);
            if (data != null) {
                for (int i = 0; i < data.Length; i++) {
                    grid.Add(data[i]);
                }
            }
            grid.RepositionAll();
            for (int i = 0; i < grid.count; i++) {
                // BaseInit resets each saved card instead of calling Activate again, so the cards
                // keep the offers they had before.
                grid.GetRTItems() [i].GetComponent<UiCard>().BaseInit();
                grid.GetRTItems() [i].GetComponent<UiCard>().Show(i * 0.2f, true);
            }
        }
        // The snapshot is taken in both paths, so a later oldData visit reproduces whatever this
        // activation displayed.
        data = new RectTransform[grid.GetRTItems().Count];
        grid.GetRTItems().CopyTo(data);
		
        for (int i = 0; i < grid.count; i++) {
            UiSub sub = grid.GetRTItems() [i].GetComponent<UiSub>();
            // Only cards with a button get the purchase callback; the score card has no UiSub.
            if (sub != null && sub.button != null) {
                sub.BuyFinished = BuyFinished;
            }
        }

	}
	
	protected override void ScreenDeactivation() {

	}

    /// <summary>
    /// Each countdown acts once, on the frame it crosses zero. Later frames skip it because the
    /// value stays at or below zero.
    /// </summary>
    void Update() {
        if (continueFaderTime > 0.0f) {
            continueFaderTime -= Time.deltaTime;
            if (continueFaderTime <= 0.0f) {
                continueButtonFader.Show(false);
            }
        }
        if (enableFocusTime > 0.0f) {
            enableFocusTime -= Time.deltaTime;
            if (enableFocusTime <= 0.0f) {
                SelectFocusOnScreen();
            }
        }
    }

    /// <summary>
    /// After a purchase, focus moves to the next interactable card, since the bought card's button
    /// may no longer be usable.
    /// </summary>
    public void BuyFinished(bool bought) {
        if (bought) {
            SelectFocusOnScreen();
        }
    }

    /// <summary>
    /// Selects the first card in grid order whose button is interactable. If there is none, the
    /// base screen's focus rule is used.
    /// </summary>
    public override void SelectFocusOnScreen() {
        if (enableFocusTime <= 0.0f) {
            bool isAnySelectable = false;
            for (int i = 0; i < grid.count; i++) {
                UiSub sub = grid.GetRTItems()[i].GetComponent<UiSub>();
                if (sub != null && sub.button != null && sub.button.interactable) {
                    isAnySelectable = true;
                    Controller.SelectedGameObject = sub.button.gameObject;
                    break;
                }
            }
            if (!isAnySelectable) {
                base.SelectFocusOnScreen();
            }
        }
    }

    /// <summary>
    /// Switches back to the game screen with a 0.3-second transition and starts the next round.
    /// </summary>
    public void ExecuteButtonContinue() {
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Game, 0.3f);
        Singleton<GameMaster>.Instance.NextGame();
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click, 0f, 0f);
    }

    public void ExecuteButtonReplayKit() {
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click, 0f, 0f);

    }

    public override void DebugOnInputKeySpace() {
        ExecuteButtonContinue();
    }

    public override void GoBack () {
	}
}
