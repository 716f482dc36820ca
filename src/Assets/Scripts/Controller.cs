/*
 * Tracks and restores gamepad UI focus through Unity's EventSystem. Each frame, Update puts back
 * the remembered selection when focus is lost. It also spots a switch into or out of controller
 * mode by comparing a cached flag with IsEnabled, and then either asks the visible popup or screen
 * to pick a focus or clears it. The highlight animation trigger on every Selectable under
 * canvasRootObjects is flipped to match. ReSelectGameObject arms a countdown after which the
 * current selection is deselected and selected again. The selection state is static and shared.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Controller : Singleton<Controller> {
	/// <summary>
	/// Static so the static SelectedGameObject setter can record it; this is the object Update
	/// restores when the EventSystem drops its selection.
	/// </summary>
	private static GameObject mLastSelectedGameObject = null;
	/// <summary>
	/// Value of IsEnabled seen on the previous frame; Update compares against it so the enter or
	/// exit branch runs once per change, not every frame.
	/// </summary>
	private bool mIsEnabled;
	private bool mIsEnabledOutline = true;
	public List<GameObject> canvasRootObjects;
	/// <summary>
	/// Countdown in real seconds; it is idle while at or below zero.
	/// </summary>
	private static float selectForTime;

	/// <summary>
	/// Matches the outline flag to the controller state at startup; the setter also rewrites
	/// triggers across canvasRootObjects.
	/// </summary>
	void Awake() {
		if (IsEnabled) { 
			IsEnabledOutline = true; ;
		} else {
			IsEnabledOutline = false;
		}
	}

	void Update() {
		if (IsEnabled) {

			// Puts back the remembered object when focus has been lost.
			if (SelectedGameObject == null && LastSelectedGameObject != null) {
				SelectedGameObject = LastSelectedGameObject;
			}
			 
			if (SelectedGameObject != LastSelectedGameObject) {
				if (SelectedGameObject == null) {
					SelectedGameObject = LastSelectedGameObject;
				} else {
					LastSelectedGameObject = SelectedGameObject;
					if (SelectedGameObject != null) {
						string aux = SelectedGameObject.transform.parent != null ? " parent:" + SelectedGameObject.transform.parent.name : string.Empty;
						Debug.Log("FOCUSED ON:" + SelectedGameObject.name + aux);
					} else {
						Debug.Log("FOCUSED ON: NULL");
					}
				}
			}

		} else {
			
		}

		// mIsEnabled starts false, so if a controller is already active on the first frame the
		// enter branch runs then.
		if (mIsEnabled != IsEnabled) {
			mIsEnabled = IsEnabled;
			if (IsEnabled) {
				SelectFocusOnScreen();
				IsEnabledOutline = true;
			} else {
				ClearFocus();
				IsEnabledOutline = false;
			}
		}

		if (selectForTime > 0) {
			// Unscaled time keeps the countdown running while Time.timeScale is 0, such as in a
			// paused menu.
			selectForTime -= Time.unscaledDeltaTime;
			if (selectForTime <= 0) {
				if (SelectedGameObject != null && SelectedGameObject.GetComponent<Selectable>() != null) {
					// Example: ReSelectGameObject(0.5f) makes this run once about half a second
					// later; if the object is still selectable it is set to null and back, so the
					// EventSystem sends it a fresh deselect and select.
					if (IsSelectable(SelectedGameObject.GetComponent<Selectable>())) {
						GameObject auxTemp = SelectedGameObject;
						SelectedGameObject = null;
						SelectedGameObject = auxTemp;
					}
				}
			}
		}
	}

	public static void ReSelectGameObject(float delay) {
		selectForTime = delay;
	}

	public static GameObject SelectedGameObject {
		get {
			return EventSystem.current.currentSelectedGameObject;
		}
		set {
			// Non-null values are applied only when the gamePad preference is on, so mouse or
			// touch builds never get a forced selection. Null always goes through, so ClearFocus
			// works in any mode.
			if (Singleton<BuildPreferences>.Instance.gamePad || value == null) {
				EventSystem.current.SetSelectedGameObject(value);
				LastSelectedGameObject = value;

				if (SelectedGameObject!=null) {
					string aux = SelectedGameObject.transform.parent != null ? " parent:" + SelectedGameObject.transform.parent.name : string.Empty;
					Debug.Log("FOCUSED ON:" + SelectedGameObject.name + aux);
				} else {
					Debug.Log("FOCUSED ON: NULL");
				}
			}
		}
	}

	public static GameObject LastSelectedGameObject {
		get {
			return mLastSelectedGameObject;
		}
		set {
			mLastSelectedGameObject = value;
		}
	}

	// ----------------------- Controller Connections -----------------------
	// return true if theres is any controller connected (else return false)
	public bool IsEnabled {
		get {
			// Needs the gamePad preference. Beyond that, a named joystick must be connected,
			// unless the platform is tvOS or AndroidConsole, which count as enabled with zero
			// joysticks.
			return Singleton<BuildPreferences>.Instance.gamePad && 
				(Count > 0 || 
				Singleton<BuildPreferences>.Instance.platformSettingsType == BuildPreferences.PlatformSettingsType.tvOS ||
				Singleton<BuildPreferences>.Instance.platformSettingsType == BuildPreferences.PlatformSettingsType.AndroidConsole);
		}
	}

	// force the selection of an element depending on screen
	public void SelectFocusOnScreen() {
		// A visible popup takes priority over the current screen. Either way a reselect is
		// scheduled 0.5 s later so the chosen object gets a fresh select event.
		if (!Singleton<PopUpManager>.IsNull && Singleton<PopUpManager>.Instance.isAnyPopUpVisible) {
			Singleton<PopUpManager>.Instance.SelectFocusOnPopup();
			ReSelectGameObject(0.5f);
		} else if (!Singleton<UiManager>.IsNull && Singleton<UiManager>.Instance.currentUiScreen!=null) {
			Singleton<UiManager>.Instance.currentUiScreen.SelectFocusOnScreen();
			ReSelectGameObject(0.5f);
		}
	}

	// clear all selections (usefull when game disable controllers)
	public static void ClearFocus() {
		SelectedGameObject = null; 
	}

	public bool AllowInputs {
		set {
			// Write-only; false stops the EventSystem from sending move, submit and cancel events.
			EventSystem.current.sendNavigationEvents = value;
		}
	}

	// ----------------------- Controller Appearance -----------------------
	public void UpdateOutlines() {
		SetOutlineVisibilityAtAllScene(IsEnabledOutline);
	}

	// enable/disable trigger transition
	// use only false when game exiting controller mode
	public bool IsEnabledOutline {
		get {
			return mIsEnabledOutline;
		}
		set {
			// Re-applies the triggers to the whole scene on every set, even when the value is
			// unchanged.
			mIsEnabledOutline = value;
			SetOutlineVisibilityAtAllScene(value);
		}
	}

	private void SetOutlineVisibilityAtAllScene(bool enabled) {
		if (canvasRootObjects!=null) {
			for (int index = 0; index < canvasRootObjects.Count; index++) {
				// includeInactive is true, so hidden selectables are updated too and show the
				// right state once activated. Pointing the highlight trigger at "Normal" makes
				// highlighting play the normal animation, which hides the outline.
				Selectable[] childs = canvasRootObjects[index].GetComponentsInChildren<Selectable>(true);
				if (childs != null) {
					for (int indexChild = 0; indexChild < childs.Length; indexChild++) {
						if (enabled) {
							childs[indexChild].animationTriggers.highlightedTrigger = "Highlighted";
						} else {
							childs[indexChild].animationTriggers.highlightedTrigger = "Normal";
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies the current outline choice to a single button, for buttons that were not under the
	/// roots when the scene-wide pass ran.
	/// </summary>
	public void SetButtonTrigger(Button button) {
		if (button != null) {
			if (IsEnabledOutline) {
				button.animationTriggers.highlightedTrigger = "Highlighted";
			} else {
				button.animationTriggers.highlightedTrigger = "Normal";
			}
		}
	}

	public static bool IsSelectable(Selectable selectable) {
		// All four checks must hold; a disabled component or an inactive parent makes the object
		// unselectable.
		if (selectable != null && selectable.gameObject.activeInHierarchy && selectable.enabled && selectable.interactable) {
			return true;
		}
		return false;
	}

	public static void ChangeNavigationMode(Selectable selectable, Navigation.Mode mode) {
		// Navigation is a struct, so it must be copied, changed and assigned back; changing
		// selectable.navigation.mode directly would not compile.
		Navigation newNav = selectable.navigation;
		newNav.mode = mode;
		selectable.navigation = newNav;
	}

	// UPDATE Selection
	public static void UpdateSelectionState(Selectable selectable) {
		// Toggling twice leaves enabled unchanged, but it runs OnDisable and then OnEnable, which
		// makes the Selectable re-evaluate its visual selection state.
		selectable.enabled = !selectable.enabled;
		selectable.enabled = !selectable.enabled;
	}

	// ----------------------- Controller Utilities -----------------------
	// return the number of active gamepad
	public static int Count {
		get {
			// Null or empty names are skipped. Example: names {"Pad", ""} give a count of 1.
			return System.Array.FindAll(Input.GetJoystickNames(), name => !string.IsNullOrEmpty(name)).Length;
		}
	}
}
