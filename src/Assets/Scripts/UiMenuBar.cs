/*
 * Top bar showing coins, money and rank, read from GameSettings and RankPreferences. The private
 * coins and money fields hold the values currently displayed. An update either snaps to the stored
 * value or, when animated, plays a plus or minus label and counts the text from the displayed
 * value to the stored one over about fifteen frames. The Store buttons set the store tab and ask
 * UiManager to switch to the Store screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UiMenuBar : MonoBehaviour {
	
	public UiCanvasGroupFader fader;
	
	public TweenPlayer coinsPlayer;
	public Text coinsText;
	public Text coinsTweenText;
	public Color coinsColor;
	
	public TweenPlayer moneyPlayer;
	public Text moneyText;
	public Text moneyTweenText;
	public Color moneyColor;
	
	public Button coinsButton;
	public Button moneyButton;
	
	public Text rank;
	public Text rankProgress;
	
	/// <summary>
	/// Displayed values; during an animation they keep the starting value until the count finishes.
	/// </summary>
	private int coins;
	private int money;
	
	
	void Start() {
		UpdateCoins(false,false);
		UpdateMoney(false,false);
	}
	
	public void UpdateCoins(bool animation, bool withSound = true) {
		if (animation) {
			StartCoroutine(IE_UpdateCoins(withSound));
		} else {
			// ResetToEnd stops any running delta label before the value is snapped.
			coinsPlayer.ResetToEnd();
			SetCoins((int)Singleton<GameSettings>.Instance.data.coins);
		}	
	}
	
	/// <summary>
	/// Set-only; turns the UiMoveDisabler on both currency buttons on or off.
	/// </summary>
	public bool MoveDisabler {
		set {
			coinsButton.GetComponent<UiMoveDisabler>().enabled = value;
			moneyButton.GetComponent<UiMoveDisabler>().enabled = value;
		}
	}
	
	private void SetCoins(int value) {
		coins = value;
		coinsText.text = Functions.GetCurrencyFormat(coins);
	}
	
	private IEnumerator IE_UpdateCoins(bool withSound) {
		int absCoins = Mathf.Abs(coins-(int)Singleton<GameSettings>.Instance.data.coins);
		
		float animatedCoins = coins;
		
		// The step per frame is one fifteenth of the difference: going from 100 to 250 gives 10
		// per frame, so the text reads 110, 120 and reaches 250 on the fifteenth frame.
		float delta = 0.06666667f * absCoins; // 2/30
		
		bool isAnimationFinished = false;
		
		coinsPlayer.ResetToEnd();
		
		// A decrease shows a red minus label and an increase a plus label in coinsColor; equal
		// values play no label.
		if (coins > (int)Singleton<GameSettings>.Instance.data.coins) {
			coinsTweenText.color = Color.red;
			coinsTweenText.text = "-" + Functions.GetCurrencyFormat(coins-(int)Singleton<GameSettings>.Instance.data.coins);
			
			coinsPlayer.Play();
		} else if (coins < (int)Singleton<GameSettings>.Instance.data.coins) {
			coinsTweenText.color = coinsColor;
			coinsTweenText.text = "+" + Functions.GetCurrencyFormat((int)Singleton<GameSettings>.Instance.data.coins-coins);
			
			coinsPlayer.Play();
		}
		
		while (true) {
			
			yield return new WaitForEndOfFrame();
			
			if (!isAnimationFinished) {
		
			
				// The direction test and end check read the stored value each frame; with no
				// difference the first frame snaps and finishes.
				if (coins > (int)Singleton<GameSettings>.Instance.data.coins) {
					animatedCoins-=delta;
					
					if (animatedCoins <= (int)Singleton<GameSettings>.Instance.data.coins) {
						SetCoins ((int)Singleton<GameSettings>.Instance.data.coins);
						isAnimationFinished = true;
					} else {
						coinsText.color = Color.red;
						coinsText.text = Functions.GetCurrencyFormat((int)animatedCoins);
					}
				} else if (coins < (int)Singleton<GameSettings>.Instance.data.coins) {
					animatedCoins+=delta;
					
					if (animatedCoins >= (int)Singleton<GameSettings>.Instance.data.coins) {
						SetCoins ((int)Singleton<GameSettings>.Instance.data.coins);
						isAnimationFinished = true;
					} else {
						coinsText.color = Color.white;
						coinsText.text = Functions.GetCurrencyFormat((int)animatedCoins);
					}
				} else {
					SetCoins ((int)Singleton<GameSettings>.Instance.data.coins);
					isAnimationFinished = true;
				}
				
			}
			
			
			// On finish the text colour is reset to coinsColor and the exact stored value is
			// shown.
			if (isAnimationFinished) {
				coinsText.color = coinsColor;
				SetCoins ((int)Singleton<GameSettings>.Instance.data.coins);
				
				yield break;
			}
		}
	}
	
	public void UpdateMoney(bool animation, bool withSound = true) {
		if (animation) {
			StartCoroutine(IE_UpdateMoney(withSound));
		} else {
			moneyPlayer.ResetToEnd();
			SetMoney((int)Singleton<GameSettings>.Instance.data.money);
		}	
	}
	
	private void SetMoney(int value) {
		money = value;
		moneyText.text = Functions.GetCurrencyFormat(money);
	}
	
	public void UpdateRank() {
		var rp = Singleton<RankPreferences>.Instance;
		// Rank is shown 1-based; when currentRank reaches rankCount there is no next settings
		// entry, so MAX replaces the defused / required count.
		rank.text = (rp.currentRank + 1).ToString();
		if (rp.currentRank < rp.rankCount) {
			rankProgress.text = rp.currentDefusedBombs + " / " + rp.settings[rp.currentRank].defusedBombs;
		} else {
			rankProgress.text = "MAX";
		}
	}
	
	/// <summary>
	/// Same counting as IE_UpdateCoins, except that the plus label is white rather than moneyColor.
	/// </summary>
	private IEnumerator IE_UpdateMoney(bool withSound) {
		int absMoney = Mathf.Abs(money-(int)Singleton<GameSettings>.Instance.data.money);
		
		float animatedMoney = money;
		
		float delta = 0.06666667f * absMoney; // 2/30
		
		bool isAnimationFinished = false;
		
		moneyPlayer.ResetToEnd();
			
		if (money > (int)Singleton<GameSettings>.Instance.data.money) {
			moneyTweenText.color = Color.red;
			moneyTweenText.text = "-" + Functions.GetCurrencyFormat(money-(int)Singleton<GameSettings>.Instance.data.money);
			
			moneyPlayer.Play();
		} else if (money < (int)Singleton<GameSettings>.Instance.data.money) {
			moneyTweenText.color = Color.white;
			moneyTweenText.text = "+" + Functions.GetCurrencyFormat((int)Singleton<GameSettings>.Instance.data.money-money);
			
			moneyPlayer.Play();
		}
		
		while (true) {
			
			yield return new WaitForEndOfFrame();
			
			if (!isAnimationFinished) {
				
				if (money > (int)Singleton<GameSettings>.Instance.data.money) {
					animatedMoney-=delta;
					
					if (animatedMoney <= (int)Singleton<GameSettings>.Instance.data.money) {
						SetMoney ((int)Singleton<GameSettings>.Instance.data.money);
						isAnimationFinished = true;
					} else {
						moneyText.color = Color.red;
						moneyText.text = Functions.GetCurrencyFormat((int)animatedMoney);
					}
				} else if (money < (int)Singleton<GameSettings>.Instance.data.money) {
					animatedMoney+=delta;
					
					if (animatedMoney >= (int)Singleton<GameSettings>.Instance.data.money) {
						SetMoney ((int)Singleton<GameSettings>.Instance.data.money);
						isAnimationFinished = true;
					} else {
						moneyText.color = Color.white;
						moneyText.text = Functions.GetCurrencyFormat((int)animatedMoney);
					}
				} else {
					SetMoney ((int)Singleton<GameSettings>.Instance.data.money);
					isAnimationFinished = true;
				}
				
			}
			
			if (isAnimationFinished) {
				moneyText.color = moneyColor;
				SetMoney ((int)Singleton<GameSettings>.Instance.data.money);
				
				yield break;
			}
		}
	}
	
	public void Show() {
		fader.Show(false);
		
		// Rank refreshes on every Show, which UiManager calls for every screen except Game, Pause
		// and MiniGames.
		UpdateRank();
	}
	
	public void Hide(bool instant = false) {
		fader.Hide(instant);
	}
	
	
	public void ExecuteButtonStoreCoins() {
		// The store tab is assigned before the switch, which takes effect after the 0.3 second
		// delay.
		Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.coins;
		Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Store, 0.3f);
		
		Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click, 0.0f);
	}
	
	public void ExecuteButtonStoreMoney() {
		Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.money;
		Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Store, 0.3f);
		
		Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click, 0.0f);
	}
}
