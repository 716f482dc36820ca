using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UiSubPowerUp : UiSub
{
	public UiMoveHandler.OnMoveGameObjectHandler onMoveFocusEvent = (a, b) => { };

	public Animator animator;
	public TweenPosition tPosition;
	public TweenScale tScale;
	public Text title;
	public Text valueText;
	public Image levelBar;

	private int animatorState;

	public bool isBought { get; set; }

	public bool isPromotionScreen { get; set; }

	public PowerUp powerUpType { get; private set; }

	void Awake()
	{
		button.GetComponent<UiMoveHandler>().onMoveEvent = OnMove;
	}

	public void InitPowerUp(PowerUp type, int level, int maxLevel)
	{
		powerUpType = type;
		title.text = ScriptLocalization.Get("POWERUP_" + type.ToString().ToUpper());
		valueText.text = level + "/" + maxLevel;
		levelBar.gameObject.SetActive(true);
		levelBar.fillAmount = maxLevel > 0 ? (float)level / maxLevel : 1;
	}

	public void InitCurrency(RankPreferences.RewardType type, int amount)
	{
		title.text = ScriptLocalization.Get(type == RankPreferences.RewardType.Coins ? "COINS" : "MONEY");
		valueText.text = "+" + Functions.GetCurrencyFormat(amount);
		levelBar.gameObject.SetActive(false);
	}

	public void SetPrice(Currency currency, int price)
	{
		this.currency = currency;
		this.price = price;
	}

	public void SetVisibility(bool visible)
	{
		gameObject.SetActive(visible);
	}

	public void SetRewardVisible()
	{
		HideAllButtons();
		EnableButton();
		animator.SetTrigger("RewardVisible");
	}

	public void Move(Vector3 localPosition)
	{
		tPosition.from = transform.localPosition;
		tPosition.to = localPosition;
		tPosition.ResetToStart();
		tPosition.PlayForward();
	}

	public void Scale(Vector3 scale)
	{
		tScale.from = transform.localScale;
		tScale.to = scale;
		tScale.ResetToStart();
		tScale.PlayForward();
	}

	public void LoadAnimator()
	{
		gameObject.SetActive(true);
		animator.Play(animatorState, 0, 1);
	}

	public void SaveAnimator()
	{
		animatorState = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
	}

	#region ANIMATIONS

	public void AnimationStorageStart()
	{
		animator.SetTrigger("StorageStart");
	}

	public void AnimationLootStart()
	{
		transform.localScale = Vector3.one;
		animator.SetTrigger("LootStart");
	}

	public void AnimationLootSwitch()
	{
		animator.SetTrigger("LootSwitch");
	}

	public void AnimationLootBuy()
	{
		animator.SetTrigger("LootBuy");
	}

	public void AnimationBuy()
	{
		animator.SetTrigger("Buy");
	}

	public void AnimationPromotionStart()
	{
		animator.SetTrigger("PromotionStart");
	}

	public void AnimationPromotionShow()
	{
		animator.SetTrigger("PromotionShow");
	}

	public void AnimationPromotionShowButtons()
	{
		animator.SetTrigger("PromotionShowButtons");
	}

	public void AnimationHideButtons()
	{
		animator.SetTrigger("HideButtons");
	}

	#endregion

	protected override void OnBuyButtonExecution(bool bought)
	{
		if (bought)
		{
			isBought = true;
			UpdateCurrency();

			if (isPromotionScreen)
				Singleton<UiManager>.Instance.screenPromotion.BuyPowerUp(this);
			else
				Singleton<UiManager>.Instance.screenStorage.BuyPowerUp(this);
		}
		else
		{
			if (currency == Currency.coins)
				Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.coins;
			else
				Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.money;

			if (currency != Currency.video)
				Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Store, 0.3f);
		}
	}

	private void OnMove(AxisEventData data)
	{
		onMoveFocusEvent(data, gameObject);
	}
}
