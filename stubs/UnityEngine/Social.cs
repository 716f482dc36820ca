// Stand-in for Unity's UnityEngine.Social: one local player, scores and achievements kept in memory, the native UIs logged.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = Math.Max(score, scores.TryGetValue(board, out long best) ? best : 0);
			callback(true);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			achievements[achievementID] = Math.Max(progress, achievements.TryGetValue(achievementID, out double done) ? done : 0);
			callback(true);
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Social: achievements UI: " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%")));
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Social: leaderboard UI: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
		}
	}
}
