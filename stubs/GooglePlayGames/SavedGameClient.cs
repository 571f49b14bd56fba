// Stand-in for Google Play Games saved games: each saved game is a file of its name in the signed-in player's
// folder on the service's side (PlayGamesPlatform.PlayerFolder, outside the device's data); answers come on a
// later frame. No network.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public class SavedGameClient
    {
        internal SavedGameClient() { }

        static string PathOf(string name) { return Path.Combine(PlayGamesPlatform.PlayerFolder, "SavedGames", name); }

        // Fails when no one is signed in.
        public void Write(string name, byte[] data, Action<bool> callback)
        {
            bool ok = PlayGamesPlatform.Instance.signedIn;
            if (ok)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(PathOf(name)));
                File.WriteAllBytes(PathOf(name), data);
            }
            Engine.Later(delegate { callback(ok); });
        }

        // Fails when no one is signed in or there is no saved game of that name.
        public void Read(string name, Action<bool, byte[]> callback)
        {
            bool ok = PlayGamesPlatform.Instance.signedIn && File.Exists(PathOf(name));
            byte[] data = ok ? File.ReadAllBytes(PathOf(name)) : null;
            Engine.Later(delegate { callback(ok, data); });
        }
    }
}
