/*
 * Tracks a daily free loot timer against a time fetched from a web endpoint, and keeps a mixed
 * pick of up to three power-up rewards that is rebuilt every six hours. nextFreeLootTime in the
 * saved settings works as a state: 0 means the loot is free now, 1 means it was claimed and is
 * waiting for the fetched time, and larger values are the next free moment as a Unix timestamp.
 * LoadServerTime sets serverTime and the offset from the local clock, and Update derives
 * remainingTime from them for IsFreeLoot, GetRemainingTime and SetNotifications. The reward lists
 * live in the saved settings, so edits here change stored data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

public class LootManager : Singleton<LootManager>
{
	/// <summary>
	/// Zero means no usable fetched time yet, and that zero blocks the countdown in Update and the
	/// timed free-loot check.
	/// </summary>
	long serverTime;
	TimeSpan remainingTime;
	/// <summary>
	/// The fetched time minus the local clock at fetch time; adding it to DateTime.Now gives an
	/// estimate of the fetched clock's current time.
	/// </summary>
	TimeSpan diffTime;

	float printTime = 1.0f;

	TimeSpan remainingTimeMixReward;

	public LootManager()
	{

	}

	// Use this for initialization
	public void Start()
	{
		// A stored 1 means a claim is waiting for its next free time, so the fetch saves one; a
		// real timestamp only needs the offset.
		if (GameSettings.instance.data.nextFreeLootTime == 1)
		{
			StartCoroutine(LoadServerTime(true));
		}
		else
		if (GameSettings.instance.data.nextFreeLootTime > 1)
		{
			StartCoroutine(LoadServerTime(false));
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if (serverTime != 0 && diffTime.Ticks != 0)
		{
			if (GameSettings.instance.data.nextFreeLootTime > 1)
			{
				// The next free moment minus the corrected now, so a negative result means the
				// wait is over.
				remainingTime = Functions.ConvertFromUnixTimestamp(GameSettings.instance.data.nextFreeLootTime).Subtract(DateTime.Now + diffTime);
			}
		}

		// The remix timer runs on DateTime.UtcNow and the saved settings, so it works even when
		// the time fetch failed.
		remainingTimeMixReward = GameSettings.instance.data.nextLootRewardMixTime - DateTime.UtcNow;
		if (remainingTimeMixReward.TotalSeconds <= 0)
		{
			print("LOOT MANAGER - Mixing rewards");
			RemixAllRewards();
			GameSettings.instance.data.nextLootRewardMixTime = DateTime.UtcNow.AddHours(6);

			// Leaves the storage screen after a remix so it does not keep showing the old rewards.
			if (!UiManager.IsNull && UiManager.instance.currentScreen == UiManager.Screens.Storage)
			{
	            UiManager.instance.SwitchToScreen(UiManager.Screens.MainMenu, 0.3f);
			}
        }
	}

	[ContextMenu("GetRemainingTime")]
	public string GetRemainingTime()
	{
		if (IsFreeLoot())
		{
			return "FREE NOW";
		}
		else
		if (serverTime != 0 && diffTime.Ticks != 0 && remainingTime.TotalSeconds > 0 && rankRewards.Count > 0)
		{
			return Functions.GetTimeFormat(remainingTime);
		}

		return string.Empty;
	}

	public void SetNotifications()
	{
		if (IsFreeLoot())
		{
			Notifications.ScheduleLocalNotificationAndroid(Notifications.NotificationUID(), 60L, "BOMB HUNTERS", ScriptLocalization.Get("NOTIF_FREELOOT1"), new Color32(1, 1, 1, 1), true, true, true, string.Empty);
		}
		else
		{
			long freeLootTimeUNIX = GameSettings.instance.data.nextFreeLootTime;

			// The delay passed here is the remaining whole minutes, truncated by the cast.
			if (freeLootTimeUNIX > 1 && serverTime != 0 && remainingTime.TotalMinutes > 0 && rankRewards.Count > 0)
			{
				Notifications.ScheduleLocalNotificationAndroid(Notifications.NotificationUID(), (long)remainingTime.TotalMinutes, "BOMB HUNTERS", ScriptLocalization.Get("NOTIF_FREELOOT2"), new Color32(1, 1, 1, 1), true, true, true, string.Empty);
			}
		}
	}

	[ContextMenu("IsFreeLoot")]
	public bool IsFreeLoot()
	{
		// free
		long freeLootTimeUNIX = GameSettings.instance.data.nextFreeLootTime;
		
		// Free loot also requires at least one reward in rankRewards, in both the untimed and the
		// timed state.
		if (freeLootTimeUNIX == 0 && rankRewards.Count > 0)
		{
			return true;
		}
		else
		if (freeLootTimeUNIX > 1 && serverTime != 0 && remainingTime.TotalSeconds < 0 && rankRewards.Count > 0)
		{
			return true;
		}

		return false;
	}

	[ContextMenu("GetFree")]
	public void GetFree()
	{
		if (GameSettings.instance.data.nextFreeLootTime == 0)
		{
			if (GameSettings.instance.data.dialogs.showed_notification == -1)
			{
				GameSettings.instance.data.dialogs.showed_notification = 0;
			}

			// Setting the state to 1 marks the loot as claimed until the fetch writes the next
			// timestamp.
			GameSettings.instance.data.nextFreeLootTime = 1;
			StartCoroutine(LoadServerTime(true));
		}
		else
		if (GameSettings.instance.data.nextFreeLootTime > 1)
		{
			GameSettings.instance.data.nextFreeLootTime = 1;
			StartCoroutine(LoadServerTime(true));
		}
	}

	IEnumerator LoadServerTime(bool save)
	{
		WWW data = new WWW("https://time.example/time_in_sec.php");
		yield return data;

		string dataTime = data.text;
		long serverDateTimeInt;
		// A failed parse leaves the value 0, which also leaves serverTime at 0 and skips the save.
		long.TryParse(dataTime, out serverDateTimeInt);

		serverTime = serverDateTimeInt;
		diffTime = Functions.ConvertFromUnixTimestamp(serverTime).Subtract(DateTime.Now);

		if (save && serverDateTimeInt != 0)
		{
			// The next free loot comes 86400 seconds, one day, after the fetched time.
			GameSettings.instance.data.nextFreeLootTime = serverDateTimeInt + 86400;
		}

		yield return null;
	}

	// -------------------------
	// REWARDS
	// -------------------------
	public List<SL_RankReward> rankRewards
	{
		get { return GameSettings.instance.data.rankRewards; }
	}

	public List<SL_RankReward> rankRewardsMixed
	{
		get { return GameSettings.instance.data.rankRewardsMixed; }
	}

	/// <summary>
	/// Removes only the first entry of the given type from each of the two lists.
	/// </summary>
	public void RemoveReward(PowerUp type)
	{
		for (int i = 0; i < rankRewards.Count; i++)
		{
			if (rankRewards[i].powerUpType == type)
			{
				rankRewards.RemoveAt(i);
				break;
			}
		}

		for (int i = 0; i < rankRewardsMixed.Count; i++)
		{
			if (rankRewardsMixed[i].powerUpType == type)
			{
				rankRewardsMixed.RemoveAt(i);
				break;
			}
		}
	}

	public void RemixAllRewards()
	{
		rankRewardsMixed.Clear();
		PopulateMixedRewards();
	}

	/// <summary>
	/// First drops non-power-up entries, then trims surplus entries of each power-up type, counts
	/// the remaining entries per type, and finally picks rewards by count. For example, counts A:3
	/// and B:1 give A first, then A's count falls to 1 on a repeat, and B is added once it is drawn
	/// among the tied types, which leaves [A, B].
	/// </summary>
	public void PopulateMixedRewards()
	{
		// clear non-powerups out;
		for (int i = 0; i < rankRewards.Count; i++)
		{
			if (rankRewards[i].rewardType != RankPreferences.RewardType.PowerUp)
			{
				rankRewards.RemoveAt(i);
				// Steps back after RemoveAt so the entry that slid into index i is not skipped;
				// the same pattern is used with j below.
				i--;
			}
		}

		// clear unnecessary items
		for (int i = 0; i < 11; i++)
		{
			PowerUp type = (PowerUp)i;
			int count = 0;

			for (int j = 0; j < rankRewards.Count; j++)
			{
				if (rankRewards[j].rewardType == RankPreferences.RewardType.PowerUp && rankRewards[j].powerUpType == type)
				{
					List<PowerUpSettings> list = PowerUpManager.instance.GetList(type);
					int index = PowerUpManager.instance.GetPowerUpData(type).index;

					// The running count stops growing at list.Count - 1, and an entry is removed
					// once that count reaches list.Count minus the player's current index for the
					// type.
					if (count < list.Count - 1)
					{
						count++;

						if (count >= (list.Count - index))
						{
							print("UpdateFix v1 deleted unnecessary powerUpReward type:" + type);
							rankRewards.RemoveAt(j);
							j--;
						}
					}
				}
			}
		}

		// summarize reward list
		List<LootRewardSummary> rewardSummary = new List<LootRewardSummary>();
		for (int i = 0; i < rankRewards.Count; i++)
		{
			bool isAdded = false;

			for (int j = 0; j < rewardSummary.Count; j++)
			{
				if (rankRewards[i].powerUpType == rewardSummary[j].type)
				{
					rewardSummary[j].count++;
					isAdded = true;
					break;
				}
			}

			if (!isAdded)
			{
				LootRewardSummary reward = new LootRewardSummary();
				reward.count = 1;
				reward.type = rankRewards[i].powerUpType;
				rewardSummary.Add(reward);
			}
		}

		// all list populated, mix it
		bool run = true;
		while (run)
		{
			// Stops once three rewards are mixed or the mixed list would outgrow rankRewards.
			if (rankRewardsMixed.Count < 3 && rankRewardsMixed.Count <= rankRewards.Count)
			{
				int countBiggest = FindBiggest(rewardSummary);

				// Each pass lowers one type's count whether or not it is added, so the loop ends
				// when every count reaches zero.
				if (countBiggest > 0)
				{
					// get all biggest types
					List<PowerUp> biggestTypes = new List<PowerUp>();
					for (int i = 0; i < rewardSummary.Count; i++)
					{
						if (rewardSummary[i].count == countBiggest && rewardSummary[i].count > 0)
						{
							biggestTypes.Add(rewardSummary[i].type);
						}
					}

					// randomize the list
					Functions.RandomizeList<PowerUp>(biggestTypes, 10);

					// check if there is same type in mixed rewardRanks
					bool add = true;
					for (int i = 0; i < rankRewardsMixed.Count; i++)
					{
						// A type already in the mixed list is not added again; its count is
						// lowered instead and the next pass picks afresh.
						if (rankRewardsMixed[i].powerUpType == biggestTypes[0])
						{
							// found the same types, reduce one of them and run again.
							for (int a = 0; a < rewardSummary.Count; a++)
							{
								if (rewardSummary[a].type == biggestTypes[0])
								{
									rewardSummary[a].count--;
								}
							}
							add = false;
							break;
						}
					}

					if (add)
					{
						// reduce
						for (int a = 0; a < rewardSummary.Count; a++)
						{
							if (rewardSummary[a].type == biggestTypes[0])
							{
								rewardSummary[a].count--;
							}
						}
					
						print("Mix powerUpReward add:" + biggestTypes[0]);
						SL_RankReward rankReward = new SL_RankReward();
						rankReward.powerUpType = biggestTypes[0];
						rankReward.rewardAmount = 0;
						rankReward.rewardType = RankPreferences.RewardType.PowerUp;
						rankRewardsMixed.Add(rankReward);
					}


				}
				else
				{
					// break out of the loop
					run = false;
				}
			}
			else
			{
				run = false;
			}
		}
	}

	/// <summary>
	/// Returns the largest count in the list, or 0 for an empty list or when every count is zero or
	/// less.
	/// </summary>
	int FindBiggest(List<LootRewardSummary> list)
	{
		int temp = 0;
		for (int i = 0; i < list.Count; i++)
		{
			if (temp < list[i].count)
			{
				temp = list[i].count;
			}
		}
		return temp;
	}

	public class LootRewardSummary
	{
		public int count;
		public PowerUp type;
	}
}
