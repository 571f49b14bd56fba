// Stand-in for Google Play Games: the platform object, which here holds only the real-time multiplayer
// client and who the local player is. No network.
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        // The local player as the service knows them (the host may set these before a room is made).
        public static string LocalPlayerId { get; set; } = "player0";
        public static string LocalPlayerName { get; set; } = "Player";

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public RealTimeMultiplayerClient RealTime { get; } = new RealTimeMultiplayerClient();

        PlayGamesPlatform() { }
    }
}
