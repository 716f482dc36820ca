/*
 * Sends form POSTs to a single PHP endpoint for login, nickname changes, score submission,
 * leaderboards, redeem codes and friend sync. Every request coroutine takes the same path.
 * AddRequiredData stamps a request id and the player's identity fields, and the WWW is awaited.
 * RemoveLogsFromPHP then strips PHP notice, warning and error lines, and SplitDataFromRequest
 * turns the remaining "key:value;" text into a dictionary. Results are written into GameSettings
 * data or LeaderboardData, or reported through callbacks. The IE_ methods are coroutines and do
 * nothing unless started with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DatabaseHandler : Singleton<DatabaseHandler> {

	public enum LeaderboardStatus {
		OK,
		Empty
	}

	public enum NicknameStatus {
		OK,
		Failed,
		NotValid,
		NotOK
	}

	public enum RedeemStatus {
		OK,
		AlreadyUsed,
		NotValid
	}

	/// <summary>
	/// Seconds since the last leaderboard fetch. It starts above 60 so the first fetch is never
	/// throttled, and Update adds scaled frame time, so it does not advance while Time.timeScale is
	/// 0.
	/// </summary>
	float timeSinceLeaderboardRequest = 61;

	/// <summary>
	/// The single endpoint; the requestID field sent by AddRequiredData is the only thing that
	/// tells the request kinds apart.
	/// </summary>
	private string playerDataRequestAddr = "https://game-server.example/database_main.php";



	private void Awake() {
		timeSinceLeaderboardRequest = 61;
	}

	private void Update() {
		timeSinceLeaderboardRequest += Time.deltaTime;
	}

	// Request Starting Data
	public IEnumerator IE_RequestStartingData() {
		// Build up request
		WWWForm requestData = new WWWForm();
		// Each coroutine sends a different requestID, from 0 to 6 in the order of the methods
		// below.
		AddRequiredData(ref requestData, 0);

		// Receive request
		WWW request = new WWW(playerDataRequestAddr, requestData);
		yield return request;

		string requestText = RemoveLogsFromPHP(request.text);

		// Parse request
		Dictionary<string, string> receivedData = SplitDataFromRequest(requestText);

		// pid and secret are stored only when both are present, and each save writes settings at
		// once. A non-numeric pid makes int.Parse throw, ending the coroutine before
		// ParsePlayerData runs.
		if (receivedData.ContainsKey("pid") && receivedData.ContainsKey("secret")) {
			SaveUserPid(int.Parse(receivedData["pid"]));
			SaveUserSecret(receivedData["secret"]);

			Debug.Log(receivedData);
		}

		if (receivedData.ContainsKey("status")) {
			if (receivedData["status"] == "success") {
				Debug.Log("Login OK. PlayerID: " + GetUserPid());
			} else if (receivedData["status"] == "login_failed") {
				Debug.Log("LOGIN FAILED");
			}
		}

		// Runs whatever the status value was.
		ParsePlayerData(receivedData);
	}

	// Update Nickname
	public IEnumerator IE_RequestChangePlayername(string playername, System.Action<NicknameStatus> callback) {
		// Check nickname
		if (playername.Length == 0 || playername.Length > 15 || Singleton<GameSettings>.Instance.data.playerName.Equals(playername)) {
			// Checked locally before any request: an empty name, more than 15 characters, or the
			// current name all report NotOK without contacting the server.
			Debug.Log("CHANGE NOT VALID");
			callback(NicknameStatus.NotOK);
			yield break;
		}

		// Build up request
		WWWForm requestData = new WWWForm();
		AddRequiredData(ref requestData, 1);
		requestData.AddField("playerName", playername);

		// Receive request
		WWW request = new WWW(playerDataRequestAddr, requestData);
		yield return request;
		Debug.Log(request.text);

		string requestText = RemoveLogsFromPHP(request.text);

		// Parse request
		Dictionary<string, string> receivedData = SplitDataFromRequest(requestText);

		// Parse received data
		if (receivedData.ContainsKey("updateNameStatus")) {
			// On success the stored name is the server's "nickname" value, not the argument; that
			// key must be present or the lookup throws.
			if (receivedData["updateNameStatus"] == "success") {
				Debug.Log("Change OK. name: " + receivedData["nickname"]);
				Singleton<GameSettings>.Instance.data.playerName = receivedData["nickname"];
				callback(NicknameStatus.OK);
			} else if (receivedData["updateNameStatus"] == "failed") {
				Debug.Log("CHANGE FAILED");
				callback(NicknameStatus.Failed);
			} else if (receivedData["updateNameStatus"] == "notvalid") {
				Debug.Log("CHANGE NOT VALID");
				callback(NicknameStatus.NotValid);
			} else {
				callback(NicknameStatus.NotOK);
			}
		} else {
			// A response without the status key, such as an empty or unparseable body, also maps
			// to NotOK.
			callback(NicknameStatus.NotOK);
		}
	}

	// Leaderboard Update
	public IEnumerator IE_RequestUpdateLeaderboard(int score) {
		// Check score
		if (score == 0) {
			// Only a score of exactly 0 is skipped; negative scores are still sent.
			Debug.Log("SCORE NOT VALID");
			yield break;
		}

		// Build up request
		WWWForm requestData = new WWWForm();
		AddRequiredData(ref requestData, 2);
		requestData.AddField("score", score);

		// Receive request
		WWW request = new WWW(playerDataRequestAddr, requestData);
		yield return request;
		Debug.Log(request.text);

		string requestText = RemoveLogsFromPHP(request.text);

		// Parse request
		Dictionary<string, string> receivedData = SplitDataFromRequest(requestText);

		// Parse received data
		if (receivedData.ContainsKey("updateLeaderboardStatus")) {
			// The result is only logged; callers get no status back.
			if (receivedData["updateLeaderboardStatus"] == "success") {
				Debug.Log("CHANGE SCORE SUCCESSED");
			} else if (receivedData["updateLeaderboardStatus"] == "failed") {
				Debug.Log("CHANGE SCORE FAILED");
			}
		}
	}

	// Leaderboard Request
	public IEnumerator IE_RequestLeaderboard() {
		// Throttle. Example: a call 30 s after the last fetch with 10 cached records returns at
		// once; with an empty cache the fetch goes ahead regardless of time.
		if (timeSinceLeaderboardRequest < 60 && Singleton<LeaderboardData>.Instance.leaderboard.Count > 0) {
			Debug.Log("stop-leaderboard");
			yield break;
		}
		
		Debug.Log("go-leaderboard");
		// Reset before the request, so an overlapping call within 60 s is throttled once any
		// records are cached.
		timeSinceLeaderboardRequest = 0;

		// Build up request
		WWWForm requestData = new WWWForm();
		AddRequiredData(ref requestData, 3);

		
		string friends = string.Empty;
		foreach (var f in Singleton<LeaderboardData>.Instance.fbFriends) {
			// Builds a comma-and-space list with the player's own id last. Example: friends a and
			// b with own id m give "a, b, m"; with no friends, only m is sent.
			friends += f.id + ", ";
		}

		friends += Singleton<FacebookController>.Instance.meID;
		requestData.AddField("fb_friends", friends);

		// Receive request
		WWW request = new WWW(playerDataRequestAddr, requestData);
		yield return request;
		Debug.Log(request.text);

		string requestText = RemoveLogsFromPHP(request.text);

		// Parse request
		Dictionary<string, string> receivedData = SplitDataFromRequest(requestText);

		// Parse received data
		ParseLeaderboardData(receivedData);
	}

	// Redeem Request
	public IEnumerator IE_RedeemCode(string code, System.Action<RedeemStatus> callback) {
		// Check code is valid
		if (code.Length == 0) {
			// An empty code is rejected locally; a null code would throw on Length.
			Debug.Log("NOT VALID");
			callback(RedeemStatus.NotValid);
			yield break;
		}

		if (Singleton<GameSettings>.Instance.data.usedRedeemCodes != null) {
			// Check code wasn't used
			bool wasUsed = false;
			// The match ignores case through ToLower on both sides; the loop keeps scanning after
			// a match without changing the result.
			foreach (var c in Singleton<GameSettings>.Instance.data.usedRedeemCodes) {
				if (c.ToLower().Equals(code.ToLower())) {
					wasUsed = true;
				}
			}

			// Check if is already used
			if (wasUsed) {
				Debug.Log("ALREADY USED");
				callback(RedeemStatus.AlreadyUsed);
				yield break;
			}
		}

		// Build up request
		WWWForm requestData = new WWWForm();
		AddRequiredData(ref requestData, 4);
		requestData.AddField("code", code);

		// Receive request
		WWW request = new WWW(playerDataRequestAddr, requestData);
		yield return request;
		Debug.Log(request.text);

		string requestText = RemoveLogsFromPHP(request.text);

		// Parse request
		Dictionary<string, string> receivedData = SplitDataFromRequest(requestText);

		// Parse received data
		bool reward = false;

		// The whole reward and callback step sits inside this check, so nothing is reported unless
		// the used-code list exists.
		if (Singleton<GameSettings>.Instance.data.usedRedeemCodes != null) {
			if (receivedData.ContainsKey("rewardCoins")) {
				// A code counts as redeemed when at least one reward is positive, and both rewards
				// may apply. Example: rewardCoins:50 with rewardMoney:0 adds 50 coins, records the
				// code and reports OK. A non-numeric value makes int.Parse throw.
				int rewardCoins = int.Parse(receivedData["rewardCoins"]);
				if (rewardCoins > 0) {
					Singleton<GameSettings>.Instance.data.coins += rewardCoins;
					Singleton<UiManager>.Instance.menuBar.UpdateCoins(true, true);
					reward = true;
				}
			}

			if (receivedData.ContainsKey("rewardMoney")) {
				int rewardMoney = int.Parse(receivedData["rewardMoney"]);
				if (rewardMoney > 0) {
					Singleton<GameSettings>.Instance.data.money += rewardMoney;
					Singleton<UiManager>.Instance.menuBar.UpdateMoney(true, true);
					reward = true;
				}
			}

			if (reward) {
				// Stored lowercased, matching how the earlier used-code check compares.
				Singleton<GameSettings>.Instance.data.usedRedeemCodes.Add(code.ToLower());
				Analytics.Instance.logRedeemEvent(code.ToLower());
				callback(RedeemStatus.OK);
			} else {
				callback(RedeemStatus.NotValid);
			}
		}

		// Reached on every path that gets past the request, including NotValid, so settings are
		// written even when nothing changed.
		Singleton<GameSettings>.Instance.SaveAll();
	}

	// Synchronize Google Play Friends
	public IEnumerator IE_SynchronizeGCFriends(Dictionary<string, string> dict) {
		// Build up request
		WWWForm requestData = new WWWForm();
		AddRequiredData(ref requestData, 5);

		// Add extra field
		foreach (KeyValuePair<string, string> keyValue in dict) {
			requestData.AddField(keyValue.Key, keyValue.Value);
		}

		// Receive request
		WWW request = new WWW(playerDataRequestAddr, requestData);
		yield return request;
		Debug.Log(request.text);

		string requestText = RemoveLogsFromPHP(request.text);

		// Parse request
		Dictionary<string, string> receivedData = SplitDataFromRequest(requestText);

		// Refreshes the leaderboard after the sync; that fetch is still subject to the 60-second
		// throttle.
		StartCoroutine(IE_RequestLeaderboard());
	}

	public IEnumerator IE_SynchronizeFBFriends(Dictionary<string, string> dict) {
		// Build up request
		WWWForm requestData = new WWWForm();
		// Same shape as the sync above but with requestID 6, and no leaderboard refresh follows.
		AddRequiredData(ref requestData, 6);

		// Add extra field
		foreach (KeyValuePair<string, string> keyValue in dict) {
			requestData.AddField(keyValue.Key, keyValue.Value);
		}

		// Receive request
		WWW request = new WWW(playerDataRequestAddr, requestData);
		yield return request;
		Debug.Log(request.text);

		string requestText = RemoveLogsFromPHP(request.text);

		// Parse request
		Dictionary<string, string> receivedData = SplitDataFromRequest(requestText);
	}

	/// <summary>
	/// Fields are separated by ';' and key from value by ':'. Any field without exactly one colon
	/// is dropped, including the empty field after a trailing ';' and any value that itself
	/// contains ':'. A repeated key keeps its last value and logs an error. Example:
	/// "status:success;pid:42;" gives {status: success, pid: 42}.
	/// </summary>
	public static Dictionary<string, string> SplitDataFromRequest(string data) {
		Dictionary<string, string> requestDictionary = new Dictionary<string, string>();

		string[] fields = data.Split(';');
		for (int i = 0; i < fields.Length; i++) {
			string[] keyValue = fields[i].Split(':');
			if (keyValue.Length == 2) {
				if (requestDictionary.ContainsKey(keyValue[0])) {
					requestDictionary[keyValue[0]] = keyValue[1];
					Debug.LogError("Warning duplicate key " + keyValue[0] + " ... rewriting.");
				} else {
					requestDictionary.Add(keyValue[0], keyValue[1]);
				}
			}
		}

		return requestDictionary;
	}

	private void AddRequiredData(ref WWWForm form, int requestID) {
		// Every request carries the same block: the action id plus the identity and profile values
		// read from GameSettings.
		form.AddField("requestID", requestID);
		form.AddField("pid", GetUserPid());
		form.AddField("fbid",GetUserFBID());
		form.AddField("gcid",GetUserGCID());
		form.AddField("secret", GetUserSecret());
		form.AddField("udid", ReadUDID());
		form.AddField("platform", GetPlatform());
		form.AddField("character", GetUserCharacter());
		form.AddField("usd_spent",GetUSDSpent());
	}

	private string RemoveLogsFromPHP(string data) {
		// Lines are joined with no separator, so fields must end with ';' across line breaks.
		// Example: "a:1;\nb:2" gives "a:1;b:2", but "a:1\nb:2" gives "a:1b:2", a two-colon field
		// the splitter drops. A data line that merely contains "Error:" is removed too.
		string[] lines = data.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
		string dataWithNoLogs = string.Empty;

		for (int i = 0; i < lines.Length; i++) {
			if (lines[i].Length > 0 && !lines[i].Contains("Notice:") && !lines[i].Contains("Warning:") && !lines[i].Contains("Error:")) {
				dataWithNoLogs += lines[i];
			}
		}

		return dataWithNoLogs;
	}

	private void ParsePlayerData(Dictionary<string, string> receivedData) {
		if (receivedData.ContainsKey("coins")) {
		}
		if (receivedData.ContainsKey("gems")) {
		}
		// Copies the name and country into settings without saving them here.
		if (receivedData.ContainsKey("playername")) {
			Singleton<GameSettings>.Instance.data.playerName = receivedData["playername"];
		}

		if (receivedData.ContainsKey("country")) {
			Singleton<GameSettings>.Instance.data.country = receivedData["country"];
		}
	}

	// PLAYER DATA FROM PREFERENCES

	string GetUserSecret() {
		return Singleton<GameSettings>.Instance.data.playerSecret;
	}

	string GetUserFBID() {
		return Singleton<GameSettings>.Instance.data.playerFBID;
	}

	string GetUserGCID() {
		return Singleton<GameSettings>.Instance.data.playerGCID;
	}

	int GetUserPid() {
		return Singleton<GameSettings>.Instance.data.playerID;
	}

	void SaveUserPid(int pid) {
		Singleton<GameSettings>.Instance.data.playerID = pid;
		Singleton<GameSettings>.Instance.SaveAll();
	}

	void SaveUserSecret(string secret) {
		Singleton<GameSettings>.Instance.data.playerSecret = secret;
		Singleton<GameSettings>.Instance.SaveAll();
	}

	int GetUserCharacter() {
		// If a skin is equipped, the first skin flagged with isEquipped == 1 is mapped to its
		// settings id. When no entry is flagged, or no skin is equipped, the stored
		// characterEquipped is used.
		if (Singleton<SkinPreferences>.Instance.IsSkinEquipped()) {
			for (int index = 0; index < Singleton<GameSettings>.Instance.data.skins.Count; index++) {
				if (Singleton<GameSettings>.Instance.data.skins[index].isEquipped == 1) {
					return Singleton<SkinPreferences>.Instance.GetSettings(Singleton<GameSettings>.Instance.data.skins[index].type).id;
				}
			}
			return Singleton<GameSettings>.Instance.data.characterEquipped;
		} else {
			return Singleton<GameSettings>.Instance.data.characterEquipped;
		}
	}

	int GetUSDSpent() {
		return Singleton<GameSettings>.Instance.data.usdSpent;
	}

	int GetPlatform() {
		return 2;
	}

	public static string ReadUDID() {
		// Unity's per-device identifier, used as the udid field.
		return SystemInfo.deviceUniqueIdentifier;
	}

	private void ParseLeaderboardData(Dictionary<string, string> receivedData) {
		// All three lists are emptied first, so a response without records leaves them empty.
		Singleton<LeaderboardData>.Instance.leaderboard.Clear();
		Singleton<LeaderboardData>.Instance.leaderboardLocal.Clear();
		Singleton<LeaderboardData>.Instance.leaderboardFriend.Clear();

		#region WORLD_LEADERBOARD

		int index = 0;
		// Reads index 0, 1, 2… and stops at the first missing playerid key, so indices must be
		// contiguous: playerid0, playerid1, playerid3 yields two records. Once a playerid is
		// present, the other five keys must exist and parse, or the method throws with the list
		// partly filled.
		while (true) {
			string keyName = "name" + index.ToString();
			string keyPlayerId = "playerid" + index.ToString();
			string keyCharacterId = "characterid" + index.ToString();
			string keyScore = "score" + index.ToString();
			string keyRank = "rank" + index.ToString();
			string keyCountry = "country" + index.ToString();

			if (receivedData.ContainsKey(keyPlayerId)) {
				string pName = receivedData[keyName];
				int pId = int.Parse(receivedData[keyPlayerId]);
				int pCharacterId = int.Parse(receivedData[keyCharacterId]);
				int pScore = int.Parse(receivedData[keyScore]);
				int pRank = int.Parse(receivedData[keyRank]);
				string pCountry = receivedData[keyCountry];

				LeaderboardData.LeaderboardRecord record = new LeaderboardData.LeaderboardRecord();
				record.name = pName;
				record.playerID = pId;
				record.characterID = pCharacterId;
				record.score = pScore;
				record.rank = pRank;
				record.countryCode = pCountry;
				if (pId == GetUserPid()) {
					record.yourScore = true;
				} else {
					record.yourScore = false;
				}
				Singleton<LeaderboardData>.Instance.leaderboard.Add(record);
			} else {
				break;
			}
			index++;
		}

		#endregion

		#region LOCAL_LEADERBOARD

		int indexL = 0;
		while (true) {
			// Same layout as the world list, with every key prefixed "L".
			string keyName = "Lname" + indexL.ToString();
			string keyPlayerId = "Lplayerid" + indexL.ToString();
			string keyCharacterId = "Lcharacterid" + indexL.ToString();
			string keyScore = "Lscore" + indexL.ToString();
			string keyRank = "Lrank" + indexL.ToString();
			string keyCountry = "Lcountry" + indexL.ToString();

			if (receivedData.ContainsKey(keyPlayerId)) {
				string pName = receivedData[keyName];
				int pId = int.Parse(receivedData[keyPlayerId]);
				int pCharacterId = int.Parse(receivedData[keyCharacterId]);
				int pScore = int.Parse(receivedData[keyScore]);
				int pRank = int.Parse(receivedData[keyRank]);
				string pCountry = receivedData[keyCountry];

				LeaderboardData.LeaderboardRecord record = new LeaderboardData.LeaderboardRecord();
				record.name = pName;
				record.playerID = pId;
				record.characterID = pCharacterId;
				record.score = pScore;
				record.rank = pRank;
				record.countryCode = pCountry;
				if (pId == GetUserPid()) {
					record.yourScore = true;
				} else {
					record.yourScore = false;
				}
				Singleton<LeaderboardData>.Instance.leaderboardLocal.Add(record);
			} else {
				break;
			}
			indexL++;
		}

		#endregion

		#region FRIEND_1_LEADERBOARD

		int indexF = 0;
		while (true) {
			// Same layout again with an "F" prefix, plus an Ffbid key used to attach profile
			// pictures.
			string keyName = "Fname" + indexF.ToString();
			string keyPlayerId = "Fplayerid" + indexF.ToString();
			string keyCharacterId = "Fcharacterid" + indexF.ToString();
			string keyScore = "Fscore" + indexF.ToString();
			string keyRank = "Frank" + indexF.ToString();
			string keyCountry = "Fcountry" + indexF.ToString();
			string keyFBID = "Ffbid" + indexF.ToString();

			if (receivedData.ContainsKey(keyPlayerId)) {
				string pName = receivedData[keyName];
				int pId = int.Parse(receivedData[keyPlayerId]);
				int pCharacterId = int.Parse(receivedData[keyCharacterId]);
				int pScore = int.Parse(receivedData[keyScore]);
				int pRank = int.Parse(receivedData[keyRank]);
				string pCountry = receivedData[keyCountry];
				string pFbId = receivedData[keyFBID];

				LeaderboardData.LeaderboardRecord record = new LeaderboardData.LeaderboardRecord();
				record.name = pName;
				record.playerID = pId;
				record.characterID = pCharacterId;
				record.score = pScore;
				record.rank = pRank;
				record.countryCode = pCountry;
				if (pId == GetUserPid()) {
					record.yourScore = true;
				} else {
					record.yourScore = false;
				}

				if (Singleton<FacebookController>.Instance.meID != string.Empty && pFbId.Equals(Singleton<FacebookController>.Instance.meID)) {
					record.profilePicture = Singleton<FacebookController>.Instance.mePicture;
				}

				// Runs after the own-picture check, so a matching friend entry overrides it; if
				// several friends share the id, the last one wins.
				foreach (var fbFriend in Singleton<LeaderboardData>.Instance.fbFriends) {
					if (fbFriend.id.Equals(pFbId)) {
						record.profilePicture = fbFriend.profilePicture;
					}
				}

				Singleton<LeaderboardData>.Instance.leaderboardFriend.Add(record);
			} else {
				break;
			}
			indexF++;
		}

		#endregion

		// Only the Friends view is repopulated automatically, and only while the leaderboard
		// screen is showing.
		if (Singleton<UiManager>.Instance != null && Singleton<UiManager>.Instance.currentScreen == UiManager.Screens.Leaderboards) {
			if (Singleton<UiManager>.Instance.screenLeaderboards.leaderboard == UiScreenLeaderboards.LeaderboardType.Friends) {
				Singleton<UiManager>.Instance.screenLeaderboards.Populate(Singleton<LeaderboardData>.Instance.leaderboardFriend);
			}
		}
	}
}
