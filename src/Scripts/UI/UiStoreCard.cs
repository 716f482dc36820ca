/*
 * Sets up and drives one store card: an Init variant chooses its type, key, title, icon and reward
 * badges, and its pay button is then routed by type. Coins, Money, InAppGear, SkinFull and Skin
 * cards get their price text later from SetPrice and buy through the Purchaser by key. ConvertGear
 * cards show a price set at init, convert through the Purchaser, and move the player to the
 * store's money tab on success. Restore cards use their own entry point. Init must run once to
 * wire the button, and focus moves on that button are forwarded with this card attached.
 */
using UnityEngine;
using UnityEngine.UI;
using CompleteProject;
using System;

public class UiStoreCard : UiCard
{
	public delegate void OnMoveFocusHandler(UnityEngine.EventSystems.AxisEventData data, UiStoreCard card);
	/// <summary>
	/// Starts as an empty lambda, so OnMoveFocusEvent can invoke it without a null check while no
	/// listener is assigned.
	/// </summary>
	public OnMoveFocusHandler onMoveFocusEvent = (a, b) => { };

    public Text title;
    public Text rewardText;
    public Text priceText;
    public Text rewardFlashText;
    public Text rewardEmpText;
	public Text rewardCoinsText;
	public Text rewardMoneyText;
	public Text iapCountdownText;
    public GameObject bestSeller;
    public GameObject rewardGOFlash;
    public GameObject rewardGOEmp;
	public GameObject rewardGOCoins;
	public GameObject rewardGOMoney;
    public Image mainIcon;
	public Button button;
	public Sprite[] sprites;

	private int reward;
	private int price;
	private UiMoveHandler mMoveHandler;
	/// <summary>
	/// Fetched from the button on first use and cached; Init relies on it to hook move events.
	/// </summary>
	public UiMoveHandler MoveHandler
	{
		get
		{
			if(mMoveHandler == null)
			{
				mMoveHandler = button.GetComponent<UiMoveHandler>();	
			}
			return mMoveHandler;
		}
	}

    public Purchaser.Type type
	{ get; private set; }

	public string key
	{ get; private set; }

	public int cardNumber
	{ get; private set; }

    public void Init()
    {
        if (priceText != null)
        {
            // Placeholder until SetPrice supplies a price. ConvertGear cards overwrite it at init,
            // and SetPrice leaves them alone.
            priceText.text = "N/A";
        }

        Singleton<Controller>.Instance.SetButtonTrigger(button);
		MoveHandler.onMoveEvent = OnMoveFocusEvent;
    }

	private void SetSprite(int index)
	{
		// An index at or past the end of sprites leaves the current icon unchanged, so cardNumber
		// can exceed the sprite count.
		if(index < sprites.Length)
		{
			mainIcon.sprite = sprites[index];
		}
	}

    public void InitRestorePurchases()
    {
        type = Purchaser.Type.Restore;
    }

    public void InitCoins(string key, Purchaser.VisualSettings settings, int reward)
    {
		cardNumber = settings.cardNumber;
		SetSprite(settings.cardNumber);

        this.key = key;
        type = Purchaser.Type.Coins;

        rewardText.text = Functions.GetCurrencyFormat(reward);

        title.text = I2.Loc.ScriptLocalization.Get(settings.languageKey);

        bestSeller.SetActive(settings.bestSeller);
    }

	public void InitMoney(string key, Purchaser.VisualSettings settings, int reward)
	{
		cardNumber = settings.cardNumber;
		SetSprite(settings.cardNumber);


		this.key = key;
		type = Purchaser.Type.Money;

		title.text = I2.Loc.ScriptLocalization.Get(settings.languageKey);

		rewardText.text = Functions.GetCurrencyFormat(reward);
		
		bestSeller.SetActive(settings.bestSeller);
	}

    public void InitConvertGear(string key, Purchaser.VisualSettings settings, int price, int rewardFlash, int rewardEmp)
    {
		cardNumber = settings.cardNumber;
		SetSprite(settings.cardNumber);

        this.key = key;
        type = Purchaser.Type.ConvertGear;

        title.text = I2.Loc.ScriptLocalization.Get(settings.languageKey);

        bestSeller.SetActive(settings.bestSeller);

        priceText.text = Functions.GetCurrencyFormat(price);
        // A reward of zero or less hides its badge, so a pack with only one gear kind shows a
        // single badge.
        if (rewardFlash > 0)
        {
            rewardGOFlash.SetActive(true);
            rewardFlashText.text = rewardFlash.ToString();
        }
        else
        {
            rewardGOFlash.SetActive(false);
        }

        if (rewardEmp > 0)
        {
            rewardGOEmp.SetActive(true);
            rewardEmpText.text = rewardEmp.ToString();
        }
        else
        {
            rewardGOEmp.SetActive(false);
        }
    }

    public void InitInAppGear(string key, Purchaser.VisualSettings settings, int rewardFlash, int rewardEmp)
    {
		cardNumber = settings.cardNumber;
		SetSprite(settings.cardNumber);

        this.key = key;
        type = Purchaser.Type.InAppGear;

        title.text = I2.Loc.ScriptLocalization.Get(settings.languageKey);

        bestSeller.SetActive(settings.bestSeller);

        if (rewardFlash > 0)
        {
            rewardGOFlash.SetActive(true);
            rewardFlashText.text = rewardFlash.ToString();
        }
        else
        {
            rewardGOFlash.SetActive(false);
        }

        if (rewardEmp > 0)
        {
            rewardGOEmp.SetActive(true);
            rewardEmpText.text = rewardEmp.ToString();
        }
        else
        {
            rewardGOEmp.SetActive(false);
        }
    }

