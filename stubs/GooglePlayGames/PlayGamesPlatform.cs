// Stand-in for Google Play Games: the platform object. Sign-in succeeds as the local test player;
// achievements and leaderboard scores are kept on the service's side (PlayerFolder), and their screens are a
// log line of what they would show; it holds the saved-games and real-time multiplayer clients. Answers come
// on a later frame. No network.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        // The local player as the service knows them: the host sets the name (--player), the id is made from it.
        public static string LocalPlayerName { get; set; } = "Player";
        public static string LocalPlayerId { get { return "g_" + LocalPlayerName; } }

        // The service's side, which outlives the device: google/ beside the device's data folder, a folder a player.
        internal static string ServiceFolder { get { return Path.Combine(Path.GetDirectoryName(Path.TrimEndingDirectorySeparator(Path.GetFullPath(Application.persistentDataPath))), "google"); } }
        internal static string PlayerFolder { get { return Path.Combine(ServiceFolder, LocalPlayerId); } }

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public RealTimeMultiplayerClient RealTime { get; } = new RealTimeMultiplayerClient();
        public SavedGameClient SavedGame { get; } = new SavedGameClient();

        internal bool signedIn;
        const string Achievements = "achievements"; // id -> percent
        const string Scores = "scores"; // board -> the player's best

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
            if (signedIn) Raise(Achievements, achievementId, progress);
            Answer(callback, signedIn);
        }

        // The board keeps the local player's best (highest) score. Fails when no one is signed in.
        public void ReportScore(long score, string leaderboardId, Action<bool> callback)
        {
            if (signedIn) Raise(Scores, leaderboardId, score);
            Answer(callback, signedIn);
        }

        // The local player's rank on the board among every player's best: 0 without a score.
        public void LoadPlayerRank(string leaderboardId, Action<int> callback)
        {
            int rank = signedIn ? Rank(leaderboardId) : 0;
            Engine.Later(delegate { callback(rank); });
        }

        // 1 + the players with a better best score; 0 when the local player has none on the board.
        static int Rank(string leaderboardId)
        {
            if (!Read(PlayerFolder, Scores).TryGetValue(leaderboardId, out double best)) return 0;
            string[] players = Directory.Exists(ServiceFolder) ? Directory.GetDirectories(ServiceFolder) : new string[0];
            return 1 + players.Count(p => Read(p, Scores).TryGetValue(leaderboardId, out double other) && other > best);
        }

        public void ShowAchievementsUI()
        {
            List<string> items = new List<string>();
            foreach (KeyValuePair<string, double> a in Read(PlayerFolder, Achievements)) items.Add(a.Key + " " + a.Value + "%");
            Debug.Log("[Google Play Games] achievements: " + Shown(items));
        }

        public void ShowLeaderboardUI()
        {
            List<string> items = new List<string>();
            foreach (KeyValuePair<string, double> s in Read(PlayerFolder, Scores)) items.Add(s.Key + " #" + Rank(s.Key) + " " + LocalPlayerName + " " + s.Value);
            Debug.Log("[Google Play Games] leaderboards: " + Shown(items));
        }

        string Shown(List<string> items)
        {
            if (!signedIn) return "(not signed in)";
            return items.Count == 0 ? "(none)" : string.Join(", ", items);
        }

        // A table of the player's, "key value" a line; a value never goes back.
        static SortedDictionary<string, double> Read(string folder, string table)
        {
            SortedDictionary<string, double> values = new SortedDictionary<string, double>(StringComparer.Ordinal);
            string path = Path.Combine(folder, table);
            if (!File.Exists(path)) return values;
            foreach (string line in File.ReadAllLines(path))
            {
                int space = line.LastIndexOf(' ');
                values[line.Substring(0, space)] = double.Parse(line.Substring(space + 1), CultureInfo.InvariantCulture);
            }
            return values;
        }

        static void Raise(string table, string key, double value)
        {
            SortedDictionary<string, double> values = Read(PlayerFolder, table);
            if (values.TryGetValue(key, out double had) && had >= value) return;
            values[key] = value;
            Directory.CreateDirectory(PlayerFolder);
            File.WriteAllLines(Path.Combine(PlayerFolder, table), values.Select(kv => kv.Key + " " + kv.Value.ToString(CultureInfo.InvariantCulture)));
        }

        static void Answer(Action<bool> callback, bool success)
        {
            if (callback != null) Engine.Later(delegate { callback(success); });
        }
    }
}
