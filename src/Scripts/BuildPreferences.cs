/*
 * Holds per-platform feature flags that other code reads. When the type is Autodetect, Awake fills
 * them in for the platform the game runs on. SetPlatformSettings applies one of four fixed
 * profiles, records the chosen type and logs the result.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BuildPreferences : Singleton<BuildPreferences> {

	public enum PlatformSettingsType
	{
		Autodetect,
		Custom,
		IOS,
		tvOS,
		AndroidMobile,
		AndroidConsole
	}

	/// <summary>
	/// With Autodetect, Awake picks a profile; with any other value Awake does nothing and the
	/// inspector values stay.
	/// </summary>
	public PlatformSettingsType platformSettingsType = PlatformSettingsType.Autodetect;
	
	// PLATFORM DEPENDANT SETTINGS
	[Space]
	public bool gamePad;
	[Tooltip("Autoswitch between gamepad and touch/mouse")]
	public bool graphicRaycaster = true;
	public bool overScan;
	public bool showInterstitial = true;
	public bool fps60;
	public bool facebook = true;

	void Awake()
	{
		BuildPreferences.print("BUILD PREFERENCES AWAKE");
		// In the editor, or on a platform not listed, no branch matches and the inspector values
		// stay.
		if (platformSettingsType == PlatformSettingsType.Autodetect)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				SetPlatformSettings(PlatformSettingsType.IOS);
			}
			else if (Application.platform == RuntimePlatform.tvOS)
			{
				SetPlatformSettings(PlatformSettingsType.tvOS);
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				// Android first gets the mobile profile. The query below then gets the current
				// mode type from the activity's UiModeManager and switches to the console profile
				// when it equals Configuration.UI_MODE_TYPE_TELEVISION.
				SetPlatformSettings(PlatformSettingsType.AndroidMobile);

				// THIS IS EXTRA FEATURE TO TEST FOR TV
				AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaClass context = new AndroidJavaClass("android.content.Context");
				AndroidJavaObject uiModeServiceObj = context.GetStatic<AndroidJavaObject>("UI_MODE_SERVICE");
				AndroidJavaObject uiModeManager = currentActivity.Call<AndroidJavaObject>("getSystemService", uiModeServiceObj);
				int uiMode = uiModeManager.Call<int>("getCurrentModeType");
				AndroidJavaClass configuration = new AndroidJavaClass("android.content.res.Configuration");
				int tvType = configuration.GetStatic<int>("UI_MODE_TYPE_TELEVISION");
				if (tvType == uiMode)
				{
					Debug.Log("BuildPreferences Detection - This is an AndroidTV device");
					SetPlatformSettings(PlatformSettingsType.AndroidConsole);
				}
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
        
	}

    void UpdateInputs()
    {
    }

    /// <summary>
    /// Autodetect and Custom match no case, so the flags stay unchanged while platformSettingsType
    /// is still set to the value passed in. The console profile is the only one with overscan on
    /// and interstitials off.
    /// </summary>
    public void SetPlatformSettings(PlatformSettingsType settings)
	{
		switch (settings)
		{
			case PlatformSettingsType.IOS:
				gamePad = true;
				graphicRaycaster = true;
				overScan = false;
				showInterstitial = true;
				fps60 = true;
				facebook = true;
				break;
			case PlatformSettingsType.tvOS:
				gamePad = true;
				graphicRaycaster = true;
				overScan = false;
				showInterstitial = true;
				fps60 = true;
				facebook = false;
				break;
			case PlatformSettingsType.AndroidConsole:
				gamePad = true;
				graphicRaycaster = true;
				overScan = true;
				showInterstitial = false;
				fps60 = true;
				facebook = false;
				break;
			case PlatformSettingsType.AndroidMobile:
				gamePad = true;
				graphicRaycaster = true;
				overScan = false;
				showInterstitial = true;
				fps60 = true;
				facebook = true;
				break;
		}
		platformSettingsType = settings;
        Debug.Log("Platform settings is set to " + settings);
	    PrintSettings();
	}

	[ContextMenu("Print")]
	public void PrintSettings()
	{
		BuildPreferences.print("Platform settings gamepad:" + gamePad + " grRaycaster:" + graphicRaycaster + " overscan:" + overScan + " interstitial:" + showInterstitial + " fps60:" + fps60);
	}
}
