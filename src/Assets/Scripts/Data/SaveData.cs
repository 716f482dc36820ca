/*
 * Holds every persisted player value in one serializable record, which GameSettings serializes,
 * encrypts and stores as a single PlayerPrefs entry.
 */
using System.Collections.Generic;

[System.Serializable]
public class SaveData
{
    public SecuredInt coins;
    public SecuredInt money;
    public SecuredInt rank;
    public SecuredInt characterEquipped;
    public SecuredInt defusedBombs;
    public SecuredInt highscore;
	public SL_Characters[] characters;
    public SL_Options options;
    public SL_PowerUps[] powerups;
    public SL_Dialogs dialogs;
    public List<SL_VisitedFriend> visitedFriends;
    public List<SL_RankReward> rankRewards;
    public List<SL_RankReward> rankRewardsMixed;
    public int playerID;
    public string playerGCID = string.Empty;
    public string playerFBID = string.Empty;
    public string playerSecret = string.Empty;
    public string playerName = string.Empty;
    public PlayerNameType playerNameType;
    public string country = string.Empty;
    public SecuredInt usdSpent;
    public SecuredInt convertedMoney;
    public SL_MiniGames miniGames;
    public SL_Quest[] quests;
    public long lastQuestTime;

    public SL_MainStats stats;
    /// <summary>
    /// A new instance starts as true; LoadAll sets it to false when it creates a first save.
    /// </summary>
    public bool firstStart = true;

    public TutorialManager.State tutorialState;

    public SecuredInt empCount;
    public SecuredInt flashCount;
    public SecuredInt empSettingsIndex;
    public SecuredInt flashSettingsIndex;

    public SecuredInt empDeathsToReset;
    public SecuredInt flashDeathsToReset;

    public SL_ThemeLetters[] themeLetters;

    /// <summary>
    /// May be null in older saves; LoadAll replaces null with an empty list, as it does for
    /// rankRewardsMixed and gameNotifications.
    /// </summary>
    public List<string> usedRedeemCodes;

    public SL_AfterscreenStore afterscreenStore;

    public long nextFreeLootTime;

    public System.DateTime nextLootRewardMixTime;

    public string saveDate = string.Empty;

    public SecuredInt appVersion;

    /// <summary>
    /// Values set by field initializers stay as they are on a first start, because LoadAll does not
    /// assign them.
    /// </summary>
    public SecuredInt defusedBombsLuck = 0;
    public List<GameNotificationManager.Type> gameNotifications;

    public string selectedSkinIAP = string.Empty;
    public string selectedSkinFullIAP = string.Empty;

    /// <summary>
    /// LoadAll rebuilds this when it is null or empty, with one entry per skin type.
    /// </summary>
    public List<SL_Skins> skins;

    public long nextChooseSkin;
    public int actualSkinID;

    public int collectedFreeFlash;
    public int usedFlash;

    public float overscanPercentWidth = 1f;
    public float overscanPercentHeight = 1f;
    public bool overscanShowed;
}

/// <summary>
/// One saved skin. isBought and isEquipped hold 0 or 1, the two values that the nested constant
/// classes name.
/// </summary>
[System.Serializable]
public class SL_Skins
{
    public SkinPreferences.SkinType type;
    public SecuredInt isBought;
    public SecuredInt isEquipped;

    public static class Bought
    {
        public const int _0 = 0, _1 = 1;
    }

    public static class IsEquipped
    {
        public const int _0 = 0, _1 = 1;
    }
}
