/*
 * Keeps the player's progress in one SaveData object, which is serialized, encrypted and stored in
 * PlayerPrefs, and runs startup, saving and purchases around that object. Awake loads or creates
 * the data, and Start then picks the first scene from it. Pausing and quitting write it back
 * through SaveAll. The typed Get/Set helpers encrypt both the key and the value, so every stored
 * entry, including the single "savedata" record, can only be read back through them. BuyForPrice
 * spends the coins and money held in the same object.
 */
using SollaRex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class GameSettings : Singleton<GameSettings>
{
	/// <summary>
	/// LoadAll writes this into data.appVersion on every run, after it has logged the number that
	/// was stored before.
	/// </summary>
	public const int APP_VERSION = 3;

	/// <summary>
	/// Status flags stored as 0/1 integers; the bought state and the equipped state are both marked
	/// by 1.
	/// </summary>
	public static class SkinStatus
	{
		public const int Bought = 1, Equipped = 1;
	}

	public bool disableLocalization;
    
    /// <summary>
    /// Starting balances, copied into data.coins and data.money only when LoadAll builds a fresh
    /// save.
    /// </summary>
    public int firstStartCoins;
    public int firstStartDetonators;

    /// <summary>
    /// Applied to Unity's logger at the very start of Awake, before anything else logs.
    /// </summary>
    public bool debugLogs;
	public bool debug;
	public bool bombNotExploding;
    /// <summary>
    /// Read only on a first start: true marks the tutorial Done, and false starts it from its Start
    /// state.
    /// </summary>
    public bool skipTutorial;
    public bool unlockedAllTheme;

    /// <summary>
    /// ResetData sets this after PlayerPrefs has been wiped and Awake has run again.
    /// </summary>
    [HideInInspector]
    public bool shouldResetData;

    /// <summary>
    /// Set only by LoadAll, when no saved record exists.
    /// </summary>
    [HideInInspector]
    public bool firstGameStart;

	/// <summary>
	/// The single persisted record. LoadAll and LoadAllWithData replace it as a whole, and SaveAll
	/// serializes it as a whole.
	/// </summary>
	public SaveData data;

    public int firstLevelDifficulty;

	public Material shadows;

	/// <summary>
	/// The order matters: logging is configured first, notifications are cleared before LoadAll,
	/// and the starting-data request only begins once data exists. ResetData calls this again to
	/// rebuild the defaults.
	/// </summary>
	void Awake ()
	{
        Debug.logger.logEnabled = debugLogs;
        // Keeps the screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep; 
        ApplicationStarted();
		Notifications.ClearLocalNotifications ();
        LoadAll();
        StartCoroutine( Singleton<DatabaseHandler>.Instance.IE_RequestStartingData() );
    }

    void Start()
    {       
        // Start runs after Awake, so data is already loaded when LoadNextScene reads
        // overscanShowed.
        LoadNextScene();
    }

    public void LoadNextScene()
    {
        // The Overscan scene loads only while the overscan manager is enabled and the player has
        // not seen it yet; otherwise the Menu scene loads.
        if(Singleton<OverscanManager>.Instance.isEnabled && !Singleton<GameSettings>.Instance.data.overscanShowed)
        {
            SceneManager.LoadScene("Overscan");
        }
        else
        {
            SceneManager.LoadScene("Menu");
        }
    }

    void OnApplicationPause (bool pauseStatus)
	{
        // Only going to the background does work here; a resume (false) does nothing.
        if (pauseStatus) {
            // Console Android and tvOS builds skip notification scheduling, but every platform
            // still saves and logs the close event.
            if (Singleton<BuildPreferences>.Instance.platformSettingsType != BuildPreferences.PlatformSettingsType.AndroidConsole
                && Singleton<BuildPreferences>.Instance.platformSettingsType != BuildPreferences.PlatformSettingsType.tvOS)
            {
                // Existing local notifications are cleared before quests and loot schedule their
                // own.
                Notifications.ClearLocalNotifications();
                Singleton<QuestManager>.Instance.SetNotifications();

                Singleton<LootManager>.Instance.SetNotifications();
            }
            SaveAll();

            Analytics.Instance.logCloseEvent();
        }
        else
        {

		}
	}





	void OnApplicationQuit ()
	{
        // Reuses the pause path, so quitting saves and schedules notifications the same way as
        // pausing.
        OnApplicationPause(true);
        Debug.Log("QUIT");
        // When the player quits on the promotion screen, its power-ups are stored and the data is
        // saved a second time so they are kept.
        if (Singleton<UiManager>.Instance.currentScreen == UiManager.Screens.Promotion)
        {
            Singleton<UiManager>.Instance.screenPromotion.StorePowerUps();
            SaveAll();
        }
        // In the editor the data is saved once more at quit.
        if (Application.isEditor) {
			SaveAll ();
		}
	}

	void ApplicationStarted ()
	{
        Analytics.Instance.logStartEvent();
    }

	/// <summary>
	/// Looks up the entry under the encrypted key, then decrypts and parses its value; any parse
	/// failure gives 0. With hasDefaultValue, a missing entry comes back as defaultValue itself and
	/// is parsed directly without decryption; the same happens to a stored string that equals
	/// defaultValue. Example: with no entry and defaultValue "5", the result is 5.
	/// </summary>
	public int GetIntValue (string stringKey, bool hasDefaultValue = false, string defaultValue = "0")
	{
        int savedValue = 0;
        if (hasDefaultValue)
        {
            string s = PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey), defaultValue);
            if (s.Equals(defaultValue))
            {
                int.TryParse(defaultValue, out savedValue);
            }
            else
            {
                int.TryParse(new AESKrypto().Decrypt(s), out savedValue);
            }
        }
        else
        {
            int.TryParse( new AESKrypto().Decrypt(PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey))), out savedValue);
        }
        return savedValue;
	}

	/// <summary>
	/// Same lookup as GetIntValue, parsing the "True"/"False" text that SetBoolValue writes. With
	/// the default "0", bool.TryParse fails, so a missing entry reads as false.
	/// </summary>
	public bool GetBoolValue (string stringKey, bool hasDefaultValue = false, string defaultValue = "0")
	{
        bool savedValue = false;
        if (hasDefaultValue)
        {
            string s = PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey), defaultValue);
            if (s.Equals(defaultValue))
            {
                bool.TryParse(defaultValue, out savedValue);
            }
            else
            {
                bool.TryParse(new AESKrypto().Decrypt(s), out savedValue);
            }
        }
        else
        {
            bool.TryParse(new AESKrypto().Decrypt(PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey))), out savedValue);
        }
        return savedValue;
	}

	/// <summary>
	/// Same lookup for floats; a missing or unparsable entry gives 0.
	/// </summary>
	public float GetFloatValue (string stringKey, bool hasDefaultValue = false, string defaultValue = "0")
	{
        float savedValue = 0;
        if (hasDefaultValue)
        {
            string s = PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey), defaultValue);
            if (s.Equals(defaultValue))
            {
                float.TryParse(defaultValue, out savedValue);
            }
            else
            {
                float.TryParse(new AESKrypto().Decrypt(s), out savedValue);
            }
        }
        else
        {
            float.TryParse(new AESKrypto().Decrypt(PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey))), out savedValue);
        }
      return savedValue;
	}
    
    /// <summary>
    /// Returns defaultValue unchanged when the entry is missing; LoadAll relies on the "-1" default
    /// to detect that no save exists yet.
    /// </summary>
    public string GetStringValue(string stringKey, bool hasDefaultValue = false, string defaultValue = "-1")
    {
        if (hasDefaultValue)
        {
            string savedValue = PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey), defaultValue);
            if (savedValue.Equals(defaultValue))
            {
                return defaultValue;
            }
            else
            {
                return new AESKrypto().Decrypt(savedValue);
            }
        }
        else
        {
            return new AESKrypto().Decrypt(PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey)));
        }
    }

    /// <summary>
    /// Every setter encrypts both the key and the value's text and stores them as a PlayerPrefs
    /// string, and the getters reverse this. SaveAll flushes the values to disk with
    /// PlayerPrefs.Save.
    /// </summary>
    public void SetIntValue (string stringKey, int value)
	{
		PlayerPrefs.SetString(new AESKrypto().Encrypt(stringKey), new AESKrypto().Encrypt(value.ToString()));
	}

	public void SetBoolValue (string stringKey, bool value)
	{
		PlayerPrefs.SetString(new AESKrypto().Encrypt(stringKey), new AESKrypto().Encrypt(value.ToString()));
	}

	public void SetFloatValue (string stringKey, float value)
	{
		PlayerPrefs.SetString(new AESKrypto().Encrypt(stringKey), new AESKrypto().Encrypt(value.ToString()));
	}

    public void SetStringValue(string stringKey, string value)
    {
        PlayerPrefs.SetString(new AESKrypto().Encrypt(stringKey), new AESKrypto().Encrypt(value));
    }

	/// <summary>
	/// The quest manager saves first. Then the whole SaveData is stored as one encrypted string
	/// under "savedata", and PlayerPrefs is flushed.
	/// </summary>
	public void SaveAll ()
	{
        Debug.Log("Save All");
        Singleton<QuestManager>.Instance.SaveData();

        SetStringValue("savedata", Serializer.SerializeObject(data));

		PlayerPrefs.Save ();
    }

	/// <summary>
	/// Has two branches. With no "savedata" entry, it builds a full default save, starts or skips
	/// the tutorial, and saves at once. Otherwise it deserializes the stored record and patches
	/// fields that older saves may lack. Both branches then stamp the app version, fill missing
	/// lists and skins, load theme letters and apply quality settings.
	/// </summary>
	public void LoadAll ()
	{
        string saveData = GetStringValue("savedata", true);
        // "-1" is GetStringValue's default, which comes back here only when no save exists.
        if (saveData.Equals("-1"))
        {
            data = new SaveData();

            Debug.Log("Load All First start");
               
            // Takes the frame-rate option from the build preferences; SetQualitySettings applies
            // it at the end of LoadAll.
            Singleton<GameSettings>.Instance.data.options.fps60 = Singleton<BuildPreferences>.Instance.fps60;

            firstGameStart = true;

            data.coins = firstStartCoins;
            data.money = firstStartDetonators;
            data.rank = 0;
            data.highscore = 0;

            data.usdSpent = 0;
            data.convertedMoney = 0;

            data.firstStart = false;

            data.flashCount = 0;
            data.empCount = 0;

            // Random.Range with int arguments excludes the upper bound, so each count is 3 to 7.
            data.flashDeathsToReset = UnityEngine.Random.Range(3, 8);
            data.empDeathsToReset = UnityEngine.Random.Range(3, 8);

            // The first 11 PowerUp values, in declaration order, fill the slots, so the enum must
            // have at least 11 members.
            System.Array ar = System.Enum.GetValues(typeof(PowerUp));
            data.powerups = new SL_PowerUps[11];
            for (int i = 0; i < data.powerups.Length; i++)
            {
                data.powerups[i].powerup = (PowerUp)ar.GetValue(i);
                data.powerups[i].index = 0;
            }

            // Ten character slots, of which only slot 0 is owned, and it is also the equipped one.
            data.characters = new SL_Characters[10];
            for (int i = 0; i < data.characters.Length; i++)
            {
                data.characters[i].bought = 0;
                data.characters[i].checkpointCounter = 0;
                data.characters[i].bigSaleShowed = false;
            }
            data.characters[0].bought = 1;

            data.characterEquipped = 0;

            data.quests = new SL_Quest[0];
           
            data.stats = new SL_MainStats();
            data.stats.moves = 0;
            data.stats.movesGame = 0;
            data.stats.defusGame = 0;
            data.stats.metSnipers = 0;
            data.stats.metGrenadiers = 0;
            data.stats.highscore = 0;
            data.stats.carHit = 0;
            data.stats.waterHit = 0;
            data.stats.sniperHit = 0;
            data.stats.explosionHit = 0;

            data.stats.minigameSuccess = 0;

            data.stats.buyEMP = 0;
            data.stats.useFlash = 0;
            data.stats.saveOrBuyMoney = 0;

            data.lastQuestTime = 0;

            data.rankRewards = new List<SL_RankReward>();

            data.visitedFriends = new List<SL_VisitedFriend>();

            data.usedRedeemCodes = new List<string>();

            data.nextFreeLootTime = 0;

            data.options.music = true;
            data.options.sound = true;
            data.options.dpad = false;
            data.options.dpadImplicit = false;
            data.options.controls = Controls.swipe;

            // New saves end with d-pad controls on the right, replacing the swipe defaults set
            // just above.
            var tempInt = 1;
            if (tempInt == 1)
            {
                data.options.dpad = true;
                data.options.dpadImplicit = true;
                data.options.controls = Controls.dpad_right;
            }    
                
            data.dialogs.showed_notification = -1;
            data.dialogs.showed_rate = -1;

            data.miniGames.tutorialPlayedFuses = 0;
            data.miniGames.tutorialPlayedCodeLock = 0;
            data.miniGames.tutorialPlayedDestroyChip = 0;
            data.miniGames.tutorialPlayedVoltageStabilization = 0;

            data.afterscreenStore.type = CompleteProject.Purchaser.Type.Coins;
            data.afterscreenStore.showCountCoins = 0;
            data.afterscreenStore.showCountMoney = 0;
            data.afterscreenStore.showCountConvertGear = 0;
            data.afterscreenStore.showCountInAppGear = 0;


            if (skipTutorial)
            {
                Singleton<TutorialManager>.Instance.state = TutorialManager.State.Done;
            }
            else
            {
                Singleton<TutorialManager>.Instance.Activate(TutorialManager.State.Start);
            }

            // QuestManager.Init gets true on this fresh-save branch and false on the loading
            // branch.
            Singleton<QuestManager>.Instance.Init(true);

            // Saved at once, so the next launch takes the loading branch.
            SaveAll();
        }
        else
        {
            Debug.Log("Load All");
            data = Serializer.DeserializeObject<SaveData>(saveData);

            // Saves with no controls value are mapped from the older dpad flag.
            if(data.options.controls == Controls.NONE)
            {
                if (data.options.dpad)
                {
                    data.options.controls = Controls.dpad_right;
                }
                else
                {
                    data.options.controls = Controls.swipe;
                }
            }

            if (data.usedRedeemCodes == null)
            {
                data.usedRedeemCodes = new List<string>();
            }

            // A player who left during any of these tutorial states restarts the tutorial from
            // Start.
            switch (Singleton<TutorialManager>.Instance.state)
            {
                case TutorialManager.State.SlideHorizontal:
                case TutorialManager.State.SlideVertical:
                case TutorialManager.State.DefuseBomb:
                case TutorialManager.State.BombExploded:

                    Singleton<TutorialManager>.Instance.Activate(TutorialManager.State.Start);
                    break;
            }

            Singleton<QuestManager>.Instance.Init(false);

            // clean visitedFriends array
            for (int i = 0; i < data.visitedFriends.Count; ++i)
            {
                // Drops visits older than 24 hours. lastVisited minus now is negative for past
                // visits, so a visit 25 hours ago gives -1500 minutes, which is below -1440.
                // RemoveAt(i--) keeps the loop on the element that shifts into slot i.
                System.TimeSpan ts = SollaRex.Functions.FromUnixTime(data.visitedFriends[i].lastVisited) - System.DateTime.UtcNow;

                if (ts.TotalMinutes < -1.0 * 24.0 * 60.0)
                    data.visitedFriends.RemoveAt(i--);
            }
        }

        // currentAppVersion still holds the stored number here; the next line overwrites it with
        // APP_VERSION.
        MonoBehaviour.print("APP previous version:" + currentAppVersion + " Current version:" + APP_VERSION);
        currentAppVersion = APP_VERSION;



        if (data.rankRewardsMixed == null)
            data.rankRewardsMixed = new List<SL_RankReward>();


        // A null or empty skin list is rebuilt with one unowned, unequipped entry per
        // SkinPreferences setting, typed by its index.
        if (data.skins == null || (data.skins != null && data.skins.Count == 0))
        {
            data.skins = new List<SL_Skins>();

            for (int i = 0; i < SkinPreferences.Instance.settings.Count; i++)
            {
                SL_Skins s = new SL_Skins();
                s.isBought = 0;
                s.isEquipped = 0;
                s.type = (SkinPreferences.SkinType)i;
                data.skins.Add(s);
            }
        }

        Singleton<ThemeLetters>.Instance.LoadAll();

        // Console Android builds are put back on swipe controls on every load, whatever was saved.
        if(Singleton<BuildPreferences>.Instance.platformSettingsType == BuildPreferences.PlatformSettingsType.AndroidConsole)
        {
            data.options.controls = Controls.swipe;
        }

        if (data.gameNotifications == null)
        {
            data.gameNotifications = new List<GameNotificationManager.Type>();
        }

        GameSettings.Instance.SetQualitySettings(GameSettings.Instance.data.options.fps60);
    }

    /// <summary>
    /// Replaces data only; none of LoadAll's defaults, migrations or quality settings run.
    /// </summary>
    public void LoadAllWithData(string dataString)
    {
        data = Serializer.DeserializeObject<SaveData>(dataString);
    }

    /// <summary>
    /// Whole seconds since the Unix epoch in UTC, cut down to an int.
    /// </summary>
    public int GetActualTimeInSeconds ()
    {
        return (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
    }
    
    /// <summary>
    /// Spends only when the balance covers the price. With 50 coins, a price of 50 leaves 0 and
    /// returns true, while 51 leaves the balance alone and returns false. Free and video return
    /// true without charging, and any other currency returns false.
    /// </summary>
    public bool BuyForPrice(Currency currency, int price)
    {
        switch (currency)
        {
            case Currency.coins:
                if (price <= data.coins)
                {
                    data.coins -= price;
                    return true;
                }
                else
                {
                    return false;
                }

            case Currency.money:
                if (price <= data.money)
                {
                    data.money -= price;
                    return true;
                }
                else
                {
                    return false;
                }

            case Currency.free:
                return true;

            case Currency.video:
                return true;
        }

        return false;

    }

    /// <summary>
    /// Callback version: coins, money and free report through uiSub.OnBuyFinished at once. Video
    /// instead hands uiSub to AdsController.ShowVideo, and this method reports nothing itself.
    /// </summary>
    public void BuyForPrice(Currency currency, int price, UiSub uiSub)
    {
        switch (currency)
        {
            case Currency.coins:
                if (price <= data.coins)
                {
                    data.coins -= price;
                    uiSub.OnBuyFinished(true);

                }
                else
                {
                    uiSub.OnBuyFinished(false);
                }
                break;

            case Currency.money:
                if (price <= data.money)
                {
                    data.money -= price;
                    uiSub.OnBuyFinished(true);

                }
                else
                {
                    uiSub.OnBuyFinished(false);
                }
                break;
            case Currency.free:
                uiSub.OnBuyFinished(true);
                break;
            case Currency.video:
                Singleton<AdsController>.Instance.ShowVideo(uiSub);
                break;
        }
    }

	/// <summary>
	/// PlayerPrefs is wiped before Awake runs again, so LoadAll takes the first-start branch and
	/// writes fresh defaults. Every DontDestroyOnLoad object is then destroyed, and the Loader
	/// scene starts the game over.
	/// </summary>
	public void ResetData ()
	{
        PlayerPrefs.DeleteAll();
        Awake();
        shouldResetData = true;

        DontDestroyOnLoad[] dontDestroyObjects = FindObjectsOfType<DontDestroyOnLoad>();
        for (int i = 0; i < dontDestroyObjects.Length; i++)
        {
            Destroy(dontDestroyObjects[i].gameObject);
        }

        SceneManager.LoadScene("Loader");

    }

    /// <summary>
    /// Reads and writes the value stored inside data, so it can only be used after data has been
    /// assigned.
    /// </summary>
    public int currentAppVersion
    {
        get
        {
            return data.appVersion;
        }
        set
        {
            data.appVersion = value;
        }
    }

    /// <summary>
    /// true gives a shader LOD cap of 1000, quality level 1 and a 60 fps target; false gives 900,
    /// level 0 and 30 fps. Expensive changes are applied at once.
    /// </summary>
    public void SetQualitySettings(bool fantastic)
    {
        if (fantastic)
        {
            Shader.globalMaximumLOD = 1000;
            QualitySettings.SetQualityLevel(1, true);
            Application.targetFrameRate = 60;
            
        }
        else
        {
            Shader.globalMaximumLOD = 900;
            QualitySettings.SetQualityLevel(0, true);
            Application.targetFrameRate = 30;
        }
    }


    /// <summary>
    /// Works only in 60 fps mode, where it switches between quality levels 1 and 2 without applying
    /// expensive changes; in 30 fps mode it does nothing.
    /// </summary>
    public void SetAntialiasing(bool high)
    {
        if (Singleton<GameSettings>.Instance.data.options.fps60)
        {
            if (high)
            {
                QualitySettings.SetQualityLevel(1, false);
         
            }
            else
            {
                QualitySettings.SetQualityLevel(2, false);
          
            }
        }
    }
}
