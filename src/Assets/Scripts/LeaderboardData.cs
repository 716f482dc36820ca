/*
 * Holds leaderboard record lists and the fbFriends list in memory; GroundGeneration reads
 * fbFriends to place a friend box. Print logs every record's name and runs from the Inspector
 * context menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardData : Singleton<LeaderboardData> {
    public List<LeaderboardRecord> leaderboard = new List<LeaderboardRecord>();
    public List<LeaderboardRecord> leaderboardLocal = new List<LeaderboardRecord>();
    public List<LeaderboardRecord> leaderboardFriend = new List<LeaderboardRecord>();

    public List<SL_FBFriend> fbFriends = new List<SL_FBFriend>();

    public struct LeaderboardRecord {
        public string name;
        public int playerID;
        public int characterID;
        public int score;
        public int rank;
        public bool yourScore;
        public string countryCode;
        public Sprite profilePicture;
    }

    /// <summary>
    /// GroundGeneration matches id against saved visitedFriends and puts profilePicture on the
    /// friend box.
    /// </summary>
    public struct SL_FBFriend {
        public string id;
        public string name;
        public Sprite profilePicture;
    }

    [ContextMenu("Print")]
    public void Print() {
        foreach (LeaderboardRecord record in leaderboard) {
            Debug.Log(record.name.ToString());
        }
    }
}
