/*
 * Lays out the play field as a forward strip of line prefabs placed one after another along z,
 * grouped into levels. Each line is filled with pooled bombs, pickups, letters, a friend box and
 * enemy units. GenerateStart wipes the previous run and lays an opening line plus two levels. Each
 * Generate call removes lines far enough behind, resets the per-level counters and lays one more
 * level, whose last line comes from the checkpoint list. GenerateLine places one prefab at the
 * shared position cursor, advances the cursor and spends the item counts it is given, while the
 * current* counters let CalculateInteractables stop offering items once a level's quota is
 * reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GroundGeneration : Singleton<GroundGeneration> {
    [Header("Settings")]
    public List<LevelSettings> levels;

    [Header("Line")]
    public List<GameObject> lines;
    /// <summary>
    /// Opening prefabs laid by GenerateStart: index 1 while the tutorial is in its Start state,
    /// otherwise index 0.
    /// </summary>
    public List<GameObject> initLines;
    /// <summary>
    /// Prefabs for the last line of every level. Generate picks one at random, or index 4 during
    /// the tutorial's first level.
    /// </summary>
    public List<GameObject> CPLines;
    /// <summary>
    /// Spacer prefabs, laid before the first regular line of each level from level 1 on.
    /// </summary>
    public List<GameObject> SpaceLines;

    [Header("Target")]
    public Transform playerPosition;

    [Header("Generation")]
    private int lastLineID = 0;
    /// <summary>
    /// Chosen in GenerateStart. Values 0 to 3 select the green, desert, wood or meadow material
    /// sets in GenerateLine; any larger value leaves the prefab's own materials.
    /// </summary>
    private int levelStyleRandom = 0;
    /// <summary>
    /// Cursor value at the first line of the level being generated. Bomb timers grow with distance
    /// from it.
    /// </summary>
    public Vector3 startPosition;
    /// <summary>
    /// World position where the next line is placed. Every GenerateLine call moves its z forward by
    /// that line's height.
    /// </summary>
    public Vector3 position;
    /// <summary>
    /// Index into levels for the next Generate. It starts equal to currentLevel and rises with it,
    /// but is clamped to the last entry.
    /// </summary>
    private int currentLevelMaxCount = 0;
    /// <summary>
    /// Level number given to lines laid by the next Generate. Cleanup compares each stored line
    /// level against it.
    /// </summary>
    private int currentLevel = 0;
    /// <summary>
    /// Counts of items placed in the level now being generated. Generate resets them before laying
    /// lines, and GenerateLine and CalculateInteractables compare them with that level's quotas.
    /// </summary>
    private int currentCoins;
    private int currentTimes;
    private int currentMagnets;
    private int currentBombs;
    private int currentMinigames;
    private int currentSnipers;
    /// <summary>
    /// Unlike the other counters, this one is reset only in GenerateStart, so at most one friend
    /// box is placed per run.
    /// </summary>
    private int currentFBFriend;
    /// <summary>
    /// Limits letters to one per Generate call.
    /// </summary>
    private int currentLetters;
    /// <summary>
    /// Limits flash pickups to one per Generate call; a flash is also counted in currentCoins.
    /// </summary>
    private int currentFlash;

    /// <summary>
    /// Seconds added on top of each bomb timer. Generate sets it to 5, every bomb or minigame bomb
    /// raises it by 3.5, and tutorial bonuses raise it further, so later bombs in a level get more
    /// time.
    /// </summary>
    private float timeBonus;
    /// <summary>
    /// Minigame quota for the current level, 0 or 1, chosen at the start of Generate.
    /// </summary>
    private int minigame;

    public Material levelGreenMat_main;
    public Material levelGreenMat_planar;
    public Material levelGreenMat_water;

    public Material levelMeadowMat_main;
    public Material levelMeadowMat_planar;
    public Material levelMeadowMat_water;

    public Material levelWoodMat_main;
    public Material levelWoodMat_planar;
    public Material levelWoodMat_water;

    public Material levelDesertMat_main;
    public Material levelDesertMat_planar;
    public Material levelDesertMat_water;
    /// <summary>
    /// Curve sampled by bomb timers at distance / 50, so a bomb 50 units into a level reads the
    /// curve at 1.
    /// </summary>
    public AnimationCurve ac;
    [HideInInspector]
    public List<GameObject> levelLineObjects = new List<GameObject>();
    [HideInInspector]
    public List<Line> levelLines = new List<Line>();

    /// <summary>
    /// z of the cursor right after the last checkpoint line, truncated to int. Grenadiers spawned
    /// below this value plus 5 are initialised with true.
    /// </summary>
    public int lastCheckpoint;

    /// <summary>
    /// True from GenerateStart until the next Update clears it.
    /// </summary>
    public bool isRestart { get; private set; }

    /// <summary>
    /// The camera transform is cached before GenerateStart runs because Update's visibility check
    /// reads it.
    /// </summary>
    void Start() {
        cameraTransform = Singleton<GameMaster>.Instance.gameCamera.transform;
        GenerateStart();
    }

    /// <summary>
    /// Pools are released and old line objects destroyed before counters and the cursor are reset.
    /// Then a new letter is rolled, a material style is picked, and the opening line plus two
    /// levels are laid.
    /// </summary>
    public void GenerateStart() {
        isRestart = true;
        Bounce.instance.Restart();

        // Pooled items on the old lines go back to their pools before those lines are destroyed
        // below.
        Singleton<ObjectPoolManager>.Instance.ReleaseAll();
        Singleton<UiObjectPoolManager>.Instance.ReleaseAll();

        for (int i = 0; i < levelLineObjects.Count; i++) {
            Destroy(levelLineObjects[i]);
        }

        levelLineObjects.Clear();
        levelLines.Clear();
        Singleton<BombManager>.Instance.Restart();

        playerPosition.position = new Vector3(0.5f, 0f, 0f);
        startPosition = Vector3.zero;
        position = Vector3.zero;

        lastCheckpoint = 0;
        lastLineID = 0;
        // Both start at the configured first difficulty, so a higher value skips early entries of
        // levels and early level numbers.
        currentLevel = Singleton<GameSettings>.Instance.firstLevelDifficulty;
        currentLevelMaxCount = Singleton<GameSettings>.Instance.firstLevelDifficulty;
        currentCoins = 0;
        currentTimes = 0;
        currentMagnets = 0;
        currentBombs = 0;
        currentMinigames = 0;
        currentSnipers = 0;
        currentFBFriend = 0;
        currentLetters = 0;
        currentFlash = 0;

        Singleton<ThemeLetters>.Instance.GenerateRandomCharacter();

        // Random.Range with ints excludes the upper bound, so the style is 0..completedThemes; for
        // example, 2 completed themes give 0, 1 or 2. With 4 or more completed themes, values
        // above 3 can appear, and GenerateLine then applies no material set.
        var themeCount = Singleton<ThemeLetters>.Instance.completedThemes + 1;

        levelStyleRandom = Random.Range(0, themeCount);

        // The opening line is laid without a level argument, so it keeps level -1 and destroyLater
        // false.
        if (Singleton<TutorialManager>.Instance.state == TutorialManager.State.Start) {
            GenerateLine(1, initLines);
        } else {
            GenerateLine(0, initLines);
        }

        // Two levels are laid up front, so ground already exists beyond the first checkpoint.
        Generate();
        Generate();
    }

    void Awake() {
        // The instance is set in Awake so that the Start methods of other objects can already
        // reach it.
        Singleton<GroundGeneration>.instance = this;
    }

    private Transform cameraTransform;

    void Update() {
        // Cleared every frame, so isRestart is true only between GenerateStart and the next
        // Update.
        isRestart = false;

        // Starts far ahead at z 200. The loop replaces it with the water sub-line whose z is
        // closest to the player; if no water is closer, it stays as the reference.
        var waterPosition = new Vector3(20.0f, 20.0f, 200.0f);
        for (int i = 0; i < levelLineObjects.Count; i++) {
            Line line = levelLines[i];
            for (int j = 0; j < line.subLines.Count; j++) {
                if (line.subLines[j].type == SubLineType.Water) {
                    if (Mathf.Abs(line.subLines[j].position.z - playerPosition.position.z) < Mathf.Abs(waterPosition.z - playerPosition.position.z)) {
                        waterPosition = line.subLines[j].position;
                    }
                }
            }
        }

        // Volume rises linearly within 3 units of the nearest water: 0.2 × (3 − d) / 3, so d = 1.5
        // gives 0.1 and d = 0 gives 0.2. Beyond 3 units the river sound is stopped.
        var waterDist = Mathf.Abs(waterPosition.z - playerPosition.position.z);
        if (waterDist <= 3.0f) {
            Singleton<AudioManager>.Instance.soundAudioSourceRiver.volume = 0.2f * ((3.0f - waterDist) / 3.0f);
            if (!Singleton<AudioManager>.Instance.soundAudioSourceRiver.isPlaying) {
                Singleton<AudioManager>.Instance.soundAudioSourceRiver.Play();
            }
        } else {
            if (Singleton<AudioManager>.Instance.soundAudioSourceRiver.isPlaying) {
                Singleton<AudioManager>.Instance.soundAudioSourceRiver.Stop();
            }
        }

        for (int i = 0; i < levelLineObjects.Count; i++) {
            Line line = levelLines[i];

            if (line.currentTransform != null) {
                float tempLowerPos = line.currentTransform.position.z;
                float tempUpperPos = tempLowerPos + line.height;

                // The window runs from camera z + 18 to camera z + 46. A line is marked visible
                // when its lower or upper edge lies inside it; for example, with the camera at z
                // 0, a line from 15 to 20 is visible through its upper edge.
                float renderDistanceFar = cameraTransform.position.z - 10.0f + 28.0f;
                float renderDistanceNear = cameraTransform.position.z + 14.0f + 32.0f;

                if ((tempUpperPos <= renderDistanceNear && tempUpperPos >= renderDistanceFar) ||
                    (tempLowerPos <= renderDistanceNear && tempLowerPos >= renderDistanceFar)) {
                    line.isVisible = true;
                } else {
                    line.isVisible = false;
                }
            }

            if (line.checkpoint != null) {
                // Checkpoint updates are driven from this loop, once per frame for each line that
                // has one.
                line.checkpoint.PublicUpdate();
            }
        }
    }

    /// <summary>
    /// Delayed form of Generate: the coroutine waits through CoroutineUtil.WaitForRealSeconds and
    /// then lays the next level.
    /// </summary>
    public void Generate(float delay) {
        StartCoroutine(IE_Generate(delay));
    }

    private IEnumerator IE_Generate(float delay) {
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(delay));

        Generate();
    }

    /// <summary>
    /// Each call lays one level. It clamps the settings index, drops old lines, resets counters,
    /// chooses the minigame quota, lays height + 1 lines and then advances both level counters.
    /// </summary>
    public void Generate() {
        if (currentLevelMaxCount >= levels.Count) {
            currentLevelMaxCount = levels.Count - 1;
        }

        Debug.Log("Generate Level");

        // With currentLevel L, lines of level L − 2 are removed unless tagged Line_CP or
        // Line_FIRST or marked destroyLater, and lines of any lower level are always removed. For
        // example, at L = 5 the level-3 checkpoint line stays until the next call, while level 2
        // and below go.
        for (int i = 0; i < levelLineObjects.Count; i++) {
            Line currentLine = levelLines[i];
            if (currentLine.level + 2 == currentLevel) {
                if (currentLine.tag != "Line_CP" &&
                    currentLine.tag != "Line_FIRST" &&
                    !currentLine.destroyLater) {
                    currentLine.ReleaseObjectsAtPool();

                    Destroy(levelLineObjects[i]);
                    levelLineObjects.RemoveAt(i);
                    levelLines.RemoveAt(i);

                    // Stepping back after RemoveAt keeps the loop from skipping the element that
                    // moved into this index.
                    i--;
                }
            } else if (currentLine.level + 2 <= currentLevel) {
                currentLine.ReleaseObjectsAtPool();

                Destroy(levelLineObjects[i]);
                levelLineObjects.RemoveAt(i);
                levelLines.RemoveAt(i);

                i--;
            }
        }

        // currentFBFriend is deliberately not in this reset.
        currentCoins = 0;
        currentTimes = 0;
        currentMagnets = 0;
        currentBombs = 0;
        currentMinigames = 0;
        currentSnipers = 0;
        currentFlash = 0;
        currentLetters = 0;
        timeBonus = 5.0f;

        Line line;
        var miniPref = Singleton<MiniGamePreferences>.Instance;
        // The quota becomes 1 with a 65% chance only when Fuses or CodeLock is available, the
        // level is above 1 and rank is at least 2. In that case the type list built in
        // GenerateLine holds at least one entry.
        bool isPlayable = miniPref.isFusesAvailable || miniPref.isCodeLockAvailable;
        if (Random.value < 0.65f && isPlayable && currentLevel > 1 && Singleton<RankPreferences>.Instance.currentRank >= 2) {
            minigame = 1;
        } else {
            minigame = 0;
        }

        for (int l_h = 0; l_h <= levels[currentLevelMaxCount].height; l_h++) {
            if (l_h == 0) {
                startPosition = position;
            }

            int generateLine;
            // Rerolls until the index differs from lastLineID. A prefab whose minLevel is above
            // currentLevel is turned into lastLineID, so it is rerolled as well.
            do {
                generateLine = Random.Range(0, lines.Count);
                line = lines[generateLine].GetComponent<Line>();
                if (line.minLevel > currentLevel) {
                    generateLine = lastLineID;
                }
            } while (generateLine == lastLineID);

            if (Singleton<TutorialManager>.Instance.state == TutorialManager.State.Start && currentLevel == 0) {
                if (lastLineID == 1) {
                    generateLine = 52;
                } else {
                    generateLine = 25;
                }
            }

            int coinPlatform = 0;
            int bombPlatform = 0;
            int minigamePlatform = 0;
            int timePlatform = 0;
            int magnetPlatform = 0;
            int sniperPlatform = 0;

            // Each call rolls how many items of one type this line should try to place. Quotas
            // come from the level settings, except minigames, which use the per-level 0 or 1
            // chosen above.
            bombPlatform = CalculateInteractables(l_h, levels[currentLevelMaxCount].bombs, currentBombs);
            minigamePlatform = CalculateInteractables(l_h, minigame, currentMinigames);
            coinPlatform = CalculateInteractables(l_h, levels[currentLevelMaxCount].coins, currentCoins);
            timePlatform = CalculateInteractables(l_h, levels[currentLevelMaxCount].times, currentTimes);
            magnetPlatform = CalculateInteractables(l_h, levels[currentLevelMaxCount].magnets, currentMagnets);
            sniperPlatform = CalculateInteractables(l_h, levels[currentLevelMaxCount].snipers, currentSnipers);

            // At rank 0 no sniper count reaches GenerateLine, which also blocks the flash pickup,
            // since that needs a sniper count.
            if (Singleton<RankPreferences>.Instance.currentRank == 0) {
                sniperPlatform = 0;
            }

            // The last line of the level comes from CPLines and gets no item counts.
            // lastCheckpoint is set from the cursor after it, except in the tutorial branch, which
            // keeps the previous value.
            if (l_h == levels[currentLevelMaxCount].height) {
                if (Singleton<TutorialManager>.Instance.state == TutorialManager.State.Start && currentLevel == 0) {
                    GenerateLine(4, CPLines, true, currentLevel);
                } else {
                    GenerateLine(Random.Range(0, CPLines.Count), CPLines, true, currentLevel);
                    lastCheckpoint = (int)position.z;
                }
            } else if (l_h >= levels[currentLevelMaxCount].height - 2) {
                // A spacer goes only before a level's first line from level 1 on; this branch can
                // reach l_h 0 only when height is 2 or less.
                if (l_h == 0 && currentLevel >= 1) {
                    GenerateLine(Random.Range(0, SpaceLines.Count), SpaceLines, true, currentLevel);
                }
                GenerateLine(generateLine, lines, true, currentLevel, coinPlatform, bombPlatform, timePlatform, magnetPlatform, sniperPlatform, minigamePlatform);
            } else {
                if (l_h == 0 && currentLevel >= 1) {
                    GenerateLine(Random.Range(0, SpaceLines.Count), SpaceLines, false, currentLevel);
                }
                GenerateLine(generateLine, lines, false, currentLevel, coinPlatform, bombPlatform, timePlatform, magnetPlatform, sniperPlatform, minigamePlatform);
            }
        }

        currentLevel++;
        currentLevelMaxCount++;
    }

    /// <summary>
    /// Places one prefab at the cursor, then spends the given counts on its spawn points in a fixed
    /// order: bomb, minigame, coins, times, magnets, letter, friend, units. Each used point is
    /// marked in spawnsAvailability so later types skip it.
    /// </summary>
    private void GenerateLine(int idLine, List<GameObject> listLines, bool destroyLater = false, int level = -1, int coins = 0, int bombs = 0, int times = 0, int magnets = 0, int snipers = 0, int minigames = 0) {
        lastLineID = idLine;

        GameObject generateRoad = Instantiate(listLines[idLine]);
        Line line = generateRoad.GetComponent<Line>();

        if (levelStyleRandom == 0) {
            line.SwitchMaterial(levelGreenMat_main, levelGreenMat_planar, levelGreenMat_water);
        } else if (levelStyleRandom == 1) {
            line.SwitchMaterial(levelDesertMat_main, levelDesertMat_planar, levelDesertMat_water);
        } else if (levelStyleRandom == 2) {
            line.SwitchMaterial(levelWoodMat_main, levelWoodMat_planar, levelWoodMat_water);
        } else if (levelStyleRandom == 3) {
            line.SwitchMaterial(levelMeadowMat_main, levelMeadowMat_planar, levelMeadowMat_water);
        }

        line.ID = idLine;
        line.destroyLater = destroyLater;
        line.level = level;

        levelLineObjects.Add(generateRoad);
        levelLines.Add(line);

        generateRoad.transform.position = position;
        generateRoad.transform.SetParent(transform);
        // The cursor moves right after placing, so position now marks this line's far end, and the
        // bomb timers below measure from it.
        position = new Vector3(position.x, position.y, position.z + line.height);

        // Only one bomb is placed per line, whatever the count, and its spot is taken without
        // checking availability.
        if (bombs > 0 && line.spawns.Count > 0) {
            int rand = Random.Range(0, line.spawns.Count);
            line.spawnsAvailability[rand] = false;
            GameObject obj = Singleton<ObjectPoolManager>.Instance.bombPool.Get();
            obj.transform.position = line.spawns[rand].transform.position;
            obj.SetActive(true);
            currentBombs++;
            bombs--;
            Singleton<BombManager>.Instance.AddBomb(obj);
            var bomb = obj.GetComponent<Bomb>();
            bomb.Init();
            bomb.line = line;

            // Tutorial bonuses add +25 per bomb on level 0 before SwitchRole and +15 on level 1
            // before Complete. They stay in timeBonus for the rest of the level, and they read the
            // field currentLevel, which equals the level being generated.
            if (Singleton<TutorialManager>.Instance.state < TutorialManager.State.SwitchRole && currentLevel == 0) {
                timeBonus += 25.0f;
            }

            if (Singleton<TutorialManager>.Instance.state < TutorialManager.State.Complete && currentLevel == 1) {
                timeBonus += 15.0f;
            }

            // With d = position.z − startPosition.z − 1, the timer is 0.9 d + 18 × ac(d / 50) +
            // timeBonus; for example, d = 20 with timeBonus 5 gives 23 + 18 × ac(0.4).
            bomb.timer = (position.z - startPosition.z - 1.0f) * 0.9f + ac.Evaluate((position.z - startPosition.z - 1.0f) / 50.0f) * 18.0f + timeBonus;
            timeBonus += 3.5f;
            bomb.level = level;
            line.generatedBombs.Add(obj);
        }

        #region minigames
        //Если мы обнаружили, что управление через джойстик, то ЗАПРЕЩАЕМ вставлять в уровень мини-игры.
        if (Controller.Count == 0 && minigames > 0 && line.spawns.Count > 0) {
            // A single random pick: if that spot is taken, no minigame bomb goes on this line and
            // currentMinigames stays 0, so later lines of the level may still try.
            int rand = Random.Range(0, line.spawns.Count);
            if (line.spawnsAvailability[rand]) {
                var miniPrefs = Singleton<MiniGamePreferences>.Instance;
                line.spawnsAvailability[rand] = false;
                GameObject obj = Singleton<ObjectPoolManager>.Instance.bombMiniGameBonusPool.Get();
                obj.transform.position = line.spawns[rand].transform.position;
                obj.SetActive(true);
                currentMinigames++;
                Singleton<BombManager>.Instance.AddBomb(obj);
                var bombBonus = obj.GetComponent<BombBonus>();
                bombBonus.Init();
                bombBonus.line = line;
                var availableMinigamesList = new List<MiniGameType>();
                if (miniPrefs.isFusesAvailable) {
                    availableMinigamesList.Add(MiniGameType.Fuses);
                }
                if (miniPrefs.isCodeLockAvailable) {
                    availableMinigamesList.Add(MiniGameType.CodeLock);
                }

                if (miniPrefs.isDestroyChipAvailable) {
                    availableMinigamesList.Add(MiniGameType.DestroyChip);
                }
                if (miniPrefs.isVoltageStabilizationAvailable) {
                    availableMinigamesList.Add(MiniGameType.VoltageStabilization);
                }
                if (miniPrefs.isCutWireAvailable) {
                    availableMinigamesList.Add(MiniGameType.CutWire);
                }

                // Each type added above has an equal chance of being picked.
                bombBonus.miniGameType = availableMinigamesList[Random.Range(0, availableMinigamesList.Count)];

                // Same timer formula as regular bombs, sharing the same timeBonus increments.
                bombBonus.timer = (position.z - startPosition.z - 1.0f) * 0.9f + ac.Evaluate((position.z - startPosition.z - 1.0f) / 50.0f) * 18.0f + timeBonus;
                timeBonus += 3.5f;
                bombBonus.level = level;
                line.generatedBombs.Add(obj);
                Singleton<GameNotificationManager>.Instance.AddNotification(GameNotificationManager.Type.Minigames, line.level);
            }
        }
        #endregion

        if (coins > 0 && line.spawns.Count > 0) {
            // Up to 50 placement rounds. Each round searches random picks for a free spot and
            // succeeds only if one is found within 49 picks, so a crowded line can get fewer coins
            // than asked.
            int spawnTries = 0;
            do {
                int rand;
                var innerSpawnTries = 0;
                do {
                    rand = Random.Range(0, line.spawns.Count);
                    innerSpawnTries++;
                } while (innerSpawnTries < 50 && !line.spawnsAvailability[rand]);

                if (innerSpawnTries < 50) {
                    line.spawnsAvailability[rand] = false;

                    // A flash replaces the coin when none has been used or is held, this level has
                    // no flash yet, the line has a sniper count and rank is above 1. It still
                    // counts against the coin quota.
                    if (Singleton<GameSettings>.Instance.data.usedFlash == 0 &&
                        currentFlash < 1 &&
                        snipers > 0 &&
                        Singleton<GameSettings>.Instance.data.flashCount == 0 &&
                        Singleton<RankPreferences>.Instance.currentRank > 1) {
                        GameObject obj = Singleton<ObjectPoolManager>.Instance.flashPool.Get();
                        obj.transform.position = line.spawns[rand].transform.position;
                        obj.SetActive(true);
                        var collectable = obj.GetComponent<Collectable>();
                        collectable.Activate();
                        collectable.line = line;
                        currentCoins++;
                        currentFlash++;
                        coins--;
                        line.generatedFlash.Add(obj);
                    } else {
                        GameObject obj = Singleton<ObjectPoolManager>.Instance.coinPool.Get();
                        obj.transform.position = line.spawns[rand].transform.position;
                        obj.SetActive(true);
                        var collectable = obj.GetComponent<Collectable>();
                        collectable.Activate();
                        collectable.line = line;
                        currentCoins++;
                        coins--;
                        line.generatedCoins.Add(obj);

                    }
                }
                spawnTries++;
            } while (coins > 0 && spawnTries < 50);
        }

        if (times > 0) {
            // Time pickups are placed only while fewer bombs than the level's bomb quota have been
            // placed so far.
            if (currentBombs < levels[currentLevelMaxCount].bombs) {
                if (line.spawns.Count > 0) {
                    int spawnTries = 0;
                    do {
                        int rand;
                        var innerSpawnTries = 0;
                        do {
                            rand = Random.Range(0, line.spawns.Count);
                            innerSpawnTries++;
                        } while (innerSpawnTries < 50 && !line.spawnsAvailability[rand]);

                        if (innerSpawnTries < 50) {
                            line.spawnsAvailability[rand] = false;

                            GameObject obj = Singleton<ObjectPoolManager>.Instance.timePool.Get();
                            obj.transform.position = line.spawns[rand].transform.position;
                            obj.SetActive(true);
                            var collectable = obj.GetComponent<Collectable>();
                            collectable.Activate();
                            collectable.line = line;
                            currentTimes++;
                            times--;
                            line.generatedTimes.Add(obj);
                        }
                        spawnTries++;
                    } while (times > 0 && spawnTries < 50);
                }
            }
        }

        if (magnets > 0) {
            // Magnets are capped by the level's coins value.
            if (currentMagnets < levels[currentLevelMaxCount].coins) {
                if (line.spawns.Count > 0) {
                    int spawnTries = 0;
                    do {
                        int rand;
                        var innerSpawnTries = 0;
                        do {
                            rand = Random.Range(0, line.spawns.Count);
                            innerSpawnTries++;
                        } while (innerSpawnTries < 50 && !line.spawnsAvailability[rand]);

                        if (innerSpawnTries < 50) {
                            line.spawnsAvailability[rand] = false;

                            GameObject obj = Singleton<ObjectPoolManager>.Instance.magnetPool.Get();
                            obj.transform.position = line.spawns[rand].transform.position;
                            obj.SetActive(true);
                            var collectable = obj.GetComponent<Collectable>();
                            collectable.Activate();
                            collectable.line = line;
                            currentMagnets++;
                            magnets--;
                            line.generatedMagnets.Add(obj);
                        }
                        spawnTries++;
                    } while (magnets > 0 && spawnTries < 50);
                }
            }
        }

        // Letters go only on lines of odd level, from level 1 on, while ThemeLetters reports
        // unfinished themes. Lines with the default level -1 never match, because -1 % 2 is -1 in
        // C#.
        if (line.spawns.Count > 0 && line.level % 2 == 1 &&
            currentLetters < 1 &&
            currentLevel >= 1 && !Singleton<ThemeLetters>.Instance.IsAllThemeCompleted()) {
            int rand;
            var innerSpawnTries = 0;
            do {
                rand = Random.Range(0, line.spawns.Count);
                innerSpawnTries++;
            } while (innerSpawnTries < 50 && !line.spawnsAvailability[rand]);

            if (innerSpawnTries < 50) {
                // A space or '#' from GetCharacter places nothing, and the chosen spot stays free.
                if (!Singleton<ThemeLetters>.Instance.GetCharacter().Equals(' ')) {
                    if (!Singleton<ThemeLetters>.Instance.GetCharacter().Equals('#')) {
                        line.spawnsAvailability[rand] = false;

                        GameObject obj = Singleton<ObjectPoolManager>.Instance.letterPool.Get();
                        obj.transform.position = line.spawns[rand].transform.position;
                        obj.SetActive(true);
                        var collectable = obj.GetComponent<Collectable>();
                        collectable.letter = string.Empty + Singleton<ThemeLetters>.Instance.GetCharacter();
                        collectable.Activate();
                        collectable.line = line;
                        line.generatedLetters.Add(obj);
                        currentLetters++;
                    }
                }
            }
        }

        if (Singleton<LeaderboardData>.Instance.fbFriends.Count > 0 && currentFBFriend == 0) {
            LeaderboardData.SL_FBFriend fbBox = new LeaderboardData.SL_FBFriend();

            // visited is set false for each friend and back to true on a match. After the loop it
            // is false exactly when an unvisited friend was found and copied into fbBox; the
            // negation turns it into "found one".
            bool visited = true;
            foreach (var friend in Singleton<LeaderboardData>.Instance.fbFriends) {
                visited = false;
                foreach (var visitedFriend in Singleton<GameSettings>.Instance.data.visitedFriends) {
                    if (visitedFriend.fbid.Equals(friend.id)) {
                        visited = true;
                        break;
                    }
                }
                if (!visited) {
                    fbBox.id = friend.id;
                    fbBox.profilePicture = friend.profilePicture;
                    break;
                }
            }
            visited = !visited;

            if (line.spawns.Count > 0 && visited) {
                int rand;
                var innerSpawnTries = 0;
                do {
                    rand = Random.Range(0, line.spawns.Count);
                    innerSpawnTries++;
                } while (innerSpawnTries < 50 && !line.spawnsAvailability[rand]);

                if (innerSpawnTries < 50) {
                    // The friend is recorded as visited with the current UTC unix time only when
                    // the box is placed, so later runs move on to the next unvisited friend.
                    line.spawnsAvailability[rand] = false;

                    GameObject obj = Singleton<ObjectPoolManager>.Instance.fbBoxPool.Get();
                    obj.transform.position = line.spawns[rand].transform.position;
                    obj.SetActive(true);
                    var collectable = obj.GetComponent<Collectable>();
                    collectable.Activate();
                    collectable.line = line;
                    collectable.profilePicture = fbBox.profilePicture;
                    SL_VisitedFriend visitedFriend = new SL_VisitedFriend();
                    visitedFriend.fbid = fbBox.id.ToString();
                    visitedFriend.lastVisited = Functions.ToUnixTime(System.DateTime.UtcNow);
                    currentFBFriend++;
                    Singleton<GameSettings>.Instance.data.visitedFriends.Add(visitedFriend);
                    line.generatedFriends.Add(obj);
                }
            }
        }

        if (snipers > 0 && line.sniperSpawns.Count > 0) {
            // Units need rank above 1 and a sniper quota not yet met for this level.
            if (currentSnipers < levels[currentLevelMaxCount].snipers && Singleton<RankPreferences>.Instance.currentRank > 1) {
                int spawnTries = 0;
                do {
                    int rand = Random.Range(0, line.sniperSpawns.Count);

                    int innerSpawnTries = 0;
                    do {
                        rand = Random.Range(0, line.sniperSpawns.Count);
                        innerSpawnTries++;
                    } while (innerSpawnTries < 50 && !line.sniperSpawnsAvailability[rand]);

                    if (innerSpawnTries < 50) {

                        line.sniperSpawnsAvailability[rand] = false;

                        // Above rank 3, a grenadier replaces the sniper half of the time; at ranks
                        // 2 and 3 it is always a sniper.
                        if (Random.Range(0, 2) > 0 ||
                            Singleton<RankPreferences>.Instance.currentRank <= 3) {
                            GameObject obj = Singleton<ObjectPoolManager>.Instance.sniperPool.Get();
                            obj.SetActive(true);
                            var sniper = obj.GetComponent<Sniper>();
                            sniper.Unpause(0.0f);
                            sniper.Init(line.level);
                            obj.transform.position = line.sniperSpawns[rand].transform.position;
                            currentSnipers++;
                            snipers--;
                            line.generatedSnipers.Add(obj);
                            Singleton<GameNotificationManager>.Instance.AddNotification(GameNotificationManager.Type.Sniper, line.level);
                        } else {
                            GameObject obj = Singleton<ObjectPoolManager>.Instance.grenadierPool.Get();
                            obj.SetActive(true);
                            var grenadier = obj.GetComponent<Grenadier>();
                            grenadier.Unpause(0.0f);
                            // The checkpoint line is laid last in a level, so lastCheckpoint still
                            // holds the previous level's value here.
                            if (line.sniperSpawns[rand].transform.position.z < lastCheckpoint + 5) {
                                grenadier.Init(line.level, true);
                            } else {
                                grenadier.Init(line.level, false);
                            }

                            obj.transform.position = line.sniperSpawns[rand].transform.position;
                            currentSnipers++;
                            snipers--;
                            line.generatedGrenadier.Add(obj);
                            Singleton<GameNotificationManager>.Instance.AddNotification(GameNotificationManager.Type.Grenadier, line.level);
                        }
                    }
                    spawnTries++;
                } while (snipers > 0 && spawnTries < 50);
            }
        }
    }

    public int CalculateInteractables(int m_line, int interactables, int currentInteractables) {
        int result = 0;
        int extraInteractable = interactables - levels[currentLevelMaxCount].height;
        if (currentInteractables < interactables) {
            int rnd = UnityEngine.Random.Range(0, 101);
            float currentRnd = ((float)m_line + 1) / levels[currentLevelMaxCount].height * 150f;
            if (rnd <= currentRnd) {
                result++;
            }
            for (var i = 0; i < extraInteractable; i++) {
                rnd = UnityEngine.Random.Range(0, 101);
                if (rnd <= currentRnd) {
                    result++;
                }
            }
        }

        return result;
    }

    public void CollectItemsInRange() {
        for (var i = 0; i < levelLineObjects.Count; i++) {
            // Every line collects with the same range of 2.1.
            levelLineObjects[i].GetComponent<Line>().CollectItemsInRange(2.1f);
        }
    }

    public void DisappearTimeCoins() {
        for (var i = 0; i < levelLineObjects.Count; i++) {
            levelLineObjects[i].GetComponent<Line>().DisappearTimeCoins();
        }
    }

    /// <summary>
    /// Returns 0 when bombs are set not to explode. Otherwise it finds the current level's Line_CP
    /// line with a child named with "checkpoint" and returns 4 × the distance from that line's root
    /// to the player, plus 5 (or 30 in the early tutorial); for example, distance 10 gives 45. With
    /// no such line it returns 10.
    /// </summary>
    public float CalculateTimeToCheckpoint() {
        if (Singleton<GameSettings>.Instance.bombNotExploding) {
            return 0.0f;
        }

        var level = Singleton<GameMaster>.Instance.level;

        for (var i = 0; i < levelLineObjects.Count; i++) {
            var line = levelLineObjects[i].GetComponent<Line>();
            if (line.level == level && line.tag.Equals("Line_CP")) {
                var lt = line.transform;
                var c = lt.childCount;
                for (var j = 0; j < c; j++) {
                    if (lt.GetChild(j).name.Contains("checkpoint")) {
                        var bonus = 5;
                        if (Singleton<TutorialManager>.Instance.state < TutorialManager.State.SwitchRole &&
                            currentLevel <= 1) {
                            bonus += 25;
                        }

                        return Vector3.Distance(lt.position, playerPosition.position) * 4.0f + bonus;
                    }
                }
            }
        }

        return 10.0f;
    }

    /// <summary>
    /// Only lines of GameMaster's current level are paused: grenadiers, snipers, drones and tasers.
    /// </summary>
    public void PauseAllUnits() {
        var level = Singleton<GameMaster>.Instance.level;
        for (var i = 0; i < levelLineObjects.Count; i++) {
            var line = levelLineObjects[i].GetComponent<Line>();
            if (line.level == level) {
                for (var j = 0; j < line.generatedGrenadier.Count; j++) {
                    line.generatedGrenadier[j].GetComponent<Grenadier>().Pause();
                }
                for (var j = 0; j < line.generatedSnipers.Count; j++) {
                    line.generatedSnipers[j].GetComponent<Sniper>().Pause();
                }
                for (var j = 0; j < line.generatedDrone.Count; j++) {
                    line.generatedDrone[j].GetComponent<DronePilot>().Pause();
                }
                for (var j = 0; j < line.generatedTaser.Count; j++) {
                    line.generatedTaser[j].GetComponent<TaserUnit>().Pause();
                }
            }
        }
    }

    /// <summary>
    /// Resumes units on lines of GameMaster's current level, passing 1.5 to each Unpause.
    /// </summary>
    public void UnpauseAllUnits(bool allLines = false) {
        var level = Singleton<GameMaster>.Instance.level;
        for (var i = 0; i < levelLines.Count; i++) {
            if (levelLines[i].level == level) {
                for (var j = 0; j < levelLines[i].generatedGrenadier.Count; j++) {
                    levelLines[i].generatedGrenadier[j].GetComponent<Grenadier>().Unpause(1.5f);
                }
                for (var j = 0; j < levelLines[i].generatedSnipers.Count; j++) {
                    levelLines[i].generatedSnipers[j].GetComponent<Sniper>().Unpause(1.5f);
                }
                for (var j = 0; j < levelLines[i].generatedDrone.Count; j++) {
                    levelLines[i].generatedDrone[j].GetComponent<DronePilot>().Unpause(1.5f);
                }
                for (var j = 0; j < levelLines[i].generatedTaser.Count; j++) {
                    levelLines[i].generatedTaser[j].GetComponent<TaserUnit>().Unpause(1.5f);
                }
            }
        }
    }

    /// <summary>
    /// Calls Stun(10) through BaseUnit on grenadiers, snipers and drones of the current level's
    /// lines.
    /// </summary>
    public void StunAllUnits() {
        var level = Singleton<GameMaster>.Instance.level;
        for (var i = 0; i < levelLines.Count; i++) {
            if (levelLines[i].level == level) {
                for (var j = 0; j < levelLines[i].generatedGrenadier.Count; j++) {
                    levelLines[i].generatedGrenadier[j].GetComponent<BaseUnit>().Stun(10.0f);
                }
                for (var j = 0; j < levelLines[i].generatedSnipers.Count; j++) {
                    levelLines[i].generatedSnipers[j].GetComponent<BaseUnit>().Stun(10.0f);
                }
                for (var j = 0; j < levelLines[i].generatedDrone.Count; j++) {
                    levelLines[i].generatedDrone[j].GetComponent<BaseUnit>().Stun(10.0f);
                }
            }
        }
    }

    /// <summary>
    /// For each friend box on the current level's lines, the game screen shows an arrow with its
    /// picture; pooled friend boxes need a CollectableFBBox component.
    /// </summary>
    public void ActivateFriends() {
        var level = Singleton<GameMaster>.Instance.level;
        for (var i = 0; i < levelLines.Count; i++) {
            if (levelLines[i].level == level) {
                for (var j = 0; j < levelLines[i].generatedFriends.Count; j++) {
                    Singleton<UiManager>.Instance.screenGame.ActivateFriendArrow(levelLines[i].generatedFriends[j].transform.position, levelLines[i].generatedFriends[j].GetComponent<CollectableFBBox>().profilePicture);
                }
            }
        }
    }

    /// <summary>
    /// Settings for one level. height sets the line count (height + 1) and the spawn odds in
    /// CalculateInteractables; the other fields are item quotas, with coins also capping magnets
    /// and bombs also gating time pickups.
    /// </summary>
    [System.Serializable]
    public struct LevelSettings {
        public int height;
        public int coins;
        public int times;
        public int magnets;
        public int bombs;
        public int snipers;
    }
}
