/*
 * Drives the UI canvas: it hides every screen at startup, loads the Game scene additively and,
 * once that scene is loaded, registers the cameras and canvas with the overscan manager. Screen
 * changes go through SwitchToScreen. Its coroutine blocks input and waits, then sets the fader,
 * menu bar and camera for the target screen. It deactivates the current screen and polls each
 * frame until that screen reports inactive, then activates the new one and re-enables input.
 * Update sends Escape or ButtonB to the top popup or the current screen, and passes internet
 * status changes to the active screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class UiManager : Singleton<UiManager> {
	/// <summary>
	/// Each value except None selects one screen field in both switches of IE_SwitchToScreen; None
	/// leaves currentUiScreen null.
	/// </summary>
	public enum Screens {
		None,
		MainMenu,
		Game,
		HQ,
		Aftermatch,
		Pause,
		MiniGames,
		Characters,
		Promotion,
		Debug,
		Storage,
		Store,
		Quests,
		Options,
		PowerUps,
		Quit,
		Leaderboards,
		Profile,
		ThemeLetters,
		Skins
	}
	
	/// <summary>
	/// Buckets for aspect ratios normalised to be at least 1, filled by DetectScreenAspectRatio;
	/// values falling between the ranges become Other.
	/// </summary>
	public enum ScreenAspectRatio {
		_3_2,
		_4_3,
		_16_9,
		_widerThen_16_9,
		Other
	}

	public Screens currentScreen { get; private set; }
	public UiScreen currentUiScreen { get; private set; }
	public ScreenAspectRatio screenAspectRatio { get; private set; }
	/// <summary>
	/// Same buckets as screenAspectRatio, but always computed from Screen.width and Screen.height
	/// rather than the canvas rect.
	/// </summary>
	public ScreenAspectRatio gameAspectRatio{ get; private set; }
	public float screenAspectRatioFloat{ get; private set; }
	public float gameAspectRatioFloat{ get; private set; }
	
	/// <summary>
	/// Holds the screen that was current when the last switch began; it is set before the new
	/// screen is stored.
	/// </summary>
	public Screens previousScreen { get; private set; }
	
	public bool isInternet { get; private set; }
	
	/// <summary>
	/// Set to true when leaving HQ or Promotion for the Store; in this class only Awake sets it
	/// back to false.
	/// </summary>
	public bool oldData { get; set; }
	
	public Camera screenCamera;
	public Camera perspectiveCamera;
	public Canvas mainCanvas;
	
	public Camera overscanCamera;
	
	public GameObject backgroundTest;
	
	public UiCanvasGroupFader fader;
	
	public UiCanvasGroupFader faderLogo;
	
	public GameObject screenNotificationObject;
	public Text screenNotificationText;
	
	public UiMenuBar menuBar;
	public UiGameBar gameBar;
	
	public UiScreenMainMenu screenMainMenu;
	public UiScreenHQ screenHQ;
	public UiScreenGame screenGame;
	public UiScreenAftermatch screenAftermatch;
	public UiScreenPause screenPause;
	public UiScreenMiniGames screenMiniGames;
	public UiScreenCharacters screenCharacters;
	public UiScreenPromotion screenPromotion;
	public UiScreenDebug screenDebug;
	public UiScreenStorage screenStorage;
	public UiScreenStore screenStore;
	public UiScreenQuests screenQuests;
	public UiScreenOptions screenOptions;
	public UiScreenPowerUps screenPowerUps;
	public UiScreenQuit screenQuit;
	public UiScreenLeaderboards screenLeaderboards;
	public UiScreenProfile screenProfile;
	public UiScreenThemeLetters screenThemeLetters;
	public UiScreenSkins screenSkins;
	
	public UiTutorial tutorial;
	
	/// <summary>
	/// Fetched in Awake; allowRaycasting reads and writes its enabled flag, so it must be assigned
	/// before inputs are toggled.
	/// </summary>
	private GraphicRaycaster graphicRaycaster;
	private bool mAllowInputs = false;
	
	private RectTransform rt;
	/// <summary>
	/// Stays false when Awake redirects to the Loader scene, which makes Start skip loading Game.
	/// </summary>
	private bool loadGameScene = false;
	private Scene gameScene;
	
	/// <summary>
	/// Created once in Awake and reused by the switch loop rather than allocating a new wait object
	/// every frame.
	/// </summary>
	private WaitForEndOfFrame waitEndOfFrame = null;
	
	private void Awake () {
		// Without a GameSettings-tagged object the Loader scene is loaded and the rest of the
		// setup is skipped.
		if (GameObject.FindWithTag("GameSettings")==null) {
			SceneManager.LoadScene ("Loader");	
		} else {
			Singleton<Controller>.Instance.canvasRootObjects.Add(gameObject);
			Singleton<Controller>.Instance.UpdateOutlines();
		
			if (Singleton<OverscanManager>.Instance.isEnabled) {
				overscanCamera.gameObject.SetActive(true);	
			} else {
				overscanCamera.gameObject.SetActive(false);	
			}
			
			// Run early so canvasRect and the ratio properties hold values before any screen is
			// activated.
			DetectScreenAspectRatio();
			
			graphicRaycaster = GetComponent<GraphicRaycaster> ();
		
			screenMainMenu.gameObject.SetActive(false);
			screenHQ.gameObject.SetActive(false);
			screenGame.gameObject.SetActive(false);
			screenAftermatch.gameObject.SetActive(false);
			screenPause.gameObject.SetActive(false);
			screenMiniGames.gameObject.SetActive(false);
			screenCharacters.gameObject.SetActive(false);
			screenPromotion.gameObject.SetActive(false);
			screenDebug.gameObject.SetActive(false);
			screenStorage.gameObject.SetActive(false);
			screenStore.gameObject.SetActive(false);
			screenQuests.gameObject.SetActive(false);
			screenOptions.gameObject.SetActive(false);
			screenPowerUps.gameObject.SetActive (false);
			screenQuit.gameObject.SetActive (false);
			screenLeaderboards.gameObject.SetActive (false);
			screenProfile.gameObject.SetActive (false);
			screenNotificationObject.SetActive(false);
			screenThemeLetters.gameObject.SetActive (false);
			screenSkins.gameObject.SetActive (false);
		
			menuBar.Hide(true);
		
			currentScreen = Screens.None;
			previousScreen = Screens.None;
			
			// Reset before CheckInternet so a connected device registers as a change; no screen is
			// current yet, so the change is not forwarded anywhere.
			isInternet = false;
			
			backgroundTest.SetActive(false);
			
			CheckInternet ();
			
			oldData = false;
			
			waitEndOfFrame = new WaitForEndOfFrame();
			
			loadGameScene = true; // Переключаемся на сцену Game только после загрузки сцен
			
			// In the tutorial's Start state the main menu is skipped; OnAllScenesLoaded switches
			// straight to Game instead.
			if (Singleton<TutorialManager>.Instance.state != TutorialManager.State.Start) {
				SwitchToScreen(Screens.MainMenu, 0.3f);
			}
		}

	}
	
	private void Start() {
		if (!loadGameScene) return;
		// Loading additively keeps this canvas alive; the scene handle is fetched now and polled
		// in Update until isLoaded.
		SceneManager.LoadScene ("Game", LoadSceneMode.Additive);
		gameScene = SceneManager.GetSceneByName ("Game");
	}
	
	private void Update () {
		CheckInternet ();

		if (Input.GetKeyDown(KeyCode.Space) && allowInputs && currentUiScreen != null) {
			currentUiScreen.DebugOnInputKeySpace();
		}
		
		// Clearing the flag before the call makes OnAllScenesLoaded run only once.
		if (loadGameScene && gameScene.isLoaded) {
			loadGameScene = false;
			OnAllScenesLoaded();	
		}
		
		// Back comes from Escape, or from ButtonB only when the Controller is enabled; both need
		// allowInputs, so nothing fires while a switch is in progress.
		if ((Input.GetKeyDown (KeyCode.Escape) && allowInputs) ||
			(allowInputs && Singleton<Controller>.Instance.IsEnabled && Input.GetButtonDown("ButtonB"))) {
			
			// Popup first
			if (Singleton<PopUpManager>.Instance.isAnyPopUpVisible) {
				Singleton<PopUpManager>.Instance.GoBack();
			} else if (currentUiScreen != null) {	
				currentUiScreen.GoBack ();
			}
			
		}

		if (Input.GetKeyDown (KeyCode.I)) {
			Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.BetterSuit, 0, true);
		}
	}
	
	private IEnumerator IE_CheckLocalization() {
		// Waits one second, then, if localization is disabled, forces the first language returned
		// by GetAllLanguages(true).
		yield return new WaitForSeconds(1.0f);
		// if disabled localization then set first language
		if (Singleton<GameSettings>.Instance.disableLocalization) {
			var languages = I2.Loc.LocalizationManager.GetAllLanguages(true);
			I2.Loc.LocalizationManager.CurrentLanguage = languages[0];
		}
	}
	
	private void OnAllScenesLoaded() {
		// Настраиваем оверскан
		
		SwitchCameraToOrthographic();
		
		// Overscan settings are loaded before the cameras and canvas register, then
		// RefreshRegisteredObjects applies them to all four registered objects together.
		Singleton<OverscanManager>.Instance.Load();
		
		Singleton<OverscanManager>.Instance.RegisterOverscanCamera (screenCamera.GetComponent<OverscanCamera>());
		Singleton<OverscanManager>.Instance.RegisterOverscanCamera (perspectiveCamera.GetComponent<OverscanCamera>());
		Singleton<OverscanManager>.Instance.RegisterOverscanCamera (Singleton<GameMaster>.Instance.gameCamera.GetComponent<OverscanCamera>());
		
		Singleton<OverscanManager>.Instance.RegisterOverscanCanvas (mainCanvas.GetComponent<OverscanCanvas>());
		
		Singleton<OverscanManager>.Instance.RefreshRegisteredObjects ();
		
		// Tutorial start path: show the logo fader, switch to Game and start the game with a
		// one-second argument.
		if (Singleton<TutorialManager>.Instance.state == TutorialManager.State.Start) {
			Singleton<UiManager>.Instance.ActivateLogoFader();
			
			Singleton<UiManager>.Instance.SwitchToScreen(Screens.Game, 0.3f);
		
			Singleton<GameMaster>.Instance.StartGame(1.0f);
		}
		
		StartCoroutine (IE_CheckLocalization());
	}
	
	private void CheckInternet() {
		// Compares against the cached flag so InternetConnectionChanged fires only on a change,
		// not every frame.
		if (isInternet != InternetConnectionStatus.IsInternetConnection()) {
			isInternet = InternetConnectionStatus.IsInternetConnection();
	
			InternetConnectionChanged(isInternet);
		}
	}
	
	
	public bool allowInputs {
		get { return mAllowInputs; }
		// Setting it also updates raycasting, so UI clicks follow the same gate as keyboard and
		// gamepad back input.
		set { mAllowInputs = value; UpdateInputs(); }
	}
	
	public void UpdateInputs() {
		allowRaycasting = mAllowInputs;	
	}
	
	public bool allowRaycasting { 
		get { return graphicRaycaster.enabled; }
		// When BuildPreferences.graphicRaycaster is false the raycaster is forced off whatever
		// value is assigned, so the getter can read false right after true was set.
		set { if (Singleton<BuildPreferences>.Instance.graphicRaycaster) { graphicRaycaster.enabled = value; } else { graphicRaycaster.enabled = false; } }
	}
	
	// switching to new screen
	public void SwitchToScreen(Screens screen, float delay = 0.3f) {
		// The analytics event is logged immediately, before the delay and before the switch takes
		// effect.
		Analytics.Instance.logScreenEvent(screen.ToString());
		
		StartCoroutine(IE_SwitchToScreen(screen, delay));
	}
	
	private IEnumerator IE_SwitchToScreen(Screens screen, float delay) {
		// Inputs stay off until the new screen has been active for a further 0.3 seconds at the
		// end.
		allowInputs = false;
		
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(delay));

		// Game hides both fader and menu bar, Pause and MiniGames show the fader without the bar,
		// and all other screens show both; Quit hides the bar again after activation.
		if (screen == Screens.Game) {
			fader.Hide(false);
			menuBar.Hide (false);
		} else 
			if (screen == Screens.Pause) {
				fader.Show(false);
				menuBar.Hide (false);
		} else 
			if (screen == Screens.MiniGames) {
				fader.Show(false);
				menuBar.Hide (false);
		} else {
			fader.Show(false);
	
			menuBar.Show();
		}
		
		
		// Only the main menu turns off the UiMoveDisabler components on the currency buttons.
		if (screen == Screens.MainMenu) {
			menuBar.MoveDisabler = false;
		} else {
			menuBar.MoveDisabler = true;	
		}

		// Re-enables the currency buttons that the Store disables, for any target other than the
		// Store.
		if (screen != UiManager.Screens.Store) {
			menuBar.coinsButton.interactable = true;
			menuBar.moneyButton.interactable = true;
		}
		
		// These four screens use the perspective camera as the canvas world camera; all others use
		// the orthographic screen camera.
		if (screen == Screens.HQ || screen == Screens.Promotion || screen == Screens.Storage || screen == Screens.PowerUps) {
			SwitchCameraToPerspective();	
		} else {
			SwitchCameraToOrthographic();
		}
		

		
		if (screen == Screens.Game) {
			Singleton<EffectsManager>.Instance.EnabledBlur = false;
			Singleton<GameSettings>.Instance.SetAntialiasing(true);
		}
		
		// Deactivates whichever screen is current; leaving HQ or Promotion for the Store also sets
		// oldData.
		switch (currentScreen) {
			case UiManager.Screens.None:
				break;
			
			case UiManager.Screens.MainMenu:
				screenMainMenu.Deactivate();
				break;
			
			case UiManager.Screens.HQ: 
				screenHQ.Deactivate();
			
				if (screen == UiManager.Screens.Store) {
					oldData = true;
				}
				break;
			
			case UiManager.Screens.Game: 
				screenGame.Deactivate();
				break;
				
			case UiManager.Screens.Aftermatch: 
				screenAftermatch.Deactivate();
				break;
			
			case UiManager.Screens.Pause: 
				screenPause.Deactivate();
				break;
				
			case UiManager.Screens.MiniGames: 
				screenMiniGames.Deactivate();
				break;
			
			case UiManager.Screens.Characters: 
				screenCharacters.Deactivate();
				break;
			
			case UiManager.Screens.Promotion: 
				if (screen == UiManager.Screens.Store) {
					oldData = true;
				}
				screenPromotion.Deactivate();
				break;
			
			case UiManager.Screens.Debug: 
				screenDebug.Deactivate();
				break;
			
			case UiManager.Screens.Storage: 
				screenStorage.Deactivate();
				break;
			
			case UiManager.Screens.Store: 
				screenStore.Deactivate();
				break;
			
			case UiManager.Screens.Quests: 
				screenQuests.Deactivate();
				break;
				
			case UiManager.Screens.Options: 
				screenOptions.Deactivate();
				break;
				
			case UiManager.Screens.PowerUps: 
				screenPowerUps.Deactivate();
				break;
				
			case UiManager.Screens.Quit: 
				screenQuit.Deactivate();
				break;
				
			case UiManager.Screens.Leaderboards: 
				screenLeaderboards.Deactivate();
				break;
				
			case UiManager.Screens.Profile:
				screenProfile.Deactivate();
				break;
				
			case UiManager.Screens.ThemeLetters:
				screenThemeLetters.Deactivate();
				break;
				
			case UiManager.Screens.Skins:
				screenSkins.Deactivate();
				break;
				
		}
		
		previousScreen = currentScreen;
		
		// Polls once per end of frame until the old screen is null or no longer reports
		// IsActivated, so the new screen never activates while the old one still does.
		while (true) {
			if (currentUiScreen == null || (currentUiScreen != null && !currentUiScreen.IsActivated)) {
				Debug.Log ("SwitchingToScreen:" + screen);
				currentScreen = screen;
				
				// && binds tighter than ||, so this holds when leaving Game, or when coming from
				// None into any screen other than Game; entering Game keeps the antialiasing-on,
				// blur-off state set earlier.
				if (previousScreen == Screens.Game || previousScreen == Screens.None && screen != Screens.Game) {
					Singleton<GameSettings>.Instance.SetAntialiasing(false);
					Singleton<EffectsManager>.Instance.EnabledBlur = true;
				}
				
				// Snaps both counters to the stored values without animation before the new screen
				// appears.
				menuBar.UpdateCoins(false, false);
				menuBar.UpdateMoney(false, false);
				
				switch(screen) {
					case UiManager.Screens.None:	
						currentUiScreen = null;
						break;
					
					case UiManager.Screens.MainMenu:
						screenMainMenu.Activate(isInternet);
						currentUiScreen = screenMainMenu;
						break;
					
					case UiManager.Screens.HQ:
						// HQ, Aftermatch, Promotion and Quests also request a video from
						// AdsController before activating.
						Singleton<AdsController>.Instance.RequestVideo();
						screenHQ.Activate(isInternet);
						currentUiScreen = screenHQ;
						break;
					
					case UiManager.Screens.Game:
						screenGame.Activate(isInternet);
						currentUiScreen = screenGame;
						break;
					
					case UiManager.Screens.Aftermatch:
						Singleton<AdsController>.Instance.RequestVideo();
						screenAftermatch.Activate(isInternet);
						currentUiScreen = screenAftermatch;
						break;
					
					case UiManager.Screens.Pause:
						screenPause.Activate(isInternet);
						currentUiScreen = screenPause;
						break;
					
					case UiManager.Screens.MiniGames:
						screenMiniGames.Activate(isInternet);
						currentUiScreen = screenMiniGames;
						break;
					
					case UiManager.Screens.Characters:
						screenCharacters.Activate(isInternet);
						currentUiScreen = screenCharacters;
						break;
					
					case UiManager.Screens.Promotion:
						Singleton<AdsController>.Instance.RequestVideo();
						screenPromotion.Activate(isInternet);
						currentUiScreen = screenPromotion;
						break;
					
					case UiManager.Screens.Storage:
						screenStorage.Activate(isInternet);
						currentUiScreen = screenStorage;
						break;
						
					case UiManager.Screens.Store:
						screenStore.Activate(isInternet);
						currentUiScreen = screenStore;
						
						// The currency buttons that open the Store are disabled while the Store is
						// shown.
						menuBar.coinsButton.interactable = false;
						menuBar.moneyButton.interactable = false;
						
						break;
					
					case UiManager.Screens.Quests:
						Singleton<AdsController>.Instance.RequestVideo();
						screenQuests.Activate(isInternet);
						currentUiScreen = screenQuests;
						break;
					
					case UiManager.Screens.Options:
						screenOptions.Activate(isInternet);
						currentUiScreen = screenOptions;
						break;
						
					case UiManager.Screens.PowerUps:
						screenPowerUps.Activate(isInternet);
						currentUiScreen = screenPowerUps;
						break;
						
					case UiManager.Screens.Debug:
						screenDebug.Activate(isInternet);
						currentUiScreen = screenDebug;
						break;
						
					case UiManager.Screens.Quit:
						screenQuit.Activate(isInternet);
						currentUiScreen = screenQuit;
						menuBar.Hide(false);
						break;
						
					case UiManager.Screens.Leaderboards:
						screenLeaderboards.Activate(isInternet);
						currentUiScreen = screenLeaderboards;
						break;
						
					case UiManager.Screens.Profile:
						screenProfile.Activate(isInternet);
						currentUiScreen = screenProfile;
						break;
						
					case UiManager.Screens.ThemeLetters:
						screenThemeLetters.Activate(isInternet);
						currentUiScreen = screenThemeLetters;
						break;
						
					case UiManager.Screens.Skins:
						screenSkins.Activate(isInternet);
						currentUiScreen = screenSkins;
						break;
				}
				// The screen is active; a further 0.3 seconds pass before inputs are re-enabled,
				// then the coroutine ends.
				yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.3f));
				allowInputs = true;
				
				yield break;
			} else {
				yield return waitEndOfFrame;
			}
		}
		
		
	
		
	}
	
	
	
	public void DetectScreenAspectRatio() {
		rt = GetComponent<RectTransform>();
			
		float screenCurrentAspectRatio = 0.0f;
			
		// На редакторе rt почему-то показывает неправильные данные, по этому на слабый ПК читаем из Screen.width и Screen.height,
		// на мобилках из rt потому, что getRatio вызывается синхронно
		if (Application.isEditor) {
			// In the editor the screen size is used; on devices the canvas rect is used.
			screenCurrentAspectRatio = (float)Screen.width/(float)Screen.height;
		} else {
			screenCurrentAspectRatio = rt.rect.width/rt.rect.height;
		}
		
		
		float gameCurrentAspectRatio = (float)Screen.width/(float)Screen.height;
			
			
		// Ratios below 1 are inverted so portrait and landscape classify alike: 1080x1920 gives
		// 0.5625, inverted to about 1.78, which is _16_9.
		if (screenCurrentAspectRatio < 1.0f) {
			screenCurrentAspectRatio = 1.0f/screenCurrentAspectRatio;
		}
			
		if (gameCurrentAspectRatio < 1.0f) {
			gameCurrentAspectRatio = 1.0f/gameCurrentAspectRatio;
		}
			
		screenAspectRatioFloat = screenCurrentAspectRatio;
		gameAspectRatioFloat = gameCurrentAspectRatio;
			
		// Ranges: 1.45–1.55 is _3_2, 1.3–1.4 is _4_3, 1.7–1.8 is _16_9, above 1.8 is wider;
		// 1280x800 gives 1.6 and lands in Other.
		if (screenCurrentAspectRatio >= 1.45f && screenCurrentAspectRatio <= 1.55f) {
			screenAspectRatio = ScreenAspectRatio._3_2;
		} else if (screenCurrentAspectRatio >= 1.3f && screenCurrentAspectRatio <= 1.4f) {
			screenAspectRatio = ScreenAspectRatio._4_3;
		} else if (screenCurrentAspectRatio >= 1.7f && screenCurrentAspectRatio <= 1.8f) {
			screenAspectRatio = ScreenAspectRatio._16_9;
		} else if (screenCurrentAspectRatio > 1.8f) {
			screenAspectRatio = ScreenAspectRatio._widerThen_16_9;
		} else {
			screenAspectRatio = ScreenAspectRatio.Other;
		}
			
			
		if (gameCurrentAspectRatio >= 1.45f && gameCurrentAspectRatio <= 1.55f) {
			gameAspectRatio = ScreenAspectRatio._3_2;
		} else if (gameCurrentAspectRatio >= 1.3f && gameCurrentAspectRatio <= 1.4f) {
			gameAspectRatio = ScreenAspectRatio._4_3;
		} else if (gameCurrentAspectRatio >= 1.7f && gameCurrentAspectRatio <= 1.8f) {
			gameAspectRatio = ScreenAspectRatio._16_9;
		} else if (gameCurrentAspectRatio > 1.8f) {
			gameAspectRatio = ScreenAspectRatio._widerThen_16_9;
		} else {
			gameAspectRatio = ScreenAspectRatio.Other;
		}
		
		Debug.Log ("Canvas width:" + rt.rect.width + " height:" + rt.rect.height + " aspect:" + screenAspectRatio);
		Debug.Log ("Game width:" + (float)Screen.width + " height:" + (float)Screen.height + " aspect:" + gameAspectRatio);
	}
	
	/// <summary>
	/// Both read rt, which is assigned only in DetectScreenAspectRatio.
	/// </summary>
	public Rect canvasRect { get { return rt.rect; } }
	public RectTransform canvasRectTransform { get { return rt; } }
	
	public void InternetConnectionChanged(bool isInternet) {
		// Forwarded only to a screen that reports itself activated.
		if (currentUiScreen != null && currentUiScreen.IsActivated) {
			currentUiScreen.InternetConnectionChanged(isInternet);
		}
	}
	
	public void ActivateLogoFader() {
		faderLogo.gameObject.SetActive(true);
		faderLogo.Show(false);
		
		Singleton<FxPreloader>.Instance.Load();
	}
	
	
	public void NotifyOnScreen(string text, float duration) {
		// Stopping and starting by name lets a new notification cancel the pending hide of the
		// previous one and restart its timer; the text is replaced right away.
		StopCoroutine("IE_NotifyOnScreen");
		StartCoroutine("IE_NotifyOnScreen", duration);
		screenNotificationText.text = text;
	}
	
	private IEnumerator IE_NotifyOnScreen(float duration) {
		screenNotificationObject.SetActive(true);
		// Plays the tween forward, holds for duration, plays it backward and allows 0.7 seconds
		// for that before deactivating.
		screenNotificationObject.GetComponent<TweenPlayer>().Play();
		
		yield return new WaitForSeconds(duration);
		
		screenNotificationObject.GetComponent<TweenPlayer>().Play(false);
		
		yield return new WaitForSeconds(0.7f);
		
		screenNotificationObject.SetActive(false);
	}
	
	public void SwitchCameraToPerspective() {
		print("switch to perpective camera");
		// The world camera and the enabled camera change together, leaving one of the two UI
		// cameras enabled after each call.
		mainCanvas.worldCamera = perspectiveCamera;
		perspectiveCamera.enabled = true;
		screenCamera.enabled = false;
	}
	
	public void SwitchCameraToOrthographic() {
		print("switch to ortho camera");
		mainCanvas.worldCamera = screenCamera;
		perspectiveCamera.enabled = false;
		screenCamera.enabled = true;
	}
	
	
}
