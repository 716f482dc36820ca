/*
 * Shows one of three leaderboards (global, local, friends) as a scrolling list. Populate fills
 * three fixed podium lines for the first three records and creates a prefab line for each record
 * after them. It sets the picture, name, rank, score, character sprite and country flag on each
 * line. Toggles and arrow buttons switch between the lists. A Facebook login prompt appears only
 * on a near-empty friends list. After each fill, a coroutine scrolls the content until the
 * player's own row is above the viewport bottom. Update flags each line as visible or not by its
 * distance from the scroll view.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiScreenLeaderboards : UiScreen {
	public enum LeaderboardType { Global, Local, Friends }
	public Toggle toggleGlobal;
	public Toggle toggleLocal;
	public Toggle toggleFriends;
	public Transform scrollContent;
	public Transform scrollViewTransform;
	public Transform viewportBottom;
	public GameObject leaderboardLinePrefab;
	public UiLeaderboardLine uiLine1;
	public UiLeaderboardLine uiLine2;
	public UiLeaderboardLine uiLine3;
	public GameObject separator;
	public GameObject facebookTitle;
	public GameObject facebookButton;
	public Text titleCountry;
	public Sprite[] heads;
	public Sprite[] flags;
	/// <summary>
	/// Holds only the lines created from the prefab, which Clear destroys; the three podium lines
	/// are scene objects and are reused.
	/// </summary>
	private List<UiLeaderboardLine> uiLines;
	[HideInInspector]
	public LeaderboardType leaderboard; 
	/// <summary>
	/// The player's own line, only when that record is the fourth or later; it is the scroll target
	/// and is null otherwise.
	/// </summary>
	private Transform myLineTransform;
	private Transform viewport;
	
	protected override void ScreenActivation () {
		uiLines = new List<UiLeaderboardLine>();
		// The viewport is taken to be the direct parent of the scroll content; positions for
		// auto-scroll are measured in its space.
		viewport = scrollContent.parent;
		Populate(Singleton<LeaderboardData>.Instance.leaderboard);
		toggleGlobal.isOn = true;
		leaderboard = LeaderboardType.Global;
		titleCountry.text = ScriptLocalization.Get("COUNTRY");
		SetFacebookVisual (false);
	}
	
	protected override void ScreenDeactivation () {
		Clear();
	}
	
	/// <summary>
	/// A line counts as visible when it lies within 3 world units of the scroll view's position.
	/// </summary>
	private void Update() {
		for (int i = 0; i < uiLines.Count; i++) {
			if (Vector3.Distance(uiLines [i].currentTransform.position, scrollViewTransform.position) < 3) {
				uiLines [i].isVisible = true;
			} else {
				uiLines [i].isVisible = false;
			}
		}
	}
	
	private void ScrollToYourScore() {
		// Stopping by name works because the coroutine is always started by name. A running scroll
		// is cancelled before any new one starts.
		StopCoroutine("IE_ScrollToYourScore");
		if (myLineTransform != null) {
			StartCoroutine("IE_ScrollToYourScore");
		}
	}
	
	private IEnumerator IE_ScrollToYourScore() {
		scrollContent.localPosition = new Vector3(scrollContent.localPosition.x, 0, scrollContent.localPosition.z);
		yield return new WaitForSeconds(0.2f);
		if (viewport.InverseTransformPoint (myLineTransform.position).y < viewportBottom.localPosition.y) {
			WaitForEndOfFrame wait = new WaitForEndOfFrame();
			while(true) {
				if (viewport.InverseTransformPoint (myLineTransform.position).y - viewportBottom.localPosition.y > 11) {
					break;
				}
				scrollContent.localPosition = new Vector3(scrollContent.localPosition.x, scrollContent.localPosition.y + 10, scrollContent.localPosition.z);
				yield return wait;
			}
		}
	}
	
	protected override void InternetConnectionChanged() {
		Debug.Log("InternetConnectionChanged:" + isInternet);
	}
	
	public override void DebugOnInputKeySpace() {
		ExecuteButtonHome();
	}
	
	public void ExecuteButtonHome() {
		Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.MainMenu, 0.3f);
		Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click, 0f, 0f);
	}
	
	public override void GoBack() {
		ExecuteButtonHome();
	}
	
	private UiLeaderboardLine AddLeaderboardLine() {
		GameObject line = Instantiate<GameObject>(leaderboardLinePrefab, scrollContent);
		line.transform.localPosition = Vector3.zero;
		line.transform.localScale = Vector3.one;
		UiLeaderboardLine uiLine = line.GetComponent<UiLeaderboardLine>();
		uiLines.Add(uiLine);
		return uiLine;
	}
	
	public void Populate(List<LeaderboardData.LeaderboardRecord> records) {
		Clear();
		for (int i = 0; i < records.Count; i++) {
			UiLeaderboardLine uiLine = null;
			if (i == 0) {
				uiLine = uiLine1;
			} else if (i == 1) {
				uiLine = uiLine2;
			} else if (i == 2) {
				uiLine = uiLine3;
			} else {
				// Only created lines get the highlight background, so a player placed in the top
				// three is neither highlighted nor scrolled to.
				uiLine = AddLeaderboardLine();
				if (records[i].yourScore) {
					uiLine.background.SetActive(true);
					myLineTransform = uiLine.transform;
				} else {
					uiLine.background.SetActive(false);
				}
			}
			if (records [i].profilePicture == null) {
				uiLine.profilePicture.gameObject.SetActive(false);
			} else {
				uiLine.profilePicture.gameObject.SetActive(true);
				uiLine.profilePicture.sprite = records [i].profilePicture;
			}
			if (uiLine.name != null) {
				uiLine.name.text = records [i].name;
			}
			if (uiLine.rank != null) {
				uiLine.rank.text = Functions.GetNumberFormat(records [i].rank) + ".";
			}

			uiLine.highscore.text = Functions.GetNumberFormat(records[i].score);
			if (records [i].yourScore) {
				// A zero score on the player's own record is replaced by the locally saved
				// highscore.
				if (records [i].score == 0) {
					uiLine.highscore.text = Functions.GetNumberFormat((int)Singleton<GameSettings>.Instance.data.highscore);
				}
			}

			bool render = false;
			// IDs of 100 or more are looked up as skins. When no settings are found, or the ID is
			// below 100, the head sprite at that index is used, with heads[0] for IDs past the end
			// of the array.
			if (records[i].characterID >= 100) {
				SkinPreferences.Settings settings = Singleton<SkinPreferences>.Instance.GetSettings(records[i].characterID);
				if (settings != null) {
					uiLine.character.sprite = settings.leaderboardRender;
					render = true;
				} 
			}
			if (!render) {
				if (records[i].characterID < heads.Length) {
					uiLine.character.sprite = heads[records[i].characterID];
				} else {
					uiLine.character.sprite = heads[0];
				}
			}
			

			// Uses the first flag whose sprite name contains the lowercased country code. With no
			// match, the line's flag sprite is left unchanged.
			for (int j = 0; j < flags.Length; j++) {
                if (records[i].countryCode != null)
                {
                    if (flags[j].name.Contains(records[i].countryCode.ToLower()))
                    {
                        uiLine.flag.sprite = flags[j];
                        break;
                    }
                }
			}

		}
		// Hides the podium lines that have no record, e.g. with two records the third podium line
		// is turned off.
		for(int i = 0; i < 3; i++) {
			UiLeaderboardLine uiLine = null;
			if (i == 0) {
				uiLine = uiLine1;
			} else if (i == 1) {
				uiLine = uiLine2;
			} else if (i == 2) {
				uiLine = uiLine3;
			}
			uiLine.gameObject.SetActive(i < records.Count);
		}
		separator.SetActive(records.Count < 3);
		ScrollToYourScore();
	}
	
	/// <summary>
	/// Stops the scroll before destroying lines, so the coroutine never reads a destroyed
	/// transform.
	/// </summary>
	public void Clear() {
		StopCoroutine("IE_ScrollToYourScore");
		myLineTransform = null;
		if (uiLines != null) {
			for (int i = 0; i < uiLines.Count; i++) {
				Destroy(uiLines[i].gameObject);
			}
			uiLines.Clear();
		}
	}
	
	public void ExecuteToggleGlobal() {
		Populate(Singleton<LeaderboardData>.Instance.leaderboard);
		Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click, 0f, 0f);
		leaderboard = LeaderboardType.Global;
		SetFacebookVisual (false);
		titleCountry.text = ScriptLocalization.Get("COUNTRY");
	}
	
	public void ExecuteToggleLocal() {
		Populate(Singleton<LeaderboardData>.Instance.leaderboardLocal);
		Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click, 0f, 0f);
		leaderboard = LeaderboardType.Local;
		titleCountry.text = ScriptLocalization.Get("COUNTRY");
		SetFacebookVisual (false);
	}
	
	public void ExecuteToggleFriends() {
		Populate(Singleton<LeaderboardData>.Instance.leaderboardFriend);
		Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click, 0f, 0f);
		leaderboard = LeaderboardType.Friends;
		// The login prompt is considered only when the friends list has at most one record. It
		// then appears only if the player is not logged in and Facebook is enabled in the build
		// preferences.
		if (Singleton<LeaderboardData>.Instance.leaderboardFriend.Count > 1) {
			SetFacebookVisual (false);
		} else {
			SetFacebookVisual (!Facebook.Unity.FB.IsLoggedIn && Singleton<BuildPreferences>.Instance.facebook);
		}
		// When logged in, the column title changes from country to photo.
		if (Facebook.Unity.FB.IsLoggedIn) {
			titleCountry.text = ScriptLocalization.Get ("PHOTO");
		} else {
			titleCountry.text = ScriptLocalization.Get ("COUNTRY");
		}
	}

    /// <summary>
    /// Cycles Global → Local → Friends → Global; ExecuteLeftArrow runs the same cycle in reverse.
    /// </summary>
    public void ExecuteRightArrow()
    {
        switch(leaderboard)
        {
            case LeaderboardType.Global:
                ExecuteToggleLocal();
                toggleLocal.isOn = true;
                break;
            case LeaderboardType.Local:
                ExecuteToggleFriends();
                toggleFriends.isOn = true;
                break;
            case LeaderboardType.Friends:
                ExecuteToggleGlobal();
                toggleGlobal.isOn = true;
                break;
        }
    }

    public void ExecuteLeftArrow()
    {
        switch (leaderboard)
        {
            case LeaderboardType.Friends:
                ExecuteToggleLocal();
                toggleLocal.isOn = true;
                break;
            case LeaderboardType.Global:
                ExecuteToggleFriends();
                toggleFriends.isOn = true;
                break;
            case LeaderboardType.Local:
                ExecuteToggleGlobal();
                toggleGlobal.isOn = true;
                break;
        }
    }
	
	public void ExecuteFacebookLogin() {
		Singleton<FacebookController>.Instance.Login();
		Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click, 0f, 0f);
	}
	
	public void SetFacebookVisual(bool show) {
		facebookTitle.SetActive(show);
		facebookButton.SetActive(show);
		// Hiding the prompt moves focus again, since the login button may have held it.
		if (!show) {
			SelectFocusOnScreen();
		}
	}
	
	/// <summary>
	/// A press on the list cancels auto-scroll, so it does not fight the player's own scrolling.
	/// </summary>
	public void OnLeaderboardPress() {
		StopCoroutine("IE_ScrollToYourScore");
	}
}
