/*
 * Fills the post-match screen with the match totals, plays a highscore tween when the defused-bomb
 * count equals the saved highscore, and lays out a grid of cards shown with staggered animation.
 * Besides the fixed cards, one store offer is picked from a rotation kept in save data (a type
 * plus a per-type card number) and placed before the leaderboard card. The offer is kept in inApp
 * across activations and rebuilt only once inApp is null, which happens when Continue or
 * Leaderboard call ClearInApp and then PrepareNextInApp.
 */
using System.Collections.Generic;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UiScreenAftermatch : UiScreen
{
    public GameObject replayKitGO;

    public Text coinsText;
    public Text moneyText;
    public Text defusedBombsText;
    public TweenScale highscoreTween;

    public UiPlaceholderGrid grid;
    /// <summary>
    /// Persistent card list; the offer and leaderboard cards are appended during activation and
    /// stay in it until ClearInApp removes them.
    /// </summary>
    public List<RectTransform> cards;

    public GameObject leaderboard;
    /// <summary>
    /// Index 3 doubles as the player's slot when the player ranks past the first four rows.
    /// </summary>
    public UiLeaderboardLine[] leaderboardLines;

    /// <summary>
    /// Instance of the selected offer card; null makes the next ScreenActivation choose and build a
    /// new one.
    /// </summary>
    GameObject inApp;
    /// <summary>
    /// Type of the offer actually shown, which differs from the saved type after the
    /// uninitialized-store fallback; PrepareNextInApp advances the counter for this type.
    /// </summary>
    Purchaser.Type inAppType;
    /// <summary>
    /// Card number the offer entries are matched against.
    /// </summary>
    int inAppIndex;

    protected override void ScreenActivation()
    {
        // show aftermatch
        replayKitGO.SetActive( false );
        coinsText.text = Singleton<GameMaster>.Instance.totalCoins.ToString();
        defusedBombsText.text = Singleton<GameMaster>.Instance.totalDefusedBombs.ToString();
        moneyText.text = Singleton<GameMaster>.Instance.totalMoney.ToString();

        // if this is the highscore, play the swirl animation
        if( Singleton<GameMaster>.Instance.totalDefusedBombs == Singleton<GameSettings>.Instance.data.highscore  )
            highscoreTween.PlayForward();
        else highscoreTween.ResetToStart();
        
        // clear the grid and add all cards again
        grid.Clear( true );

        // Re-adds every card in the list; while an offer is still held, the list already contains
        // it and the leaderboard, so both come back without being rebuilt.
        for( int i=0 ; i<cards.Count ; i++ )
            grid.Add( cards[i] );

        // selecting new inapp
        Purchaser purchaser = Singleton<Purchaser>.Instance;
        // A new offer is chosen only when none is held; otherwise the same card and type are kept.
        if( inApp == null )
        {
            SaveData data = Singleton<GameSettings>.Instance.data;
            inAppType = data.afterscreenStore.type;
            inAppIndex = 0;

            switch( inAppType )
            {
                // The saved counter for the saved type is the card number to show, e.g. type Money
                // with showCountMoney 2 selects the Money entry whose cardNumber is 2.
                case Purchaser.Type.Coins: inAppIndex = data.afterscreenStore.showCountCoins; break;
                case Purchaser.Type.Money: inAppIndex = data.afterscreenStore.showCountMoney; break;
                case Purchaser.Type.ConvertGear: inAppIndex = data.afterscreenStore.showCountConvertGear; break;
                case Purchaser.Type.InAppGear: inAppIndex = data.afterscreenStore.showCountInAppGear; break;
            }

            // if the store wasn't initialized, show the convert gear with a random number
            if( !purchaser.IsInitialized() )
            {
                // Integer Random.Range excludes its maximum, so this yields 0 or 1, the same range
                // PrepareNextInApp keeps for the ConvertGear counter.
                inAppType = Purchaser.Type.ConvertGear;
                inAppIndex = Random.Range(0,2);
            }

            switch( inAppType )
            {
                case Purchaser.Type.Coins:

                    // An entry is built only when both its type and its cardNumber match; with no
                    // match no offer card is created and inApp stays null, while the leaderboard
                    // is still added below.
                    for( int i = 0; i < purchaser.iapList.Count; i++ )
                    {
                        if( purchaser.iapList[i].visualSettings.type == Purchaser.Type.Coins )
                        {
                            if( purchaser.iapList[i].visualSettings.cardNumber == inAppIndex )
                            {
                                // Created as a child of this screen with scale and position reset
                                // so the grid starts from a known transform; Init runs before the
                                // type-specific setup and SetPrice.
                                inApp = Instantiate( purchaser.iapList[i].visualSettings.uiPrefab, transform );
                                inApp.transform.localScale = Vector3.one;
                                inApp.transform.localPosition = Vector3.zero;
                                inApp.GetComponent<UiStoreCard>().Init();
                                inApp.GetComponent<UiStoreCard>().InitCoins( purchaser.iapList[i].key, purchaser.iapList[i].visualSettings, purchaser.iapList[i].rewardCoins );
                                inApp.GetComponent<UiStoreCard>().SetPrice( purchaser.iapList[i].price );

                                grid.Add( inApp.GetComponent<RectTransform>() );
                                cards.Add( inApp.GetComponent<RectTransform>() );
                            }
                        }
                    }
                    break;

                case Purchaser.Type.Money:

                    for( int i = 0; i < purchaser.iapList.Count; i++ )
                    {
                        if( purchaser.iapList[i].visualSettings.type == Purchaser.Type.Money )
                        {
                            if( purchaser.iapList[i].visualSettings.cardNumber == inAppIndex )
                            {
                                inApp = Instantiate( purchaser.iapList[i].visualSettings.uiPrefab, transform );
                                inApp.transform.localScale = Vector3.one;
                                inApp.transform.localPosition = Vector3.zero;
                                inApp.GetComponent<UiStoreCard>().Init();
                                inApp.GetComponent<UiStoreCard>().InitMoney( purchaser.iapList[i].key, purchaser.iapList[i].visualSettings, purchaser.iapList[i].rewardMoney );
                                inApp.GetComponent<UiStoreCard>().SetPrice( purchaser.iapList[i].price );

                                grid.Add( inApp.GetComponent<RectTransform>() );
                                cards.Add( inApp.GetComponent<RectTransform>() );
                            }
                        }
                    }
                    break;

                case Purchaser.Type.ConvertGear:

                    // Convert-gear offers come from consumablesList instead of iapList and pass
                    // priceMoney into InitConvertGear, with no separate SetPrice call.
                    for( int i = 0; i < purchaser.consumablesList.Count; i++ )
                    {
                        if( purchaser.consumablesList[i].visualSettings.type == Purchaser.Type.ConvertGear )
                        {
                            if( purchaser.consumablesList[i].visualSettings.cardNumber == inAppIndex )
                            {
                                inApp = Instantiate( purchaser.consumablesList[i].visualSettings.uiPrefab, transform );
                                inApp.transform.localScale = Vector3.one;
                                inApp.transform.localPosition = Vector3.zero;
                                inApp.GetComponent<UiStoreCard>().Init();
                                inApp.GetComponent<UiStoreCard>().InitConvertGear( purchaser.consumablesList[i].key, purchaser.consumablesList[i].visualSettings, purchaser.consumablesList[i].priceMoney, purchaser.consumablesList[i].flash, purchaser.consumablesList[i].emp );

                                grid.Add( inApp.GetComponent<RectTransform>() );
                                cards.Add( inApp.GetComponent<RectTransform>() );
                            }
                        }
                    }
                    break;

                case Purchaser.Type.InAppGear:

                    for( int i = 0; i < purchaser.iapList.Count; i++ )
                    {
                        if( purchaser.iapList[i].visualSettings.type == Purchaser.Type.InAppGear )
                        {
                            if( purchaser.iapList[i].visualSettings.cardNumber == inAppIndex )
                            {
                                inApp = Instantiate( purchaser.iapList[i].visualSettings.uiPrefab, transform );
                                inApp.transform.localScale = Vector3.one;
                                inApp.transform.localPosition = Vector3.zero;
                                inApp.GetComponent<UiStoreCard>().Init();
                                inApp.GetComponent<UiStoreCard>().InitInAppGear( purchaser.iapList[i].key, purchaser.iapList[i].visualSettings, purchaser.iapList[i].rewardFlash, purchaser.iapList[i].rewardEMP );
                                inApp.GetComponent<UiStoreCard>().SetPrice( purchaser.iapList[i].price );

                                grid.Add( inApp.GetComponent<RectTransform>() );
                                cards.Add( inApp.GetComponent<RectTransform>() );
                            }
                        }
                    }
                    break;
            }
            
            // Added after the offer, so the leaderboard is the last card in both the grid and the
            // list.
            grid.Add( leaderboard.GetComponent<RectTransform>() );
            cards.Add( leaderboard.GetComponent<RectTransform>() );
        }
        
        // Positions are computed only once every card, including the offer and leaderboard, has
        // been added.
        grid.RepositionAll();

        // Each card is activated, reset with BaseInit and shown with a delay of i*0.1, so the
        // fifth card (i = 4) gets 0.4.
        for( int i=0 ; i<cards.Count ; i++ )
        {
            cards[i].gameObject.SetActive( true );
            cards[i].GetComponent<UiCard>().BaseInit();
            cards[i].GetComponent<UiCard>().Show( i*0.1f, true );
        }
        
        PopulateLeaderboard();
    }

    protected override void ScreenDeactivation()
    {
        
    }

    protected override void InternetConnectionChanged()
    {
        // Only logs the new state; the screen does not otherwise react to connectivity.
        Debug.Log( "InternetConnectionChanged:" + isInternet);
    }

    /// <summary>
    /// Undoes the runtime additions: the leaderboard is always taken out of the grid and list, and
    /// a held offer is removed, destroyed and set to null so the next activation builds a fresh
    /// one.
    /// </summary>
    void ClearInApp()
    {
        grid.Remove(leaderboard.GetComponent<RectTransform>());
        cards.Remove(leaderboard.GetComponent<RectTransform>());
        
        if ( inApp != null )
        {
            cards.Remove(inApp.GetComponent<RectTransform>());
            grid.Remove(inApp.GetComponent<RectTransform>());
            Destroy( inApp );
            inApp = null;
        }
    }

    /// <summary>
    /// Advances the offer rotation stored in save data. The counter for the type just shown wraps
    /// after its last card number: Coins and Money cycle 0 to 3 (3 becomes 4, which is over 3, so
    /// it resets to 0), ConvertGear and InAppGear cycle 0 to 1. The type then steps from the saved
    /// type, not inAppType, to the next enum value and wraps to Coins after InAppGear, so after the
    /// store fallback the ConvertGear counter moves while the saved type still advances.
    /// </summary>
    void PrepareNextInApp()
    {
        Purchaser purchaser = Singleton<Purchaser>.Instance;
        SaveData data = Singleton<GameSettings>.Instance.data;

        switch( inAppType )
        {
            case Purchaser.Type.Coins:

                if( ++data.afterscreenStore.showCountCoins > 3 ) data.afterscreenStore.showCountCoins = 0;
                break;

            case Purchaser.Type.Money:

                if( ++data.afterscreenStore.showCountMoney > 3 ) data.afterscreenStore.showCountMoney = 0;
                break;

            case Purchaser.Type.ConvertGear:

                if( ++data.afterscreenStore.showCountConvertGear > 1 ) data.afterscreenStore.showCountConvertGear = 0;
                break;

            case Purchaser.Type.InAppGear:

                if( ++data.afterscreenStore.showCountInAppGear > 1 ) data.afterscreenStore.showCountInAppGear = 0;
                break;
        }

        if( ++data.afterscreenStore.type > Purchaser.Type.InAppGear ) 
            data.afterscreenStore.type = Purchaser.Type.Coins;
    }

    void PopulateLeaderboard()
    {
        // The friend list is used by reference, so the placeholder record added below stays in the
        // shared LeaderboardData list.
        List<LeaderboardData.LeaderboardRecord> leaderboardData = Singleton<LeaderboardData>.Instance.leaderboardFriend;

        // adding self score to leaderboard for now
        if (leaderboardData.Count == 0)
        {
            // With no friends, the player is shown alone as rank 1 with the saved name and
            // equipped character.
            var settings = Singleton<GameSettings>.Instance.data;
            var leaderboardRecord = new LeaderboardData.LeaderboardRecord
            {
                name = settings.playerName,
                characterID = (int)settings.characterEquipped,
                rank = 1,
                yourScore = true
            };

            leaderboardData.Add(leaderboardRecord);
        }

        // Ends as the index of the last record flagged yourScore, -1 when none is, and 0 when the
        // placeholder was just added.
        int yourPosition = -1;

        for (int i = 0; i < leaderboardData.Count; i++)
        {
            if (leaderboardData[i].yourScore)
                yourPosition = i;
        }

        if (leaderboardData != null)
        {
            // hide all lines
            for (int i = 0; i < leaderboardLines.Length; i++)
                leaderboardLines[i].gameObject.SetActive(false);

            // populate until you
            for (int i = 0; i < leaderboardData.Count; i++)
            {
                // Records beyond the number of lines are skipped; the player's row is brought back
                // below when it lies past index 3.
                if (i < leaderboardLines.Length)
                {
                    leaderboardLines[i].gameObject.SetActive(true);
                    // The player's row uses background2, every other row the normal background.
                    leaderboardLines[i].background.SetActive(!leaderboardData[i].yourScore);
                    leaderboardLines[i].background2.SetActive(leaderboardData[i].yourScore);
                    leaderboardLines[i].name.text = leaderboardData[i].name;
                    leaderboardLines[i].rank.text = Functions.GetNumberFormat(leaderboardData[i].rank) + ".";

                    // Avatar precedence: the profile picture if present; otherwise a skin render
                    // for characterID 100 and above when GetSettings returns one; otherwise the
                    // head sprite at that index in the leaderboards screen's heads array when in
                    // range; else both images are hidden.
                    if (leaderboardData[i].profilePicture != null)
                    {
                        leaderboardLines[i].profilePicture.enabled = true;
                        leaderboardLines[i].profilePicture.sprite = leaderboardData[i].profilePicture;
                        leaderboardLines[i].character.enabled = false;
                    }
                    else
                    {
                        bool foundSprite = false;

                        if (leaderboardData[i].characterID >= 100)
                        {
                            SkinPreferences.Settings skin = Singleton<SkinPreferences>.Instance.GetSettings(leaderboardData[i].characterID);
                            if (skin != null)
                            {
                                leaderboardLines[i].character.sprite = skin.leaderboardRender;
                                leaderboardLines[i].profilePicture.enabled = false;
                                leaderboardLines[i].character.enabled = true;
                                foundSprite = true;
                            }
                        }

                        if (!foundSprite)
                        {
                            if (leaderboardData[i].characterID < Singleton<UiManager>.Instance.screenLeaderboards.heads.Length)
                            {
                                leaderboardLines[i].character.sprite = Singleton<UiManager>.Instance.screenLeaderboards.heads[leaderboardData[i].characterID];
                                leaderboardLines[i].profilePicture.enabled = false;
                                leaderboardLines[i].character.enabled = true;
                            }
                            else
                            {
                                leaderboardLines[i].profilePicture.enabled = false;
                                leaderboardLines[i].character.enabled = false;
                            }
                        }
                    }
                }
            }

            // populate you, if it's not in the previous list
            if (yourPosition > 3)
            {
                // A player at index 4 or later overwrites the fourth line, e.g. a player at index
                // 7 replaces the friend at index 3 with their own name, rank and avatar; the
                // record here always has yourScore set, so background2 shows.
                leaderboardLines[3].gameObject.SetActive(true);
                leaderboardLines[3].background.SetActive(!leaderboardData[yourPosition].yourScore);
                leaderboardLines[3].background2.SetActive(leaderboardData[yourPosition].yourScore);
                leaderboardLines[3].name.text = leaderboardData[yourPosition].name;
                leaderboardLines[3].rank.text = Functions.GetNumberFormat(leaderboardData[yourPosition].rank) + ".";

                // Same avatar precedence as in the loop above.
                if (leaderboardData[yourPosition].profilePicture != null)
                {
                    leaderboardLines[3].profilePicture.enabled = true;
                    leaderboardLines[3].profilePicture.sprite = leaderboardData[yourPosition].profilePicture;
                    leaderboardLines[3].character.enabled = false;
                }
                else
                {
                    bool foundSprite = false;

                    if (leaderboardData[yourPosition].characterID >= 100)
                    {
                        SkinPreferences.Settings skin = Singleton<SkinPreferences>.Instance.GetSettings(leaderboardData[yourPosition].characterID);
                        if (skin != null)
                        {
                            leaderboardLines[3].character.sprite = skin.leaderboardRender;
                            leaderboardLines[3].profilePicture.enabled = false;
                            leaderboardLines[3].character.enabled = true;
                            foundSprite = true;
                        }
                    }

                    if (!foundSprite)
                    {
                        if (leaderboardData[yourPosition].characterID < Singleton<UiManager>.Instance.screenLeaderboards.heads.Length)
                        {
                            leaderboardLines[3].character.sprite = Singleton<UiManager>.Instance.screenLeaderboards.heads[leaderboardData[yourPosition].characterID];
                            leaderboardLines[3].profilePicture.enabled = false;
                            leaderboardLines[3].character.enabled = true;
                        }
                        else
                        {
                            leaderboardLines[3].profilePicture.enabled = false;
                            leaderboardLines[3].character.enabled = false;
                        }
                    }
                }
            }
        }
    }

    public void ExecuteButtonContinue()
    {
        // The rank is read before Check(false) so a rise can be detected, e.g. 4 before and 5
        // after opens the promotion screen with questScreen off.
        int rank = Singleton<RankPreferences>.Instance.currentRank;

        Singleton<RankPreferences>.Instance.Check(false);

        // rank up
        if (rank < Singleton<RankPreferences>.Instance.currentRank)
        {
            Singleton<UiManager>.Instance.screenPromotion.questScreen = false;
            Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Promotion);
        }
        else Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.MainMenu);

        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);

        // Tearing down the offer and advancing the rotation here makes the next activation build
        // the following offer.
        grid.Clear(true);
        ClearInApp();
        PrepareNextInApp();
    }

    public void ExecuteButtonStore()
    {
        // Leaves without clearing the grid or the offer, so inApp stays set and the next
        // activation shows the same offer card without advancing the rotation.
        Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.coins;
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Store);
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    public void ExecuteButtonLeaderboard()
    {
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Leaderboards);
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
        
        // Same teardown as Continue, so returning from the leaderboards builds the next offer.
        grid.Clear(true);
        ClearInApp();
        PrepareNextInApp();
    }
    
    public void ExecuteButtonReplayKit()
    {
        // Only plays the click sound.
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    public override void DebugOnInputKeySpace()
    {
        // The space key acts as Continue.
        ExecuteButtonContinue();
    }

    /// <summary>
    /// Back has no effect on this screen.
    /// </summary>
    public override void GoBack()
    {
    }
}
