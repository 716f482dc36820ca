using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine;
using Xunit;

public class ProfileTests : Fixture
{
	static string Toast => Ui.screenNotificationObject.activeInHierarchy ? Ui.screenNotificationText.text : null;

	static string Post(string form)
	{
		using (HttpClient http = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(Environment.GetEnvironmentVariable("http_proxy")) }))
			return http.PostAsync("https://game-server.example/database_main.php", new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result.Content.ReadAsStringAsync().Result;
	}

	static void OtherPlayer(int score, string name = "", int character = 0)
	{
		var p = DatabaseHandler.SplitDataFromRequest(Post("requestID=0"));
		string signIn = "&pid=" + p["pid"] + "&secret=" + p["secret"] + "&character=" + character;
		Post("requestID=2&score=" + score + signIn);
		if (name.Length > 0) Post("requestID=1&playerName=" + name + signIn);
	}

	static void Do(params string[] commands)
	{
		foreach (string c in commands) Program.Run(c);
		Host.Run(0.5f);
	}

	static void Reply(string command)
	{
		Do("wait 3", command);
		Until(() => Toast != null);
	}

	static void SignedIn()
	{
		Boot();
		Until(() => Data.playerID > 0);
	}

	static void FinishRun(int bombs)
	{
		Do("click Play", "wait 2");
		Singleton<GameMaster>.Instance.AddDefusedBomb(bombs);
		Singleton<GameMaster>.Instance.EndGame();
		Host.Run(3);
		Ui.SwitchToScreen(UiManager.Screens.MainMenu);
		Host.Run(1);
	}

	[Fact]
	public void TheFirstStartGetsAnAccountThatTheNextStartKeeps()
	{
		StringWriter log = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(log);
		SignedIn();
		Until(() => log.ToString().Contains("requestID=5"));
		Console.SetOut(stdout);
		int id = Data.playerID;
		Assert.Matches("requestID=5&pid=" + id + "&.* -> status:success;", log.ToString());
		string secret = Data.playerSecret;
		Assert.True(id > 0 && secret.Length > 0);
		Assert.Equal(("Hunter" + id, "US"), (Data.playerName, Data.country));
		Host.Quit();
		Host.Reset();
		Scenes.Register();
		SignedIn();
		Assert.Equal((id, secret, "Hunter" + id), (Data.playerID, Data.playerSecret, Data.playerName));
	}

	[Fact]
	public void EachNicknameChangeGivesItsToast()
	{
		OtherPlayer(1, "Taken");
		SignedIn();
		Do("click Profile", "wait 1");
		Reply("type profileInputField Bob");
		Assert.Equal(("Bob", "Nickname changed", PlayerNameType.own), (Data.playerName, Toast, Data.playerNameType));
		Reply("type profileInputField taken");
		Assert.Equal(("Bob", "This nickname is already taken"), (Data.playerName, Toast));
		Reply("type profileInputField Bob!!");
		Assert.Equal(("Bob", "Nickname contains invalid characters"), (Data.playerName, Toast));
		foreach (string refused in new[] { "", "Bob", "ABCDEFGHIJKLMNOP" })
		{
			Do("wait 3", "type profileInputField " + refused);
			Assert.Equal(("Bob", "Bob", null), (Data.playerName, Ui.screenProfile.profileInputField.text, Toast));
		}
	}

	[Fact]
	public void ARedeemCodeAddsItsRewardOnce()
	{
		SignedIn();
		Do("click Profile", "wait 1");
		Reply("type redeemCodeInputField WELCOME");
		Assert.Equal((700, 8, "Code redeemed"), ((int)Data.coins, (int)Data.money, Toast));
		Assert.Contains("welcome", Data.usedRedeemCodes);
		Reply("type redeemCodeInputField welcome");
		Assert.Equal((700, "Code has already been used"), ((int)Data.coins, Toast));
		Reply("type redeemCodeInputField NOPE");
		Assert.Equal((700, "Code is not valid"), ((int)Data.coins, Toast));
		Reply("type redeemCodeInputField DETONATOR");
		Assert.Equal((700, 33), ((int)Data.coins, (int)Data.money));
		DatabaseHandler.RedeemStatus status = DatabaseHandler.RedeemStatus.OK;
		Singleton<DatabaseHandler>.Instance.StartCoroutine(Singleton<DatabaseHandler>.Instance.IE_RedeemCode("", s => status = s));
		Assert.Equal(DatabaseHandler.RedeemStatus.NotValid, status);
	}

	[Fact]
	public void LeaderboardTabsShowTheServerListsWithTheOwnLineMarked()
	{
		foreach (int score in new[] { 10, 7, 4, 1 }) OtherPlayer(score, character: 10);
		Social.scores.Clear();
		SignedIn();
		FinishRun(2);
		Until(() => System.Text.RegularExpressions.Regex.IsMatch(Post("requestID=3&pid=" + Data.playerID + "&secret=" + Data.playerSecret), "playerid(\\d+):" + Data.playerID + ";characterid\\1:\\d+;score\\1:2;"));
		Assert.Equal(2, Social.scores["highscore"]);
		Host.Run(60);
		Do("click Leaderboard", "wait 1");
		UiScreenLeaderboards board = Ui.screenLeaderboards;
		Until(() => Names().Contains("4.Hunter5"));
		string[] Names() => board.GetComponentsInChildren<UiLeaderboardLine>().Select(l => l.rank.text + l.name.text).ToArray();
		Assert.Equal(new[] { "1.Hunter1", "2.Hunter2", "3.Hunter3", "4.Hunter5", "5.Hunter4" }, Names());
		Assert.Equal("Hunter5", board.scrollContent.GetComponentsInChildren<UiLeaderboardLine>().Single(l => l.background.activeSelf).name.text);
		Do("click RightArrow");
		Assert.True(board.toggleLocal.isOn && !board.toggleGlobal.isOn);
		Assert.Equal(5, Names().Length);
		Do("click ToggleFriends");
		Assert.Equal(new[] { "1.Hunter5" }, Names());
		Assert.True(board.facebookButton.activeSelf);
		Do("click FacebookLogin", "click LeftArrow", "click RightArrow");
		Assert.Equal(UiScreenLeaderboards.LeaderboardType.Friends, board.leaderboard);
		Assert.False(board.facebookButton.activeSelf);
		Do("key Escape", "wait 1", "click Profile", "wait 1", "click Log out");
	}

	[Fact]
	public void FacebookLogInShowsThePictureAndBringsEachFriendsBoxOnceADay()
	{
		Environment.SetEnvironmentVariable("FB_FRIENDS", "Ann,Ben");
		try
		{
			Boot();
			Do("click Profile", "wait 1", "click Log in");
			UiScreenProfile profile = Ui.screenProfile;
			Assert.True(FB.IsLoggedIn && profile.facebookProfileObject.activeSelf && !profile.facebookButtonObject.activeSelf && profile.facebookProfile.sprite != null);
			Assert.Equal(("Log out", "100000000000001"), (profile.facebookButtonText.text, Data.playerFBID));
			Assert.Equal(new[] { "Ann", "Ben" }, Singleton<LeaderboardData>.Instance.fbFriends.Select(f => f.name));
			string[] Boxes() => UnityEngine.Object.FindObjectsOfType<CollectableFBBox>().Select(b => b.name).ToArray();
			foreach (string friend in new[] { "100000000000002", "100000000000003", null })
			{
				Singleton<GroundGeneration>.Instance.GenerateStart();
				Assert.Equal(friend == null ? 0 : 1, Boxes().Length);
				Assert.Equal(friend ?? "100000000000003", Data.visitedFriends.Last().fbid);
			}
			Do("click Log out");
			Assert.False(FB.IsLoggedIn || profile.facebookProfileObject.activeSelf);
			Assert.Equal(("Log in", "", 0), (profile.facebookButtonText.text, Data.playerFBID, Singleton<LeaderboardData>.Instance.fbFriends.Count));
		}
		finally
		{
			Environment.SetEnvironmentVariable("FB_FRIENDS", null);
			FB.LogOut();
		}
	}

	static void FacebookPlayer(string id, string friendID)
	{
		Environment.SetEnvironmentVariable("FB_ID", id);
		Environment.SetEnvironmentVariable("FB_FRIENDS", "Friend");
		Environment.SetEnvironmentVariable("FB_FRIEND_IDS", friendID);
		SignedIn();
	}

	[Fact]
	public void TwoFacebookFriendsSeeEachOtherWithTheirScoresOnTheFriendsTabRightAfterLogIn()
	{
		try
		{
			FacebookPlayer("201", "202");
			Do("click Profile", "wait 1", "click Log in", "key Escape", "wait 1");
			FinishRun(3);
			Host.Quit();
			FB.LogOut();
			Host.Reset();
			Scenes.Register();
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateDirectory(Path.Combine(dataDir, "b")).FullName);
			FacebookPlayer("202", "201");
			Do("click Leaderboard", "wait 1", "click ToggleFriends");
			UiScreenLeaderboards board = Ui.screenLeaderboards;
			Assert.True(board.facebookButton.activeSelf);
			Do("click FacebookLogin");
			Until(() => board.GetComponentsInChildren<UiLeaderboardLine>().Length == 2 && !board.facebookButton.activeSelf);
			Assert.Equal(new[] { "1.Hunter1 3", "2.Hunter2 0" }, board.GetComponentsInChildren<UiLeaderboardLine>().Select(l => l.rank.text + l.name.text + " " + l.highscore.text));
			Assert.False(board.facebookButton.activeSelf);
		}
		finally
		{
			foreach (string setting in new[] { "FB_ID", "FB_FRIENDS", "FB_FRIEND_IDS" }) Environment.SetEnvironmentVariable(setting, null);
			FB.LogOut();
		}
	}

	[Fact]
	public void GooglePlaySignsInAndOutFromTheMenuAndReportsAchievements()
	{
		Social.achievements.Clear();
		Boot();
		UiScreenMainMenu menu = Ui.screenMainMenu;
		Assert.True(menu.googleSocial.activeSelf && Singleton<SocialManager>.Instance.isSignedIn);
		Do("click GoogleSocial");
		Assert.Equal("Log in", menu.googleSocialText.text);
		Singleton<QuestManager>.Instance.quests[0].IsDone = true;
		Singleton<SocialManager>.Instance.CheckCompletedAchievements();
		Assert.Empty(Social.achievements);
		Do("click GoogleSocial");
		Assert.Equal("Log out", menu.googleSocialText.text);
		Singleton<SocialManager>.Instance.CheckCompletedAchievements();
		Assert.Equal(new[] { "quest_0" }, Social.achievements.Keys);
	}

	[Fact]
	public void ICloudPopUpSavesAndLoadsTheProgressAndEscapeClosesItFirst()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		Boot();
		Assert.False(Ui.screenMainMenu.googleSocial.activeSelf);
		Do("click Profile", "wait 1");
		Assert.StartsWith("no active", Program.Run("type redeemCodeInputField WELCOME"));
		Do("click Cloud", "wait 1");
		UiPopUpICloud cloud = UnityEngine.Object.FindObjectOfType<UiPopUpICloud>();
		Assert.Equal("Last save: None", cloud.date.text);
		Assert.False(cloud.loadButton.interactable);
		Do("click Save", "click YES");
		Assert.Contains("status=Saved", Program.Run("show"));
		Do("click Ok", "wait 1");
		Data.coins = 999;
		Do("click Cloud", "wait 1");
		cloud = UnityEngine.Object.FindObjectOfType<UiPopUpICloud>();
		Assert.Equal("Last save: " + Data.saveDate, cloud.date.text);
		Do("click Load", "click YES", "click Ok", "wait 1");
		Assert.Equal(200, (int)Data.coins);
		Do("click Cloud", "wait 1", "key Escape", "wait 1");
		Assert.Null(UnityEngine.Object.FindObjectOfType<UiPopUpICloud>());
		Assert.Equal(UiManager.Screens.Profile, Ui.currentScreen);
		Do("key Escape", "wait 1");
		Assert.Equal(UiManager.Screens.MainMenu, Ui.currentScreen);
	}

	[Fact]
	public void RateUsFollowsTheThirdHighscoreAndThePromptsCallOut()
	{
		Boot();
		FirebaseAnalytics.events.Clear();
		string[] Popups() => FirebaseAnalytics.events.Where(e => e.Key == "popup").Select(e => (string)e.Value[0].value).ToArray();
		for (int run = 1; run <= 4; run++)
		{
			FinishRun(run);
			Assert.Equal(run == 3, UnityEngine.Object.FindObjectOfType<UiPopUpRateUs>() != null);
			if (run == 3) Do("click RateUs", "wait 1");
		}
		Do("key Keypad1", "wait 1", "click Yes", "wait 1");
		Assert.Equal(new[] { "RateUs-Yes", "RateUs-No", "Notification-Yes", "Notification-No" }, Popups());
		StringWriter log = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(log);
		Do("click Profile", "wait 1", "click Email");
		Console.SetOut(stdout);
		Assert.Contains("OpenURL: mailto:", log.ToString());
	}
}
