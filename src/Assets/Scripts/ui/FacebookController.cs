using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;

public class FacebookController : Singleton<FacebookController>
{
	public string meID { get; private set; } = string.Empty;
	public Sprite mePicture { get; private set; }

	void Start()
	{
		if (!FB.IsInitialized)
		{
			FB.Init(OnInitComplete);
		}
	}

	void OnInitComplete()
	{
		if (FB.IsLoggedIn)
		{
			OnLoggedIn();
		}
	}

	public void Login()
	{
		FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, result =>
		{
			if (FB.IsLoggedIn)
			{
				OnLoggedIn();
			}
		});
	}

	public void LogOut()
	{
		FB.LogOut();
		meID = string.Empty;
		mePicture = null;
		Singleton<LeaderboardData>.Instance.fbFriends.Clear();
		Singleton<GameSettings>.Instance.data.playerFBID = string.Empty;
		RefreshProfile();
	}

	public void Invite()
	{
		FB.AppRequest("Come and defuse bombs with me in Bomb Hunters!", title: "BOMB HUNTERS");
	}

	void OnLoggedIn()
	{
		meID = AccessToken.CurrentAccessToken.UserId;
		Singleton<GameSettings>.Instance.data.playerFBID = meID;
		FB.API("/me/picture?type=square&width=128&height=128", HttpMethod.GET, result =>
		{
			mePicture = ToSprite(result.Texture);
			RefreshProfile();
		});
		FB.API("/me/friends?fields=id,name", HttpMethod.GET, OnFriends);
	}

	void OnFriends(IGraphResult result)
	{
		List<LeaderboardData.SL_FBFriend> friends = Singleton<LeaderboardData>.Instance.fbFriends;
		object data;
		if (result.ResultDictionary == null || !result.ResultDictionary.TryGetValue("data", out data))
		{
			return;
		}
		friends.Clear();
		foreach (Dictionary<string, object> friend in (List<object>)data)
		{
			string id = (string)friend["id"];
			friends.Add(new LeaderboardData.SL_FBFriend { id = id, name = (string)friend["name"] });
			FB.API("/" + id + "/picture?type=square&width=128&height=128", HttpMethod.GET, picture =>
			{
				int index = friends.FindIndex(f => f.id == id);
				if (index >= 0)
				{
					LeaderboardData.SL_FBFriend f = friends[index];
					f.profilePicture = ToSprite(picture.Texture);
					friends[index] = f;
				}
			});
		}

		Dictionary<string, string> dict = new Dictionary<string, string> { { "friends", string.Join(", ", friends.Select(f => f.id)) } };
		StartCoroutine(IE_SynchronizeFriends(dict));
	}

	IEnumerator IE_SynchronizeFriends(Dictionary<string, string> dict)
	{
		yield return Singleton<DatabaseHandler>.Instance.IE_SynchronizeFBFriends(dict);
		Singleton<LeaderboardData>.Instance.leaderboard.Clear();
		yield return Singleton<DatabaseHandler>.Instance.IE_RequestLeaderboard();
		RefreshLeaderboards();
	}

	void RefreshProfile()
	{
		if (Singleton<UiManager>.Instance != null)
		{
			Singleton<UiManager>.Instance.screenProfile.SetFacebookVisual();
		}
	}

	void RefreshLeaderboards()
	{
		if (Singleton<UiManager>.Instance != null && Singleton<UiManager>.Instance.currentScreen == UiManager.Screens.Leaderboards && Singleton<UiManager>.Instance.screenLeaderboards.leaderboard == UiScreenLeaderboards.LeaderboardType.Friends)
		{
			Singleton<UiManager>.Instance.screenLeaderboards.ExecuteToggleFriends();
		}
	}

	Sprite ToSprite(Texture2D texture)
	{
		if (texture == null)
		{
			return null;
		}
		return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}
}
