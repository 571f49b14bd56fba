// Stand-in for Google Play Games: the platform object. Sign-in succeeds as the local test player;
// achievements and leaderboards are kept in its own state, and their screens are a log line of what they
// would show; it holds the saved-games and real-time multiplayer clients. Answers come on a later frame.
// No network.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        // The local player as the service knows them (the host may set these before a room is made).
        public static string LocalPlayerId { get; set; } = "player0";
        public static string LocalPlayerName { get; set; } = "Player";

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public RealTimeMultiplayerClient RealTime { get; } = new RealTimeMultiplayerClient();
        public SavedGameClient SavedGame { get; } = new SavedGameClient();

        internal bool signedIn;
        readonly SortedDictionary<string, double> achievements = new SortedDictionary<string, double>(StringComparer.Ordinal); // id -> percent
        readonly SortedDictionary<string, long> scores = new SortedDictionary<string, long>(StringComparer.Ordinal); // board -> the local player's best

        PlayGamesPlatform() { }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            Engine.Later(delegate { callback(true); });
        }

        public void SignOut() { signedIn = false; }

        public string GetUserDisplayName() { return signedIn ? LocalPlayerName : string.Empty; }
        public string GetUserImageUrl() { return signedIn ? "https://example.com/gpgs/" + LocalPlayerId + ".png" : string.Empty; }

        // Progress in percent; it never goes back. Fails when no one is signed in.
        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (signedIn && (!achievements.TryGetValue(achievementId, out double had) || had < progress)) achievements[achievementId] = progress;
            Answer(callback, signedIn);
        }

        // The board keeps the local player's best (highest) score. Fails when no one is signed in.
        public void ReportScore(long score, string leaderboardId, Action<bool> callback)
        {
            if (signedIn && (!scores.TryGetValue(leaderboardId, out long had) || had < score)) scores[leaderboardId] = score;
            Answer(callback, signedIn);
        }

        // The local player's rank on the board: the only player here, so 1 with a score and 0 without.
        public void LoadPlayerRank(string leaderboardId, Action<int> callback)
        {
            int rank = signedIn && scores.ContainsKey(leaderboardId) ? 1 : 0;
            Engine.Later(delegate { callback(rank); });
        }

        public void ShowAchievementsUI()
        {
            List<string> items = new List<string>();
            foreach (KeyValuePair<string, double> a in achievements) items.Add(a.Key + " " + a.Value + "%");
            Debug.Log("[Google Play Games] achievements: " + Shown(items));
        }

        public void ShowLeaderboardUI()
        {
            List<string> items = new List<string>();
            foreach (KeyValuePair<string, long> s in scores) items.Add(s.Key + " #1 " + LocalPlayerName + " " + s.Value);
            Debug.Log("[Google Play Games] leaderboards: " + Shown(items));
        }

        string Shown(List<string> items)
        {
            if (!signedIn) return "(not signed in)";
            return items.Count == 0 ? "(none)" : string.Join(", ", items);
        }

        static void Answer(Action<bool> callback, bool success)
        {
            if (callback != null) Engine.Later(delegate { callback(success); });
        }
    }
}
