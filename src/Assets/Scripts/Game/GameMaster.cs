/*
 * Runs one play session. StartGame resets the counters and, after an optional delay, rebuilds the
 * level and unpauses. A checkpoint banks the segment's coins and money into GameSettings and shows
 * the HQ or promotion screen, and NextGame then raises the level and clears the per-segment
 * counters. EndGame banks what is left, updates the highscore and leads to the aftermatch screen.
 * The shared pause flag in GameStateManager gates the cooldowns here and is set or cleared by most
 * of these steps. Per-segment values (coins, money, defusedBombs) sit beside session totals, which
 * ResetGame zeroes.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// GameMaster holds the game state together. Keeps track of game session and
/// should be always present in game scenes. Necessary prefab should be placed
/// as a child of GameMaster object in Unity's editor when new scene gets
/// created.
/// </summary>
public class GameMaster : Singleton<GameMaster> {

    public Player player;

    public Camera gameCamera;
    public CameraShake cameraShake;
    public CameraFollow cameraFollow;
    public GameObject levelObject;
    public PostProcessManager postProcessManager;

    /// <summary>
    /// Taken from UiManager in Start; every health method writes to it, so none of them may run
    /// before Start.
    /// </summary>
    UiGameBar gameBar;

    /// <summary>
    /// Coins picked up since the last checkpoint. NextGame and ResetGame zero it, and a checkpoint
    /// with dropped rewards zeroes it after subtracting it from totalCoins.
    /// </summary>
    public int coins {
        get;
        private set;
    }

    public int totalCoins {
        get;
        set;
    }

    public int money {
        get;
        private set;
    }

    public int totalMoney {
        get;
        private set;
    }

    /// <summary>
    /// Difficulty passed to BombManager.RecalculateBombs. It starts at
    /// GameSettings.firstLevelDifficulty and rises by one per NextGame, and queued notifications
    /// are matched against it.
    /// </summary>
    public int level {
        get;
        private set;
    }

    public int defusedBombs {
        get;
        set;
    }

    public int totalDefusedBombs {
        get;
        private set;
    }

    public int health {
        get;
        private set;
    }

    public bool isCoinsSaved {
        get;
        set;
    }

    /// <summary>
    /// Set to 1 by ResetGame and raised by one with each NextGame.
    /// </summary>
    public int checkpointCount {
        get;
        private set;
    }

    /// <summary>
    /// Guards EndGame so its coroutine runs once per session; ResetGame clears it.
    /// </summary>
    public bool isGameEnded {
        get;
        private set;
    }

    /// <summary>
    /// Seconds left before UseEmp works again; set to 25 on use and counted down in Update with
    /// scaled time, only while unpaused.
    /// </summary>
    public float empCooldown {
        get;
        set;
    }

    public float flashCooldown {
        get;
        set;
    }

    /// <summary>
    /// Countdown in unscaled seconds to the aftermatch screen; the screen switch fires on the frame
    /// it reaches zero or below.
    /// </summary>
    public float showAfterscreenTime;

    /// <summary>
    /// When other code sets this above zero, Update counts it down in unscaled time, then clears
    /// the pause flag and restores Time.timeScale to 1.
    /// </summary>
    [HideInInspector]
    public float unPauseGameForTime;

    /// <summary>
    /// Lets the first IE_StartGame skip clearing notifications and regenerating the ground; later
    /// starts do both.
    /// </summary>
    bool firstRun = true;

    /// <summary>
    /// Without an object tagged GameSettings, the Loader scene is loaded in place of this one;
    /// otherwise the game begins paused until a start clears the flag.
    /// </summary>
    void Awake() {
        if (GameObject.FindWithTag("GameSettings") == null) {
            SceneManager.LoadScene("Loader");
        }
        else {
            GameStateManager.SetDefault();
        }
    }

    /// <summary>
    /// Caches the game bar and the CameraZoom on gameCamera; the health, end-game and mini-game
    /// methods use these, so they depend on Start having run.
    /// </summary>
    void Start() {
        gameBar = UiManager.Instance.gameBar;
        cameraZoom = gameCamera.GetComponent<CameraZoom>();
    }

    void Update() {
        // Unscaled time keeps this countdown and the unpause countdown moving even when
        // Time.timeScale is zero.
        if (showAfterscreenTime > 0) {
            showAfterscreenTime -= Time.unscaledDeltaTime;
            if (showAfterscreenTime <= 0) {
                UiManager.Instance.SwitchToScreen(UiManager.Screens.Aftermatch, 0.3f);
            }
        }

        if (unPauseGameForTime > 0) {
            unPauseGameForTime -= Time.unscaledDeltaTime;
            if (unPauseGameForTime <= 0) {
                GameStateManager.isPaused = false;
                Time.timeScale = 1;
            }
        }

        // Cooldowns use scaled time and stop while paused, so a 25-second cooldown counts only
        // unpaused play.
        if (!GameStateManager.isPaused) {
            if (flashCooldown > 0) {
                flashCooldown -= Time.deltaTime;
            }

            if (empCooldown > 0) {
                empCooldown -= Time.deltaTime;
            }
        }
    }


 #region GAME SESSION FLOW

    /// <summary>
    /// The counters clear at once, but the rebuild and unpause in IE_StartGame wait for delay
    /// seconds of scaled time.
    /// </summary>
    public void StartGame(float delay = 0) {
        ResetGame();
        StartCoroutine(IE_StartGame(delay));
    }


    IEnumerator IE_StartGame(float delay = 0) {
        yield return new WaitForSeconds(delay);

        UiManager.Instance.faderLogo.Hide(false);

        CameraFollow.Instance.ResetCamera();

        if (!firstRun) {
            GameNotificationManager.Instance.Clear();
            GroundGeneration.Instance.GenerateStart();
        }
        else {
            firstRun = false;
        }

        // In the tutorial's Start state no bombs are computed and no friends activated; a
        // ten-second frame-rate test runs, which may lower the quality settings.
        if (TutorialManager.Instance.state != TutorialManager.State.Start) {
            BombManager.Instance.RecalculateBombs(level);
            GroundGeneration.Instance.ActivateFriends();
        }

        if (TutorialManager.Instance.state == TutorialManager.State.Start) {
            GraphicsManager.Instance.TakeFPS(10);
        }

        gameBar.defusedBombs.text = totalDefusedBombs.ToString();

        RefreshHealth();

        GameStateManager.isPaused = false;
        BombManager.Instance.SortBombsUi();

        // Random.Range with ints excludes the upper bound, so rand is 0 to 3 and each of the four
        // lines has an equal chance.
        int rand = Random.Range(0, 4);

        if (rand == 0) {
            AudioManager.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.ReadyForAction, 1, true);
        }
        else
        if (rand == 1) {
            AudioManager.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.ReadyForAction2, 1, true);
        }
        else
        if (rand == 2) {
            AudioManager.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.WhatYouGot, 1, true);
        }
        else
        if (rand == 3) {
            AudioManager.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.BombEnthusiast, 1, true);
        }

        // Shows any queued notification for the current level after two seconds of unpaused play.
        GameNotificationManager.Instance.Show(2);
    }

    /// <summary>
    /// Moves to the next segment. Session totals are kept, while per-segment coins, money and
    /// defused bombs restart at zero; IE_CheckpointReached has already banked the coins and money.
    /// </summary>
    public void NextGame() {
        Bounce.instance.RestartHeadquarters();
        Bounce.instance.MoveUp(true);

        checkpointCount++;
        level++;
        coins = 0;
        money = 0;
        defusedBombs = 0;

        GameStateManager.isPaused = false;
        BombManager.Instance.RecalculateBombs(level);
        GroundGeneration.Instance.ActivateFriends();
        BombManager.Instance.SortBombsUi();

        // BombStrike is queued only when both level and rank exceed 3, e.g. level 4 at rank 4. It
        // is stored with the current level, so the Show call below can display it right away.
        var level3Rank = (level > 3 && RankPreferences.Instance.currentRank > 3);
        if (level3Rank) {
            GameNotificationManager.Instance.AddNotification(GameNotificationManager.Type.BombStrike, level);
        }

        GameNotificationManager.Instance.Show(2);
    }

    /// <summary>
    /// Only the first call per session does anything; bomb beeps stop at once, and the rest follows
    /// half a second later.
    /// </summary>
    public void EndGame() {
        if (!isGameEnded) {
            isGameEnded = true;
            
            BombManager.Instance.StopBeepSoundAllBombs();
            StartCoroutine(IE_EndGame());
        }
    }


    /// <summary>
    /// Points the camera at the explosion with zoom 3 before ending; these camera steps run even if
    /// the game has already ended.
    /// </summary>
    public void EndGame(Vector3 explosionPosition) {
        cameraFollow.FollowToPosition(explosionPosition);
        cameraZoom.zoom = 3;
        cameraZoom.enabled = true;

        EndGame();
    }

    IEnumerator IE_EndGame() {
        yield return new WaitForSeconds(0.5f);

        // In the tutorial's exploded state the death is not scored. The tutorial restarts, and
        // StartGame(0.5f) resets the session, including isGameEnded.
        if (TutorialManager.Instance.state == TutorialManager.State.BombExploded) {
            GameStateManager.isPaused = true;
            BombManager.Instance.StopDefusingAllBombs();

            yield return new WaitForSeconds(1.5f);

            UiManager.Instance.ActivateLogoFader();

            TutorialManager.Instance.state = TutorialManager.State.Start;
            StartGame(0.5f);

            cameraFollow.followToCenter = false;
            cameraFollow.followToPosition = false;
            cameraZoom.zoom = cameraFollow.GetPresetCameraSize();
            cameraFollow.autosetCameraSize = true;
            cameraZoom.enabled = false;
        }
        else {
            // Banks only what was gathered since the last checkpoint, because NextGame zeroed
            // coins and money. Update opens the aftermatch screen 1.5 unscaled seconds later.
            GameStateManager.isPaused = true;
            showAfterscreenTime = 1.5f;

            GameSettings.Instance.firstGameStart = false;
            GameSettings.Instance.data.coins += coins;
            GameSettings.Instance.data.money += money;
            QuestManager.Instance.IncreaseValue(Quest.Type.SaveOrBuyMoney, money);

            // A new highscore compares session-wide defused bombs with the stored best;
            // showed_rate rises to at most 2.
            if (totalDefusedBombs > GameSettings.Instance.data.highscore) {
                GameSettings.Instance.data.highscore = totalDefusedBombs;
                QuestManager.Instance.SetValue(Quest.Type.Highscore, 1);
                if (GameSettings.instance.data.dialogs.showed_rate < 2) {
                    GameSettings.instance.data.dialogs.showed_rate++;
                }
            }

            SocialManager.Instance.ReportScoreProgress(GameSettings.Instance.data.highscore);

            BombManager.Instance.StopDefusingAllBombs();
        }

        // Both branches play the game-over sound and send the stored highscore to the leaderboard.
        AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.GameOver);
        UiManager.Instance.screenGame.DeactivateFriendArrow();
        StartCoroutine(DatabaseHandler.Instance.IE_RequestUpdateLeaderboard(GameSettings.Instance.data.highscore));

        // After one more second the camera stops following and zooms back to its preset size; two
        // seconds later it returns to automatic sizing.
        yield return new WaitForSeconds(1);

        {
            cameraFollow.followToCenter = false;
            cameraFollow.followToPosition = false;
            cameraZoom.zoom = cameraFollow.GetPresetCameraSize();

            yield return new WaitForSeconds(2);

            cameraFollow.autosetCameraSize = true;
            cameraZoom.enabled = false;
        }
    }

    /// <summary>
    /// Units and the global flag are paused together. Time.timeScale is left unchanged, so
    /// WaitForSeconds in coroutines keeps running.
    /// </summary>
    public void PauseGame() {
        GroundGeneration.Instance.PauseAllUnits();
        GameStateManager.isPaused = true;
    }

    public void UnpauseGame() {
        GroundGeneration.Instance.UnpauseAllUnits();
        GameStateManager.isPaused = false;
    }

    /// <summary>
    /// Player movement is locked for the whole sequence. With dropReward the segment's coins and
    /// money are dropped, removed from the totals and zeroed, so the banking below adds nothing;
    /// e.g. 5 coins with a total of 12 become 0 and 7.
    /// </summary>
    IEnumerator IE_CheckpointReached(bool dropReward) {
        player.canMove = false;
        AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.CheckpointSuccess);

        if (dropReward) {
            player.DropRewards();
            totalCoins -= coins;
            totalMoney -= money;
            coins = 0;
            money = 0;

            yield return new WaitForSeconds(1);
        }

        yield return new WaitForSeconds(0.2f);
        GameMaster.Instance.PauseGame();

        CollectablePreferences.Instance.CheckpointReached();

        GameSettings.Instance.data.coins += coins;
        GameSettings.Instance.data.money += money;
        QuestManager.Instance.IncreaseValue(Quest.Type.SaveOrBuyMoney, money);

        // Rank is read before and after Check. A rise opens the promotion screen with a one-in-two
        // chance of the level-up line; otherwise the HQ screen opens with one of four lines.
        int oldRank = RankPreferences.Instance.currentRank;
        RankPreferences.Instance.Check();

        if (oldRank < RankPreferences.Instance.currentRank) {
            UiManager.Instance.screenPromotion.questScreen = false;
            UiManager.Instance.SwitchToScreen(UiManager.Screens.Promotion, 0.3f);
            var rand = Random.Range(0, 2);
            if (rand == 0) {
                AudioManager.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.LevelUp, 0.5f, false);
            }
        }
        else {
            UiManager.Instance.SwitchToScreen(UiManager.Screens.HQ, 0.3f);
            var rand = Random.Range(0, 4);
            if (rand == 0) {
                AudioManager.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.WeDidIt, 0.5f, false);
            }
            else
            if (rand == 1) {
                AudioManager.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Finally, 0.5f, false);
            }
            else
            if (rand == 2) {
                AudioManager.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.MoveAlongPeople, 0.5f, false);
            }
            else
            if (rand == 3) {
                AudioManager.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Ilovebombs, 0.5f, false);
            }
        }

        // The pause set above stays on here; NextGame is one call that clears it. The next ground
        // section is generated after 1.5 seconds.
        player.canMove = true;
        Analytics.Instance.logLevelDoneEvent();
        GroundGeneration.Instance.Generate(1.5f);
    }

    public void CheckpointReached(bool dropReward) {
        StartCoroutine(IE_CheckpointReached(dropReward));
    }

    /// <summary>
    /// Zeroes the session counters and cooldowns, resets the player and the HQ and collectable
    /// preferences, and starts at the configured first-level difficulty with checkpoint count 1.
    /// </summary>
    void ResetGame() {
        isGameEnded = false;
        checkpointCount = 1;
        coins = 0;
        money = 0;
        level = GameSettings.Instance.firstLevelDifficulty;
        defusedBombs = 0;

        totalCoins = 0;
        totalMoney = 0;
        totalDefusedBombs = 0;

        player.CharacterReset();
        showAfterscreenTime = 0;

        isHighscoreBombCollected = false;
        empCooldown = 0;
        flashCooldown = 0;

        ExplosionManager.Instance.ClearExplosionList();

        HQPreferences.Instance.ResetSettings();
        CollectablePreferences.Instance.ResetSettings();
        UiManager.Instance.screenGame.DeactivateGateTimer();

        usedLastSave = false;
    }

    bool isHighscoreBombCollected = false;

    /// <summary>
    /// True when one more defused bomb would beat the stored highscore and the marker has not been
    /// collected, outside the first game, with the tutorial done and the game not ended; e.g. a
    /// highscore of 10 with 10 defused gives 11 &gt; 10.
    /// </summary>
    public bool shouldShowHighscore {
        get {
            return !isHighscoreBombCollected && ((totalDefusedBombs + 1) > GameSettings.Instance.data.highscore)
            && !GameSettings.Instance.firstGameStart && !isGameEnded && TutorialManager.Instance.state == TutorialManager.State.Done;
        }
    }

    public void CollectHighscoreBomb() {
        isHighscoreBombCollected = true;
    }

    #endregion

    #region GAME PARAM FUNCTIONS

    public void AddCoin(int value = 1) {
        coins += value;
        totalCoins += value;
    }

    public void AddMoney(int value = 1) {
        money += value;
        totalMoney += value;
    }

    /// <summary>
    /// The persistent defusedBombs and defusedBombsLuck counters rise by one per call, whatever
    /// value is passed.
    /// </summary>
    public void AddDefusedBomb(int value = 1) {
        defusedBombs += value;
        totalDefusedBombs += value;
        GameSettings.Instance.data.defusedBombs++;
        GameSettings.Instance.data.defusedBombsLuck++;
    }

    /// <summary>
    /// Clamped to the current maximum health; e.g. health 3 of max 4 plus 2 gives 4.
    /// </summary>
    public void AddArmor(int value = 1) {
        health += value;

        if (health > CharacterPreferences.Instance.currentMaxHealth) {
            health = CharacterPreferences.Instance.currentMaxHealth;
        }

        gameBar.SetHealth(health);
    }

    /// <summary>
    /// Health floors at zero. At zero the player dies and two persistent death counters tick down.
    /// When one reaches zero it is refilled with 3 to 7 (Random.Range excludes 8), and the matching
    /// EMP or flash settings index advances, wrapping to 0 past the last entry. The removed-armor
    /// UI updates on every call.
    /// </summary>
    public void RemoveArmor(int value = 1, DeathType dtype = DeathType.none) {
        health -= value;
        if (health <= 0) {
            health = 0;
        }

        gameBar.SetHealth(health);

        if (health <= 0) {
            player.SetDeath(dtype);

            if (--GameSettings.instance.data.empDeathsToReset <= 0) {
                GameSettings.instance.data.empDeathsToReset = Random.Range(3, 8);
                HQPreferences.instance.empIndex++;
                if (HQPreferences.instance.empIndex >= HQPreferences.instance.empBombSettings.Count) {
                    HQPreferences.instance.empIndex = 0;
                }
            }

            if (--GameSettings.instance.data.flashDeathsToReset <= 0) {
                GameSettings.instance.data.flashDeathsToReset = Random.Range(3, 8);
                HQPreferences.instance.flashIndex++;
                if (HQPreferences.instance.flashIndex >= HQPreferences.instance.flashSettings.Count) {
                    HQPreferences.instance.flashIndex = 0;
                }
            }
        }

        UiManager.instance.screenGame.AddRemovedArmorUi(value);
    }

    /// <summary>
    /// Restores full health and gives SetMaxHealth the same value, so the bar shows the current
    /// maximum.
    /// </summary>
    public void RefreshHealth() {
        health = CharacterPreferences.Instance.currentMaxHealth;
        gameBar.SetHealth(health,false);
        gameBar.SetMaxHealth(health);
    }

    /// <summary>
    /// Needs an expired cooldown and at least one stored EMP. It uses one, starts a 25-second
    /// cooldown and disables all bombs.
    /// </summary>
    public void UseEmp() {
        if (empCooldown <= 0 && GameSettings.Instance.data.empCount > 0) {
            GameSettings.Instance.data.empCount--;
            empCooldown = 25;

            BombManager.Instance.DisableAllBombs();
            player.StartEmpBombAnimation();
        }
    }

    /// <summary>
    /// Same gate as UseEmp but for flash stock. It also records usage for stats and quests, then
    /// stuns all units.
    /// </summary>
    public void UseFlash() {
        if (flashCooldown <= 0 && GameSettings.Instance.data.flashCount > 0) {
            GameSettings.Instance.data.usedFlash++;
            QuestManager.Instance.IncreaseValue(Quest.Type.UseFlash, 1);
            GameSettings.Instance.data.flashCount--;
            flashCooldown = 25;

            GroundGeneration.Instance.StunAllUnits();
            AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.FlashGrenade);

            UiManager.Instance.screenGame.DeactivateTutorialFlash();
        }
    }

    #endregion

    #region MINI GAMES

    /// <summary>
    /// Assigned in Start from gameCamera. It is enabled with a set zoom while a custom zoom is
    /// active and disabled when automatic camera sizing takes over again.
    /// </summary>
    CameraZoom cameraZoom;

    /// <summary>
    /// Switches the camera to center-follow at zoom 2; the game pauses at once, and the mini-game
    /// opens one second later.
    /// </summary>
    public void ActivateMiniGame(BaseBomb bomb) {
        cameraFollow.autosetCameraSize = false;
        cameraFollow.followToCenter = true;
        cameraZoom.zoom = 2;
        cameraZoom.enabled = true;

        AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.ZoomIn);

        StartCoroutine(IE_ActivateMiniGame(bomb));
    }



    IEnumerator IE_ActivateMiniGame(BaseBomb bomb) {
        PauseGame();
        yield return new WaitForSeconds(1);
        MiniGameManager.Instance.Activate(bomb);
    }

    /// <summary>
    /// Closes the mini-game first. After 0.2 seconds the game unpauses and, on failure, the current
    /// bomb explodes and the player is injured; then the camera returns to its preset size.
    /// </summary>
    public void DeactivateMiniGame(bool succeed) {
        MiniGameManager.Instance.Deactivate();

        StartCoroutine(IE_DeactivateMiniGame(succeed));
    }

    IEnumerator IE_DeactivateMiniGame(bool succeed) {
        yield return new WaitForSeconds(0.2f);
        UnpauseGame();

        if (!succeed) {
            MiniGameManager.Instance.currentBomb.Explode();
            player.SetInjure(Bounce.Direction.NONE, InjureType.minigame, true);
        }

        yield return new WaitForSeconds(0.3f);
        {
            cameraFollow.followToCenter = false;
            cameraZoom.zoom = cameraFollow.GetPresetCameraSize();

            yield return new WaitForSeconds(2);

            cameraFollow.autosetCameraSize = true;
            cameraZoom.enabled = false;
        }
    }

    #endregion

    #region GATES CONTROLLING

    /// <summary>
    /// The last checkpoint whose timer was activated. SuspendGateTimer forwards only to it, and
    /// only while its timer is running.
    /// </summary>
    Checkpoint lastCheckpoint;
    float lastSaveTimer;
    bool usedLastSave;

    public void ActivateCheckpointTimer(Checkpoint checkpoint) {
        lastCheckpoint = checkpoint;
    }

    public void SuspendGateTimer(float time) {
        if (lastCheckpoint != null && lastCheckpoint.isTimerRunning) {
            lastCheckpoint.SuspendGateTimer(time);
        }
    }
    #endregion
}