	public void InitSkinFull(string key, Purchaser.VisualSettings settings, int rewardFlash, int rewardEmp, int rewardCoins, int rewardMoney, SkinPreferences.SkinType rewardSkin)
	{
		cardNumber = settings.cardNumber;
		// Skin cards take their icon from the skin's store render instead of the sprites array, so
		// cardNumber only sets the property here.
		mainIcon.sprite = Singleton<SkinPreferences>.Instance.GetSettings(rewardSkin).storeRender;
		
		
		this.key = key;
		type = Purchaser.Type.SkinFull;
		
		title.text = I2.Loc.ScriptLocalization.Get(settings.languageKey);
		
		bestSeller.SetActive(settings.bestSeller);
		
		// Every reward group and content block is hidden first, then each positive reward turns
		// its own back on, and ContentGear shows if either flash or emp is positive. For example,
		// flash 0, emp 2, coins 500 and money 0 shows only the Emp badge, ContentGear, and the
		// Coins badge and content.
		rewardGOFlash.SetActive(false);
		rewardGOEmp.SetActive(false);
		rewardGOCoins.SetActive(false);
		rewardGOMoney.SetActive(false);
		
		button.transform.FindChild("ContentCoins").gameObject.SetActive(false);
		button.transform.FindChild("ContentMoney").gameObject.SetActive(false);
		button.transform.FindChild("ContentGear").gameObject.SetActive(false);
		
		if (rewardFlash > 0)
		{
			rewardGOFlash.SetActive(true);
			rewardFlashText.text = rewardFlash.ToString();
			button.transform.FindChild("ContentGear").gameObject.SetActive(true);
		}
		
		if (rewardEmp > 0)
		{
			rewardGOEmp.SetActive(true);
			rewardEmpText.text = rewardEmp.ToString();
			button.transform.FindChild("ContentGear").gameObject.SetActive(true);
		}
		
		if (rewardCoins > 0)
		{
			rewardGOCoins.SetActive(true);
			rewardCoinsText.text = Functions.GetCurrencyFormat(rewardCoins);
			button.transform.FindChild("ContentCoins").gameObject.SetActive(true);
		}
		
		if (rewardMoney > 0)
		{
			rewardGOMoney.SetActive(true);
			rewardMoneyText.text = Functions.GetCurrencyFormat(rewardMoney);
			button.transform.FindChild("ContentMoney").gameObject.SetActive(true);
		}
	}

	public void InitSkin(string key, Purchaser.VisualSettings settings, SkinPreferences.SkinType rewardSkin)
	{
		cardNumber = settings.cardNumber;
		mainIcon.sprite = Singleton<SkinPreferences>.Instance.GetSettings(rewardSkin).storeRender;
		
		
		this.key = key;
		type = Purchaser.Type.Skin;
		
		title.text = I2.Loc.ScriptLocalization.Get(settings.languageKey);
		
		bestSeller.SetActive(settings.bestSeller);
	}

    public void SetPrice(string price)
    {
        // Restore and ConvertGear are not listed, so prices passed in here never overwrite their
        // text.
        switch (type)
        {
            case Purchaser.Type.Coins:
			case Purchaser.Type.Money:
            case Purchaser.Type.InAppGear:
			case Purchaser.Type.SkinFull:
			case Purchaser.Type.Skin:
                {
                    priceText.text = price;
                }
                break;
        }
    }

    public void ExecuteButtonPay()
    {
        // The condition reduces to this: off the Store screen, or on it while the store's buttons
        // are interactable.
        if ((Singleton<UiManager>.Instance.screenStore.isButtonInteractable && Singleton<UiManager>.Instance.currentScreen == UiManager.Screens.Store) 
            || Singleton<UiManager>.Instance.currentScreen != UiManager.Screens.Store)
        {
            Purchaser purchaser = Singleton<Purchaser>.Instance;

            // Restore has no case here and does nothing; it goes through ExecuteRestorePurchases
            // instead.
            switch (type)
            {
                case Purchaser.Type.Coins:
				case Purchaser.Type.Money:
                case Purchaser.Type.InAppGear:
				case Purchaser.Type.SkinFull:
				case Purchaser.Type.Skin:
                    {
                        // If the Purchaser isn't initialized yet, the tap does nothing, with no
                        // retry or message.
                        if(purchaser.IsInitialized())
                        {
                            purchaser.BuyProductID(key);
                        }
                    }
                    break;

                case Purchaser.Type.ConvertGear:
                    {
                        // A false return is treated as success and leads to the money tab.
                        bool error = purchaser.ConvertProductID(key);
                        if(!error)
                        {
							// On the Store screen only the tab toggles. Anywhere else, the target
							// tab is set before switching so the Store screen opens on it.
							if(Singleton<UiManager>.Instance.currentScreen == UiManager.Screens.Store)
							{
								Singleton<UiManager>.Instance.screenStore.ExecuteToggleMoney();
							}
							else
							{
								Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.money;
								Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Store, 0.3f);
							}
                        }
                    }
                    break;
            }
        }
    }

    public void ExecuteRestorePurchases()
    {
        Singleton<Purchaser>.Instance.RestorePurchases();
    }

	private void OnMoveFocusEvent(UnityEngine.EventSystems.AxisEventData data)
	{
		// Adds this card so a single listener can tell which card's button the move came from.
		onMoveFocusEvent(data, this);
	}

	/// <summary>
	/// This class never subscribes it; it only rewrites the countdown text when something calls it.
	/// </summary>
	public void OnChangeCountdownEvent(System.TimeSpan time)
	{
		iapCountdownText.text = Functions.GetTimeFormat(time);
	}
}
