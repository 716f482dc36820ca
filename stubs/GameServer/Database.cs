// Stand-in for database_main.php: players, names, scores, leaderboards, redeem codes and friend lists kept in memory, answered in the game's key:value; protocol.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace GameServer
{
	public class Database
	{
		class Player
		{
			public int id, character, score;
			public string secret, name, country = "US", fbid = string.Empty, gcid = string.Empty;
			public HashSet<string> usedCodes = new HashSet<string>();
			public List<string> fbFriends = new List<string>(), gcFriends = new List<string>();
		}

		const int TopCount = 100;

		readonly Dictionary<int, Player> players = new Dictionary<int, Player>();
		readonly Dictionary<string, int[]> redeemCodes;

		public Database(Dictionary<string, int[]> redeemCodes)
		{
			this.redeemCodes = redeemCodes;
		}

		public static Dictionary<string, int[]> LoadRedeemCodes()
		{
			for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
				foreach (string folder in new[] { dir.FullName, Path.Combine(dir.FullName, "stubs", "GameServer") })
					if (File.Exists(Path.Combine(folder, "GameServer.csproj")))
						return File.ReadAllLines(Path.Combine(folder, "redeem_codes.txt")).Select(line => line.Split(',')).Where(f => f.Length == 3)
							.ToDictionary(f => f[0].Trim().ToLower(), f => new[] { int.Parse(f[1]), int.Parse(f[2]) });
			return new Dictionary<string, int[]>();
		}

		public string Answer(Dictionary<string, string> form)
		{
			string Field(string key) => form.TryGetValue(key, out string value) ? value : string.Empty;

			lock (players)
			{
				int.TryParse(Field("pid"), out int pid);
				players.TryGetValue(pid, out Player player);
				bool signedIn = player != null && player.secret == Field("secret");
				if (signedIn)
				{
					player.fbid = Field("fbid");
					player.gcid = Field("gcid");
					int.TryParse(Field("character"), out player.character);
				}

				switch (Field("requestID"))
				{
					case "0":
						if (player == null)
						{
							player = new Player { id = players.Count + 1, secret = Guid.NewGuid().ToString("N").Substring(0, 16), fbid = Field("fbid"), gcid = Field("gcid") };
							player.name = "Hunter" + player.id;
							int.TryParse(Field("character"), out player.character);
							players.Add(player.id, player);
							return "status:success;pid:" + player.id + ";secret:" + player.secret + ";playername:" + player.name + ";country:" + player.country + ";";
						}
						return signedIn ? "status:success;playername:" + player.name + ";country:" + player.country + ";" : "status:login_failed;";

					case "1":
						string name = Field("playerName");
						if (!signedIn)
							return "updateNameStatus:failed;";
						if (name.Length == 0 || name.Length > 15 || !name.All(c => char.IsLetterOrDigit(c) || " _-.".Contains(c)))
							return "updateNameStatus:notvalid;";
						if (players.Values.Any(p => p != player && p.name.Equals(name, StringComparison.OrdinalIgnoreCase)))
							return "updateNameStatus:failed;";
						player.name = name;
						return "updateNameStatus:success;nickname:" + name + ";";

					case "2":
						if (!signedIn || !int.TryParse(Field("score"), out int score))
							return "updateLeaderboardStatus:failed;";
						player.score = Math.Max(player.score, score);
						return "updateLeaderboardStatus:success;";

					case "3":
						return Leaderboards(signedIn ? player : null, Field("fb_friends"));

					case "4":
						string code = Field("code").ToLower();
						if (!signedIn || !redeemCodes.TryGetValue(code, out int[] reward) || !player.usedCodes.Add(code))
							return "rewardCoins:0;rewardMoney:0;";
						return "rewardCoins:" + reward[0] + ";rewardMoney:" + reward[1] + ";";

					case "5":
					case "6":
						if (!signedIn)
							return "status:login_failed;";
						List<string> friends = Field("friends").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
						if (Field("requestID") == "5")
							player.gcFriends = friends;
						else
							player.fbFriends = friends;
						return "status:success;";
				}
				return "status:unknown_request;";
			}
		}

		string Leaderboards(Player me, string fbFriendsField)
		{
			List<Player> ranked = players.Values.Where(p => p.score > 0 || p == me).OrderByDescending(p => p.score).ThenBy(p => p.id).ToList();
			var fbFriends = new HashSet<string>(fbFriendsField.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0));
			var text = new StringBuilder();
			AppendBoard(text, "", ranked, me, false);
			if (me != null)
			{
				fbFriends.UnionWith(me.fbFriends);
				AppendBoard(text, "L", ranked.Where(p => p.country == me.country).ToList(), me, false);
				AppendBoard(text, "F", ranked.Where(p => p == me || fbFriends.Contains(p.fbid) || (p.gcid.Length > 0 && me.gcFriends.Contains(p.gcid))).ToList(), me, true);
			}
			return text.ToString();
		}

		static void AppendBoard(StringBuilder text, string prefix, List<Player> board, Player me, bool withFBID)
		{
			int n = 0;
			for (int i = 0; i < board.Count; i++)
			{
				if (i >= TopCount && board[i] != me)
					continue;
				Player p = board[i];
				text.Append(prefix + "name" + n + ":" + p.name + ";" + prefix + "playerid" + n + ":" + p.id + ";" + prefix + "characterid" + n + ":" + p.character + ";"
					+ prefix + "score" + n + ":" + p.score + ";" + prefix + "rank" + n + ":" + (i + 1) + ";" + prefix + "country" + n + ":" + p.country + ";");
				if (withFBID)
					text.Append(prefix + "fbid" + n + ":" + p.fbid + ";");
				n++;
			}
		}
	}
}
