/*
 * Shows one skin as a card and acts on its button. A bought skin gets equipped, and an unbought
 * one sends the player to the store's skin tab. The card subscribes to the purchaser's countdown
 * in Awake, updates its timer text on each tick, and unsubscribes in OnDestroy. Activate must set
 * the skin type before SetVisual reads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSkinCard : UiCard
{
	public delegate void EventHandler();
	public event EventHandler onEquipEvent;

	public GameObject equipGO;
	public GameObject equippedGO;

	public GameObject getGO;
	public GameObject newGO;
	public GameObject timerGO;

	public Text skinText;
	public Text timer;
	public Image render;
	private SkinPreferences.SkinType type;
	
	void Awake()
	{
		Singleton<CompleteProject.Purchaser>.Instance.onChangeCountdownEvent += OnChangeCountdownEvent;
	}
	
	public void Activate(SkinPreferences.SkinType type)
	{
		this.type = type;
		base.BaseInit();
		gameObject.SetActive(true);

		SetVisual();
	}

	public void SetVisual()
	{
		SkinPreferences.Settings settings = Singleton<SkinPreferences>.Instance.GetSettings(type);
		SL_Skins data = Singleton<SkinPreferences>.Instance.Data(type);
		
		// All markers are hidden first, so the branches below only turn on the ones for the
		// current state. Bought and equipped shows Equipped, bought but not equipped shows Equip,
		// and not bought shows the timer, New and Get.
		this.equippedGO.SetActive(false);
		this.equipGO.SetActive(false);
		this.getGO.SetActive(false);
		this.newGO.SetActive(false);
		this.timerGO.SetActive(false);

		if(data.isBought == SL_Skins.Bought._1)
		{
			if(data.isEquipped == SL_Skins.IsEquipped._1)
			{
				this.equippedGO.SetActive(true);
			}
			else
			{
				this.equipGO.SetActive(true);
			}
		}
		else
		{
			this.timerGO.SetActive(true);
			this.newGO.SetActive(true);
			this.getGO.SetActive(true);
		}


		this.skinText.text = settings.LocalizedName;
		this.render.sprite = settings.render;
	}
    
    public void ExecuteButton ()
    {
		SL_Skins data = Singleton<SkinPreferences>.Instance.Data(type);

		// A bought skin that is already equipped does nothing beyond the click sound.
		if(data.isBought == SL_Skins.Bought._1)
		{
			if(data.isEquipped == SL_Skins.IsEquipped._0)
			{
				Equip();
			}
		}
		else
		{
			GetToStore();
		}
	

        Singleton<AudioManager>.Instance.PlayUiClick();
    }

	private void Equip()
	{
		// SetVisual isn't called here, so the card's markers change only if an onEquipEvent
		// listener refreshes them.
		Singleton<SkinPreferences>.Instance.Equip(type);
			
		if(onEquipEvent != null)
		{
			onEquipEvent();
		}

		Singleton<AudioManager>.Instance.PlayUiClick();
	}

	private void GetToStore()
	{
		// Set before the switch so the target tab is in place when the Store screen opens.
		Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.skin;
		Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Store, 0.3f);
		
		Singleton<AudioManager>.Instance.PlayUiClick();
	}

	void OnChangeCountdownEvent(System.TimeSpan time)
	{
		timer.text = Functions.ToStringFormatHMS(time);
	}

	void OnDestroy()
	{
		Singleton<CompleteProject.Purchaser>.Instance.onChangeCountdownEvent -= OnChangeCountdownEvent;
	}
}
