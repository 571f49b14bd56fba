// Stand-in for Google Play Games (native wrapper): the status codes the real-time callbacks pass as ints.
// VALID is 1 (BattleManager turns a 0 into 1 before reading it); errors are negative.
namespace GooglePlayGames.Native.Cwrapper
{
    public static class CommonErrorStatus
    {
        public enum UIStatus
        {
            VALID = 1,
            ERROR_CANCELED = -1
        }

        public enum MultiplayerStatus
        {
            VALID = 1,
            ERROR_NOT_CONNECTED = -1
        }
    }
}
