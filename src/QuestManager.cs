/*
 * Builds a list of quests from configured attributes, tracks each quest's progress in counters
 * kept in the shared game settings data, and pays out rewards. Init must run first: it fetches the
 * game settings and then either seeds a fresh save or resizes and loads the saved quest array,
 * which is kept index-aligned with the quest list. Gameplay code raises counters through
 * IncreaseValue or SetValue, and CheckAll marks an active quest completed once its counter reaches
 * the target. Claim pays the reward and calls SetNextQuest, which gives the next locked quest an
 * unlock time and activates the next available quest. Update turns unlock times that have passed
 * into available quests.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class QuestManager : Singleton<QuestManager>
{
    /// <summary>
    /// One Quest is built from each entry, in order, so an entry's index is also its slot in the
    /// saved quest array.
    /// </summary>
    public List<QuestAttributes> questAtts = new List<QuestAttributes>();

    /// <summary>
    /// Init rebuilds this list, and SaveData, LoadData and QuestsResizeCheck all pair quests[i]
    /// with gamesettings.data.quests[i].
    /// </summary>
    public List<Quest> quests;
    public int questCount;
    private GameSettings gamesettings;

    private void Start()
    {
    }

    /// <summary>
    /// Must run before any other member, because it sets gamesettings and creates the quest list
    /// that everything else reads.
    /// </summary>
    public void Init(bool firstStart)
    {
        gamesettings = Singleton<GameSettings>.Instance;

        quests = new List<Quest>();
        foreach (var q in questAtts)
        {
            quests.Add(new Quest(q));
        }


        // On a first start a fresh save array is allocated, and the first five quests get
        // unlockTime 0, the value that Update, SetNextQuest and SetNextUnlockTime treat as
        // available now; the i < quests.Count guard keeps a list of fewer than five quests in
        // range.
        if (firstStart)
        {
            gamesettings.data.quests = new SL_Quest[questAtts.Count];
            for (int i = 0; i < 5; i++)
            {
                if (i < quests.Count)
                {
                    quests[i].unlockTime = 0;
                }
            }
            // Only the first quest starts active; the other available ones wait for SetNextQuest.
            quests[0].IsActive = true;
        }
        else
        {
            // The resize runs before LoadData so that the saved array has one entry per quest when
            // LoadData reads it by index.
            QuestsResizeCheck();
            LoadData();
        }
    }

    /// <summary>
    /// An unlockTime above zero is a Unix time. Once now is past it, the quest becomes available
    /// (0). It is also made active, but only if no quest was active before the loop and none was
    /// activated earlier in the same pass, so each call activates at most one quest.
    /// </summary>
    public void Update()
    {
        bool isActive = false;
        foreach (Quest quest in quests)
        {
            if (quest.IsActive)
            {
                isActive = true;
                break;
            }
        }

        foreach (Quest quest in quests)
        {
            if (quest.unlockTime > 0)
            {
                if ((System.DateTime.UtcNow - Functions.FromUnixTime(quest.unlockTime)).TotalSeconds > 0)
                {
                    quest.unlockTime = 0;
                    if (!isActive)
                    {
                        quest.IsActive = true;
                        isActive = true;
                    }
                    Debug.Log("quest unlocked!");
                }


            }
        }
    }

    /// <summary>
    /// Schedules local notifications: one for each quest that is completed but still active, saying
    /// its reward is unclaimed, and one for a quest that unlocks later. The loop runs from the last
    /// quest down, so the unlock notice goes to the highest-index quest with a future unlock time,
    /// and hasActive then blocks the rest.
    /// </summary>
    public void SetNotifications()
    {
        bool hasActive = false;
        for (int i = quests.Count - 1; i >= 0; i--)
        {
            if (quests[i].IsCompleted && quests[i].IsActive)
            {
                //rewards
                string message = String.Empty;
                // Counts the reward parts already written so that AND goes only between parts;
                // with 2 bombs, 100 coins and 5 money the text is " 2 <BOMBS> <AND> 100 <COINS>
                // <AND> 5 <MONEY>", where each key is localized and lowercased.
                int rewards = 0;
                if (quests[i].QuestAttributes.rewardBombs > 0)
                {
                    // A single bomb uses the BOMB key, and any larger count uses the BOMBS key.
                    if (quests[i].QuestAttributes.rewardBombs == 1)
                    {
                        message += " " + quests[i].QuestAttributes.rewardBombs.ToString() + " " + I2.Loc.ScriptLocalization.Get("BOMB").ToLower();
                        rewards++;
                    }
                    else
                    {
                        message += " " + quests[i].QuestAttributes.rewardBombs.ToString() + " " + I2.Loc.ScriptLocalization.Get("BOMBS").ToLower();
                        rewards++;
                    }

                }

                if (quests[i].QuestAttributes.rewardCoins > 0)
                {
                    if (rewards > 0)
                    {
                        message += " " + I2.Loc.ScriptLocalization.Get("AND").ToLower();
                    }
                    message += " " + quests[i].QuestAttributes.rewardCoins.ToString() + " " + I2.Loc.ScriptLocalization.Get("COINS").ToLower();
                    rewards++;
                }

                if (quests[i].QuestAttributes.rewardMoney > 0)
                {
                    if (rewards > 0)
                    {
                        message += " " + I2.Loc.ScriptLocalization.Get("AND").ToLower();
                    }
                    message += " " + quests[i].QuestAttributes.rewardMoney.ToString() + " " + I2.Loc.ScriptLocalization.Get("MONEY").ToLower();
                }

                Debug.Log(I2.Loc.ScriptLocalization.Get("NOTIF_UNCLAIMED") + message + " " + I2.Loc.ScriptLocalization.Get("NOW").ToLower() + ".");
                Notifications.ScheduleLocalNotificationAndroid(Notifications.NotificationUID(), 30, "BOMB HUNTERS", I2.Loc.ScriptLocalization.Get("NOTIF_UNCLAIMED") + message + " " + I2.Loc.ScriptLocalization.Get("NOW").ToLower() + ".", new Color32(0x01, 0x01, 0x01, 0x01), true, true, true, string.Empty);
                
            }

            // The > 0 test excludes 0 (already available) and -1 (not scheduled yet).
            if (quests[i].unlockTime > 0 && !hasActive)
            {
                TimeSpan sp = Functions.FromUnixTime(quests[i].unlockTime) - System.DateTime.UtcNow;
                // The delay passed on is the whole minutes left, truncated by the long cast: 95.8
                // minutes left gives 95, and 0.5 minutes gives 0.
                if (sp.TotalMinutes > 0)
                {
                    hasActive = true;
                    Debug.Log(I2.Loc.ScriptLocalization.Get("QUEST_AVAILABLE") + ": \"" + quests[i].QuestAttributes.titleLocalized + "\".");
                    Notifications.ScheduleLocalNotificationAndroid(Notifications.NotificationUID(), (long)sp.TotalMinutes,
                        "BOMB HUNTERS",
                        I2.Loc.ScriptLocalization.Get("QUEST_AVAILABLE") + ": \"" + quests[i].QuestAttributes.titleLocalized + "\".",
                        new Color32(0x01, 0x01, 0x01, 0x01), true, true, true, string.Empty
                    );
                }
            }
        }
    }

    /// <summary>
    /// Returns the first active quest's progress as a whole percentage: counter / target × 100,
    /// truncated and capped at 100. A counter of 7 with a target of 20 gives 35, and a counter of
    /// 25 gives 100. Returns 0 when no quest is active.
    /// </summary>
    public int GetCurrentProgress()
    {
        foreach(var quest in quests)
        {
            if (quest.IsActive)
            {
                int result = (int)((float)GetValue(quest.GetType()) / (float)quest.QuestAttributes.target * 100);
                if (result > 100) return 100;
                return result;
            }
        }
        return 0;
    }

    /// <summary>
    /// Counts unlocked quests that are still open, plus completed quests that are still active,
    /// which is the state AfterSuccessfulQuest leaves until Claim.
    /// </summary>
    public int GetCountUnlockedQuest()
    {
        int count = 0;
        foreach (var quest in quests)
        {
            if ((!quest.IsCompleted && quest.IsUnlocked) || (quest.IsCompleted && quest.IsUnlocked && quest.IsActive)) count++;
        }
        return count;
    }

    /// <summary>
    /// Ends the first active, unfinished quest without a reward. It becomes completed and inactive,
    /// which Claim skips, and IsDone stays unset, unlike a quest finished by the Check methods.
    /// </summary>
    public void SkipQuest()
    {
        foreach (var quest in quests)
        {
            if (quest.IsActive && !quest.IsCompleted)
            {
                quest.IsActive = false;
                quest.IsCompleted = true;
                SetNextQuest();
            break;
            }
        }
    }

    public List<Quest> GetAllQuests()
    {
        return quests;
    }

    /// <summary>
    /// Copies the four persisted fields into the save array by index, so data.quests must hold at
    /// least quests.Count entries; writing to disk is left to gamesettings.SaveAll.
    /// </summary>
    public void SaveData()
    {
        for (int i = 0; i < quests.Count; i++)
        {
            gamesettings.data.quests[i].isCompleted = quests[i].IsCompleted;
            gamesettings.data.quests[i].isDone = quests[i].IsDone;
            gamesettings.data.quests[i].isActive = quests[i].IsActive;
            gamesettings.data.quests[i].unlockTime = quests[i].unlockTime;
        }
    }

    /// <summary>
    /// Mirrors SaveData and overwrites whatever state the Quest constructors set, including
    /// unlockTime.
    /// </summary>
    private void LoadData()
    {
        for (int i = 0; i < quests.Count; i++)
        {
            quests[i].IsCompleted = (gamesettings.data.quests[i].isCompleted);
            quests[i].IsDone = (gamesettings.data.quests[i].isDone);
            quests[i].IsActive = (gamesettings.data.quests[i].isActive);
            quests[i].unlockTime = gamesettings.data.quests[i].unlockTime;
        }
    }

    /// <summary>
    /// Array.Resize keeps existing entries up to the new length. Going from 10 saved entries to 12
    /// quests keeps entries 0–9 and fills 10 and 11 with new SL_Quest objects; when the array
    /// shrinks, the tail is dropped and the loop does not run.
    /// </summary>
    private void QuestsResizeCheck()
    {
        if (gamesettings.data.quests.Length != quests.Count)
        {
            var temp = gamesettings.data.quests;
            Array.Resize(ref gamesettings.data.quests, quests.Count);
            for (int i = temp.Length; i < quests.Count; i++)
            {
                gamesettings.data.quests[i] = new SL_Quest();
            }
        }
    }

    /// <summary>
    /// Pays out the first quest that is completed and still active. After adding bombs, coins and
    /// money and refreshing the menu bar, it deactivates the quest, copies quest state into the
    /// save data, saves everything, logs the event, and only then picks the next quest.
    /// </summary>
    public void Claim()
    {
        foreach (var quest in quests)
        {
            if (quest.IsCompleted && quest.IsActive)
            {
                QuestAttributes att = quest.QuestAttributes;
                gamesettings.data.defusedBombs += att.rewardBombs;
                gamesettings.data.coins += att.rewardCoins;
                Singleton<UiManager>.Instance.menuBar.UpdateCoins(true, true);
                gamesettings.data.money += att.rewardMoney;
                Singleton<UiManager>.Instance.menuBar.UpdateMoney(true, true);

                quest.IsCompleted = true;
                quest.IsActive = false;
                SaveData();
                gamesettings.SaveAll();
                Analytics.Instance.logQuestEvent(quest.QuestAttributes.descriptionLocalized, Currency.none, 0);
                SetNextQuest();

                if (gamesettings.data.dialogs.showed_notification == -1)
                {
                    gamesettings.data.dialogs.showed_notification = 0; // First quest claimed (notification dialog enabled)
                }
                break;
            }
        }
    }

    /// <summary>
    /// Leaves IsActive untouched, so a quest finished here stays completed and active, which is the
    /// state Claim and SetNotifications look for.
    /// </summary>
    private void AfterSuccessfulQuest(Quest quest)
    {
        quest.IsCompleted = true;
        quest.IsDone = true;
        Singleton<SocialManager>.Instance.CheckCompletedAchievements();
    }

    /// <summary>
    /// Returns a new list of the quests with a matching type, in list order, or an empty list when
    /// none match.
    /// </summary>
    private List<Quest> GetQuests(Quest.Type type)
    {
        List<Quest> result = new List<Quest>();
        foreach (var quest in quests)
        {
            if (quest != null && quest.GetType() == type) result.Add(quest);
        }

        return result;
    }

    /// <summary>
    /// Moves the chain forward. SetNextUnlockTime first gives one unscheduled quest an unlock time.
    /// Then, if no quest is active, the first quest in list order that is open, inactive and
    /// available (unlockTime 0) is activated. Returns null on every path.
    /// </summary>
    public Quest SetNextQuest()
    {
        SetNextUnlockTime();

        bool allCompleted = true;
        bool isActive = false;
        foreach (Quest quest in quests)
        {
            if (quest.IsActive)
            {
                isActive = true;
                break;
            }
        }

        foreach (var quest in quests)
        {
            if (!quest.IsCompleted && !quest.IsActive && !isActive && quest.unlockTime == 0)
            {
                quest.IsActive = true;
                isActive = true;
            }

            // Any quest left open anywhere in the list clears allCompleted.
            if (!quest.IsCompleted) allCompleted = false;

            // SetValue writes only for a type that has an active, unfinished quest, so this zeroes
            // the counter of whichever quest is now active and open and leaves the counters of
            // other types alone.
            SetValue(quest.GetType(), 0);
        }

        // When every quest is completed, the cycle restarts at index 5: quest 5 becomes active,
        // and quests 5 onward are reopened while quests 0–4 stay completed. This needs at least
        // six quests.
        if (allCompleted)
        {
            Debug.Log("konec");
            quests[5].IsActive = true;
            SetValue(quests[5].GetType(), 0);
            for (int i = 5; i < quests.Count; i++)
            {
                quests[i].IsCompleted = false;
            }
        }
        return null;
    }

    /// <summary>
    /// Schedules at most one quest: the first in list order that is open, inactive and at -1.
    /// Unlock times are chained 120 minutes apart through lastQuestTime. If the stored time has
    /// passed, or none is stored, the new time is now + 120 minutes; otherwise it is the stored
    /// time + 120 minutes. A stored time 30 minutes ahead therefore gives an unlock 150 minutes
    /// from now.
    /// </summary>
    public void SetNextUnlockTime()
    {
        foreach (var quest in quests)
        {
            if (!quest.IsCompleted && !quest.IsActive && quest.unlockTime == -1)
            {
                System.DateTime time = System.DateTime.UtcNow;
                if (gamesettings.data.lastQuestTime > 0)
                {
                    System.DateTime oldTime = Functions.FromUnixTime(gamesettings.data.lastQuestTime);
                    if ((System.DateTime.UtcNow - oldTime).TotalSeconds > 0)
                    {
                        time = time.AddMinutes(120);
                        quest.unlockTime = Functions.ToUnixTime(time);
                        gamesettings.data.lastQuestTime = Functions.ToUnixTime(time);
                    }
                    else
                    {
                        oldTime = oldTime.AddMinutes(120);
                        quest.unlockTime = Functions.ToUnixTime(oldTime);
                        gamesettings.data.lastQuestTime = Functions.ToUnixTime(oldTime);
                    }
                }
                else
                {
                    time = time.AddMinutes(120);
                    quest.unlockTime = Functions.ToUnixTime(time);
                    gamesettings.data.lastQuestTime = Functions.ToUnixTime(time);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Overwrites the counter for a type, but only if an active, unfinished quest of that type
    /// exists; otherwise the call does nothing. If several quests match, the same value is written
    /// once per match.
    /// </summary>
    public void SetValue(Quest.Type type, int value)
    {
        foreach (var quest in quests)
        {
            if (quest != null && quest.GetType() == type && quest.IsActive && !quest.IsCompleted)
            {
                switch (type)
                {
                    case Quest.Type.Moves:
                        gamesettings.data.stats.moves = value;
                        break;
                    case Quest.Type.MovesOneGame:
                        gamesettings.data.stats.movesGame = value;
                        break;
                    case Quest.Type.DefuseOneGame:
                        gamesettings.data.stats.defusGame = value;
                        break;
                    case Quest.Type.MetSnipers:
                        gamesettings.data.stats.metSnipers = value;
                        break;
                    case Quest.Type.MetGrenadiers:
                        gamesettings.data.stats.metGrenadiers = value;
                        break;
                    case Quest.Type.Highscore:
                        gamesettings.data.stats.highscore = value;
                        break;
                    case Quest.Type.CarHit:
                        gamesettings.data.stats.carHit = value;
                        break;
                    case Quest.Type.WaterHit:
                        gamesettings.data.stats.waterHit = value;
                        break;
                    case Quest.Type.SniperHit:
                        gamesettings.data.stats.sniperHit = value;
                        break;
                    case Quest.Type.ExplosionHit:
                        gamesettings.data.stats.explosionHit = value;
                        break;
                    case Quest.Type.MinigameSuccess:
                        gamesettings.data.stats.minigameSuccess = value;
                        break;
                    case Quest.Type.BuyEMP:
                        gamesettings.data.stats.buyEMP = value;
                        break;
                    case Quest.Type.UseFlash:
                        gamesettings.data.stats.useFlash = value;
                        break;
                    case Quest.Type.SaveOrBuyMoney:
                        gamesettings.data.stats.saveOrBuyMoney = value;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Reads the counter for a type; any type not listed returns 0.
    /// </summary>
    private int GetValue(Quest.Type type)
    {
        switch (type)
        {
            case Quest.Type.Moves:
                return gamesettings.data.stats.moves;
            case Quest.Type.MovesOneGame:
                return gamesettings.data.stats.movesGame;
            case Quest.Type.DefuseOneGame:
                return gamesettings.data.stats.defusGame;
            case Quest.Type.MetSnipers:
                return gamesettings.data.stats.metSnipers;
            case Quest.Type.MetGrenadiers:
                return gamesettings.data.stats.metGrenadiers;
            case Quest.Type.Highscore:
                return gamesettings.data.stats.highscore;
            case Quest.Type.CarHit:
                return gamesettings.data.stats.carHit;
            case Quest.Type.WaterHit:
                return gamesettings.data.stats.waterHit;
            case Quest.Type.SniperHit:
                return gamesettings.data.stats.sniperHit;
            case Quest.Type.ExplosionHit:
                return gamesettings.data.stats.explosionHit;
            case Quest.Type.MinigameSuccess:
                return gamesettings.data.stats.minigameSuccess;
            case Quest.Type.BuyEMP:
                return gamesettings.data.stats.buyEMP;
            case Quest.Type.UseFlash:
                return gamesettings.data.stats.useFlash;
            case Quest.Type.SaveOrBuyMoney:
                return gamesettings.data.stats.saveOrBuyMoney;
        }
        return 0;
    }

    /// <summary>
    /// Adds to the counter under the same condition as SetValue. The addition runs once for each
    /// matching quest, so with one active quest of the type the counter grows by value once.
    /// </summary>
    public void IncreaseValue(Quest.Type type, int value)
    {
        foreach (var quest in quests)
        {
            if (quest != null && quest.GetType() == type && quest.IsActive && !quest.IsCompleted)
            {
                switch (type)
                {
                    case Quest.Type.Moves:
                        gamesettings.data.stats.moves += value;
                        break;
                    case Quest.Type.MovesOneGame:
                        gamesettings.data.stats.movesGame += value;
                        break;
                    case Quest.Type.DefuseOneGame:
                        gamesettings.data.stats.defusGame += value;
                        break;
                    case Quest.Type.MetSnipers:
                        gamesettings.data.stats.metSnipers += value;
                        break;
                    case Quest.Type.MetGrenadiers:
                        gamesettings.data.stats.metGrenadiers += value;
                        break;
                    case Quest.Type.Highscore:
                        gamesettings.data.stats.highscore += value;
                        break;
                    case Quest.Type.CarHit:
                        gamesettings.data.stats.carHit += value;
                        break;
                    case Quest.Type.WaterHit:
                        gamesettings.data.stats.waterHit += value;
                        break;
                    case Quest.Type.SniperHit:
                        gamesettings.data.stats.sniperHit += value;
                        break;
                    case Quest.Type.ExplosionHit:
                        gamesettings.data.stats.explosionHit += value;
                        break;
                    case Quest.Type.MinigameSuccess:
                        gamesettings.data.stats.minigameSuccess += value;
                        break;
                    case Quest.Type.BuyEMP:
                        gamesettings.data.stats.buyEMP += value;
                        break;
                    case Quest.Type.UseFlash:
                        gamesettings.data.stats.useFlash += value;
                        break;
                    case Quest.Type.SaveOrBuyMoney:
                        gamesettings.data.stats.saveOrBuyMoney += value;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Runs every type's check; each check can finish at most one quest, and the results are
    /// discarded.
    /// </summary>
    public void CheckAll()
    {
        CheckMoves();
        CheckMovesOneGame();
        CheckDefuseOneGame();
        CheckMetSnipers();
        CheckMetGrenadiers();
        CheckHighscore();
        CheckCarHit();
        CheckWaterHit();
        CheckSniperHit();
        CheckExplosionHit();
        CheckMinigameSuccess();
        CheckBuyEMP();
        CheckUseFlash();
        CheckSaveOrBuyMoney();
    }

    /// <summary>
    /// Finishes the first active, unfinished Moves quest whose counter has reached its target and
    /// returns true, or returns false if none has. The other Check methods follow the same pattern
    /// with their own type and counter.
    /// </summary>
    public bool CheckMoves()
    {
        List<Quest> moves = GetQuests(Quest.Type.Moves);
        foreach (var item in moves)
        {
            if (item != null && !item.IsCompleted && item.IsActive && gamesettings.data.stats.moves >= item.QuestAttributes.target)
            {
                AfterSuccessfulQuest(item);
                return true;
            }
        }
        return false;
    }

    public bool CheckMovesOneGame()
    {
        List<Quest> moves = GetQuests(Quest.Type.MovesOneGame);
        foreach (var item in moves)
        {
            if (item != null && !item.IsCompleted && item.IsActive && gamesettings.data.stats.movesGame >= item.QuestAttributes.target)
            {
                AfterSuccessfulQuest(item);
                return true;
            }
        }
        return false;
    }

    public bool CheckDefuseOneGame()
    {
        List<Quest> defuses = GetQuests(Quest.Type.DefuseOneGame);
        foreach (var item in defuses)
        {
            if (item != null && !item.IsCompleted && item.IsActive && gamesettings.data.stats.defusGame >= item.QuestAttributes.target)
            {
                AfterSuccessfulQuest(item);
                return true;
            }
        }
        return false;
    }

    public bool CheckMetSnipers()
    {
        List<Quest> sniper = GetQuests(Quest.Type.MetSnipers);
        foreach (var item in sniper)
        {
            if (item != null && !item.IsCompleted && item.IsActive && gamesettings.data.stats.metSnipers >= item.QuestAttributes.target)
            {
                AfterSuccessfulQuest(item);
                return true;
            }
        }
        return false;
    }

    public bool CheckMetGrenadiers()
    {
        List<Quest> grenadiers = GetQuests(Quest.Type.MetGrenadiers);
        foreach (var item in grenadiers)
        {
            if (item != null && !item.IsCompleted && item.IsActive && gamesettings.data.stats.metGrenadiers >= item.QuestAttributes.target)
            {
                AfterSuccessfulQuest(item);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The highscore counter compared here changes through SetValue and IncreaseValue only while a
    /// Highscore quest is active and open.
    /// </summary>
    public bool CheckHighscore()
    {
        List<Quest> highscore = GetQuests(Quest.Type.Highscore);
        foreach (var item in highscore)
        {
            if (item != null && !item.IsCompleted && item.IsActive && gamesettings.data.stats.highscore >= item.QuestAttributes.target)
            {
                AfterSuccessfulQuest(item);
                return true;
            }
        }
        return false;
    }

    public bool CheckCarHit()
    {
        List<Quest> car = GetQuests(Quest.Type.CarHit);
        foreach (var item in car)
        {
            if (item != null && !item.IsCompleted && item.IsActive && gamesettings.data.stats.carHit >= item.QuestAttributes.target)
            {
                AfterSuccessfulQuest(item);
                return true;
            }
        }
        return false;
    }

    public bool CheckWaterHit()
    {
        List<Quest> water = GetQuests(Quest.Type.WaterHit);
        foreach (var item in water)
        {
            if (item != null && !item.IsCompleted && item.IsActive && gamesettings.data.stats.waterHit >= item.QuestAttributes.target)
            {
                AfterSuccessfulQuest(item);
                return true;
            }
        }
        return false;
    }

    public bool CheckSniperHit()
    {
        List<Quest> sniper = GetQuests(Quest.Type.SniperHit);
        foreach (var item in sniper)
        {
            if (item != null && !item.IsCompleted && item.IsActive && gamesettings.data.stats.sniperHit >= item.QuestAttributes.target)
            {
                AfterSuccessfulQuest(item);
                return true;
            }
        }
        return false;
    }

    public bool CheckExplosionHit()
    {
        List<Quest> explosion = GetQuests(Quest.Type.ExplosionHit);
        foreach (var item in explosion)
        {
            if (item != null && !item.IsCompleted && item.IsActive && gamesettings.data.stats.explosionHit >= item.QuestAttributes.target)
            {
                AfterSuccessfulQuest(item);
                return true;
            }
        }
        return false;
    }

    public bool CheckMinigameSuccess()
    {
        List<Quest> minigameSuccess = GetQuests(Quest.Type.MinigameSuccess);
        foreach (var item in minigameSuccess)
        {
            if (item != null && !item.IsCompleted && item.IsActive && gamesettings.data.stats.minigameSuccess >= item.QuestAttributes.target)
            {
                AfterSuccessfulQuest(item);
                return true;
            }
        }
        return false;
    }

    public bool CheckBuyEMP()
    {
        List<Quest> buyEMP = GetQuests(Quest.Type.BuyEMP);
        foreach (var item in buyEMP)
        {
            if (item != null && !item.IsCompleted && item.IsActive && gamesettings.data.stats.buyEMP >= item.QuestAttributes.target)
            {
                AfterSuccessfulQuest(item);
                return true;
            }
        }
        return false;
    }

    public bool CheckUseFlash()
    {
        List<Quest> useFlash = GetQuests(Quest.Type.UseFlash);
        foreach (var item in useFlash)
        {
            if (item != null && !item.IsCompleted && item.IsActive && gamesettings.data.stats.useFlash >= item.QuestAttributes.target)
            {
                AfterSuccessfulQuest(item);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The last per-type check, comparing the saveOrBuyMoney counter with the target.
    /// </summary>
    public bool CheckSaveOrBuyMoney()
    {
        List<Quest> saveOrBuy = GetQuests(Quest.Type.SaveOrBuyMoney);
        foreach (var item in saveOrBuy)
        {
            if (item != null && !item.IsCompleted && item.IsActive && gamesettings.data.stats.saveOrBuyMoney >= item.QuestAttributes.target)
            {
                AfterSuccessfulQuest(item);
                return true;
            }
        }
        return false;
    }
}
