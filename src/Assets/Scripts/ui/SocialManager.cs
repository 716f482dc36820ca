using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SocialManager : Singleton<SocialManager>
{
	public string leaderboardID;
	public string achievementPrefix;

	public bool isSignedIn { get; private set; }

	void Start()
	{
		SignIn();
	}

	public void SignIn()
	{
		Social.localUser.Authenticate(success =>
		{
			isSignedIn = success;
			RefreshMainMenu();
			if (success)
			{
				Singleton<GameSettings>.Instance.data.playerGCID = Social.localUser.id;
				Social.localUser.LoadFriends(loaded =>
				{
					Dictionary<string, string> dict = new Dictionary<string, string> { { "friends", string.Join(", ", Social.localUser.friends.Select(f => f.id)) } };
					StartCoroutine(IE_SynchronizeFriends(dict));
				});
			}
		});
	}

	IEnumerator IE_SynchronizeFriends(Dictionary<string, string> dict)
	{
		while (Singleton<GameSettings>.Instance.data.playerID == 0)
		{
			yield return null;
		}
		yield return Singleton<DatabaseHandler>.Instance.IE_SynchronizeGCFriends(dict);
	}

	public void SignOut()
	{
		isSignedIn = false;
		RefreshMainMenu();
	}

	void RefreshMainMenu()
	{
		if (Singleton<UiManager>.Instance != null)
		{
			Singleton<UiManager>.Instance.screenMainMenu.SetGoogleSocialVisual();
		}
	}

	public void ReportScoreProgress(int score)
	{
		if (isSignedIn)
		{
			Social.ReportScore(score, leaderboardID, success => Debug.Log("Social: score " + score + " reported: " + success));
		}
	}

	public void CheckCompletedAchievements()
	{
		if (!isSignedIn)
		{
			return;
		}

		List<Quest> quests = Singleton<QuestManager>.Instance.quests;
		for (int i = 0; i < quests.Count; i++)
		{
			if (quests[i].IsDone)
			{
				string achievementID = achievementPrefix + i;
				Social.ReportProgress(achievementID, 100, success => Debug.Log("Social: achievement " + achievementID + " reported: " + success));
			}
		}
	}

	public void ShowAchievements()
	{
		Social.ShowAchievementsUI();
	}

	public void ShowLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}
}
