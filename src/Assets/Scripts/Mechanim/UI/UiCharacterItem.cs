using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UiCharacterItem : UiSub
{
	public UiMoveHandler.OnMoveGameObjectHandler onMoveFocusEvent = (a, b) => { };

	public Image render;
	public GameObject[] hearts;
	public GameObject equippedGO;
	public GameObject equipGO;
	public GameObject lockedGO;
	public GameObject earlyAccessGO;
	public Text rankText;
	public GameObject saleGO;
	public Text saleText;

	private int index;
	private int salePercent;

	public Button mainButton
	{
		get { return button; }
	}

	public CharacterPreferences.StateType State
	{
		get { return Singleton<CharacterPreferences>.Instance.State(index); }
	}

	void Awake()
	{
		button.GetComponent<UiMoveHandler>().onMoveEvent = OnMove;
	}

	public void Activate(int index)
	{
		ActivateWithSale(index, 0);
	}

	public void ActivateWithSale(int index, int salePercent)
	{
		this.index = index;
		this.salePercent = salePercent;
		base.Activate();
		SetVisual();
	}

	public void SetVisual()
	{
		CharacterPreferences.StateType state = State;
		CharacterPreferences.CharacterSettings settings = Singleton<CharacterPreferences>.Instance.characterSettings[index];

		render.sprite = Singleton<UiManager>.Instance.screenCharacters.characterSprites[index];
		for (int i = 0; i < hearts.Length; i++)
		{
			hearts[i].SetActive(i < settings.hearts);
		}
		rankText.text = settings.rank.ToString();
		equippedGO.SetActive(state == CharacterPreferences.StateType.Equipped);
		equipGO.SetActive(state == CharacterPreferences.StateType.Bought || state == CharacterPreferences.StateType.UnEquipped);
		lockedGO.SetActive(state == CharacterPreferences.StateType.NeedPrevious || state == CharacterPreferences.StateType.Locked);
		earlyAccessGO.SetActive(state == CharacterPreferences.StateType.EarlyAccess);
		saleGO.SetActive(salePercent > 0);
		saleText.text = "-" + salePercent + "%";

		if (state == CharacterPreferences.StateType.Unlocked || state == CharacterPreferences.StateType.EarlyAccess)
		{
			CharacterPreferences.CurrencySettings cost = state == CharacterPreferences.StateType.EarlyAccess ? settings.earlyPrice : settings.price;
			currency = cost.currency;
			price = cost.value * (100 - salePercent) / 100;
			SetOnlineBuyButton();
		}
		else
		{
			HideAllButtons();
		}
		EnableButton();
	}

	public override void ExecuteBuyButton()
	{
		if (Singleton<UiManager>.Instance.currentScreen == UiManager.Screens.Characters && !Singleton<UiManager>.Instance.screenCharacters.isButtonInteractable)
		{
			return;
		}
		switch (State)
		{
			case CharacterPreferences.StateType.Unlocked:
			case CharacterPreferences.StateType.EarlyAccess:
				base.ExecuteBuyButton();
				break;
			case CharacterPreferences.StateType.Bought:
			case CharacterPreferences.StateType.UnEquipped:
				Equip();
				Singleton<AudioManager>.Instance.PlayUiClick();
				break;
			case CharacterPreferences.StateType.Equipped:
				break;
			default:
				Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Wrong);
				break;
		}
	}

	protected override void OnBuyButtonExecution(bool bought)
	{
		if (bought)
		{
			Singleton<GameSettings>.Instance.data.characters[index].bought = 1;
			UpdateCurrency();

			if (Singleton<UiManager>.Instance.currentScreen == UiManager.Screens.HQ)
			{
				screenHQ.previousUsedCharacterSale = true;
			}
			else
			{
				Equip();
				if (Singleton<TutorialManager>.Instance.state == TutorialManager.State.BuyCharacter)
				{
					Singleton<TutorialManager>.Instance.Deactivate();
					Controller.ChangeNavigationMode(mainButton, Navigation.Mode.Automatic);
				}
			}
		}
		else
		{
			if (currency == Currency.coins)
				Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.coins;
			else
				Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.money;

			Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Store, 0.3f);
		}
	}

	private void Equip()
	{
		SaveData data = Singleton<GameSettings>.Instance.data;
		data.characterEquipped = index;
		for (int i = 0; i < data.skins.Count; i++)
		{
			data.skins[i].isEquipped = 0;
		}
		Singleton<UiManager>.Instance.screenCharacters.SetVisualAll();
	}

	private void OnMove(AxisEventData data)
	{
		onMoveFocusEvent(data, gameObject);
	}
}
