using UnityEngine;
using UnityEngine.UI;

public class UiScreenGame : UiScreen
{
	public UiGameNotification uiGameNotification;

	public RectTransform dpad;
	public RectTransform consumables;
	public Button pauseButton;
	public Button empButton;
	public Button flashButton;
	public Text empCountText;
	public Text flashCountText;
	public Image empCooldownImage;
	public Image flashCooldownImage;
	public GameObject tutorialFlash;

	public RectTransform gateTimer;
	public Text gateTimerText;
	public Tween gateTimerWarningTween;

	public Text coinPopup;
	public Text timePopup;
	public Text armorPopup;

	public RectTransform friendArrow;
	public RectTransform friendArrowPointer;
	public Image friendPicture;

	private Vector3 gateTimerPosition;
	private Vector3 friendPosition;
	private bool isFriendArrow;

	protected override void ScreenActivation()
	{
		RefreshControl();
		UpdateConsumablesUI();
	}

	protected override void ScreenDeactivation()
	{
		Bounce.instance.direction = Bounce.Direction.NONE;
		uiGameNotification.gameObject.SetActive(false);
	}

	void Update()
	{
		GameMaster master = Singleton<GameMaster>.Instance;
		SaveData data = Singleton<GameSettings>.Instance.data;

		empCooldownImage.fillAmount = master.empCooldown / 25f;
		flashCooldownImage.fillAmount = master.flashCooldown / 25f;
		empButton.interactable = master.empCooldown <= 0 && (int)data.empCount > 0;
		flashButton.interactable = master.flashCooldown <= 0 && (int)data.flashCount > 0;

		if (gateTimer.gameObject.activeSelf)
		{
			Anchor(gateTimer, ToViewport(gateTimerPosition));
		}

		if (isFriendArrow)
		{
			Vector3 viewport = ToViewport(friendPosition);
			friendArrow.gameObject.SetActive(viewport.x < 0 || viewport.x > 1 || viewport.y < 0 || viewport.y > 1);
			Anchor(friendArrow, new Vector3(Mathf.Clamp(viewport.x, 0.1f, 0.9f), Mathf.Clamp(viewport.y, 0.1f, 0.9f), 0));
			friendArrowPointer.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(viewport.y - 0.5f, viewport.x - 0.5f) * Mathf.Rad2Deg);
		}
	}

	public void RefreshControl()
	{
		Controls controls = Singleton<GameSettings>.Instance.data.options.controls;

		dpad.gameObject.SetActive(controls != Controls.swipe);
		Dock(dpad, controls == Controls.dpad_left);
		Dock(consumables, controls != Controls.dpad_left);
	}

	private void Dock(RectTransform rt, bool left)
	{
		float x = left ? 0 : 1;
		rt.anchorMin = new Vector2(x, rt.anchorMin.y);
		rt.anchorMax = new Vector2(x, rt.anchorMax.y);
		rt.anchoredPosition = new Vector2(Mathf.Abs(rt.anchoredPosition.x) * (left ? 1 : -1), rt.anchoredPosition.y);
	}

	private Vector3 ToViewport(Vector3 position)
	{
		return Singleton<GameMaster>.Instance.gameCamera.WorldToViewportPoint(position);
	}

	private void Anchor(RectTransform rt, Vector3 viewport)
	{
		rt.anchorMin = viewport;
		rt.anchorMax = viewport;
	}

	public void UpdateConsumablesUI()
	{
		SaveData data = Singleton<GameSettings>.Instance.data;
		empCountText.text = ((int)data.empCount).ToString();
		flashCountText.text = ((int)data.flashCount).ToString();
	}

	#region GATE TIMER

	public void ActivateGateTimer(Vector3 position)
	{
		gateTimerPosition = position;
		gateTimerText.color = Color.white;
		gateTimerWarningTween.ResetToStart();
		gateTimer.gameObject.SetActive(true);
	}

	public void SetGateTimer(float time)
	{
		gateTimerText.text = Mathf.CeilToInt(time).ToString();
	}

	public void ActivateGateTimerWarning()
	{
		gateTimerText.color = Color.red;
		gateTimerWarningTween.PlayForward();
	}

	public void EndGateTimer()
	{
		gateTimerText.text = "0";
		gateTimerWarningTween.ResetToStart();
	}

	public void DeactivateGateTimer()
	{
		gateTimer.gameObject.SetActive(false);
	}

	#endregion

	#region POPUPS

	public void AddCoinUi(int value, Vector3 position)
	{
		Anchor(Popup(coinPopup, "+" + value), ToViewport(position));
	}

	public void AddTimeUi(int value, Transform target)
	{
		Anchor(Popup(timePopup, "+" + value), ToViewport(target.position));
	}

	public void AddRemovedArmorUi(int value)
	{
		Popup(armorPopup, "-" + value);
	}

	private RectTransform Popup(Text popup, string text)
	{
		popup.text = text;
		popup.gameObject.SetActive(true);
		TweenPlayer tweenPlayer = popup.GetComponent<TweenPlayer>();
		tweenPlayer.ResetToStart();
		tweenPlayer.Play();
		return popup.GetComponent<RectTransform>();
	}

	#endregion

	#region FRIEND ARROW, TUTORIAL

	public void ActivateFriendArrow(Vector3 position, Sprite picture)
	{
		friendPosition = position;
		friendPicture.sprite = picture;
		isFriendArrow = true;
	}

	public void DeactivateFriendArrow()
	{
		isFriendArrow = false;
		friendArrow.gameObject.SetActive(false);
	}

	public void ActivateTutorialFlash()
	{
		tutorialFlash.SetActive(true);
	}

	public void DeactivateTutorialFlash()
	{
		tutorialFlash.SetActive(false);
	}

	#endregion

	#region BUTTONS

	public void ExecuteButtonPause()
	{
		if (!GameStateManager.isPaused && !Singleton<GameMaster>.Instance.isGameEnded)
		{
			GameStateManager.isPaused = true;
			Time.timeScale = 0;
			Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Pause, 0.3f);
			Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
		}
	}

	public void ExecuteButtonEmp()
	{
		Singleton<GameMaster>.Instance.UseEmp();
		UpdateConsumablesUI();
	}

	public void ExecuteButtonFlash()
	{
		Singleton<GameMaster>.Instance.UseFlash();
		UpdateConsumablesUI();
	}

	public void OnPressUp()
	{
		Bounce.instance.direction = Bounce.Direction.UP;
	}

	public void OnPressDown()
	{
		Bounce.instance.direction = Bounce.Direction.DOWN;
	}

	public void OnPressLeft()
	{
		Bounce.instance.direction = Bounce.Direction.LEFT;
	}

	public void OnPressRight()
	{
		Bounce.instance.direction = Bounce.Direction.RIGHT;
	}

	public void OnRelease()
	{
		Bounce.instance.direction = Bounce.Direction.NONE;
	}

	public override void DebugOnInputKeySpace()
	{
		ExecuteButtonPause();
	}

	public override void GoBack()
	{
		ExecuteButtonPause();
	}

	#endregion
}
