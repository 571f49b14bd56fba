// Stand-in for Google Play Games (real-time multiplayer): the listener the game implements, and the
// room's participants and invitations.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    // What the service tells the game about a room; the int statuses are CommonErrorStatus values.
    public interface RealTimeMultiplayerListener
    {
        // The friend-picking screen (CreateWithInvitationScreen) closed with this UIStatus.
        void OnPlayerSelectUI(int status);
        // The invitation inbox (AcceptFromInbox) closed with this UIStatus.
        void OnInvitation(int status);
        void OnRoomSetupProgress(int status, float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public class Participant
    {
        internal Participant(string participantId, string displayName)
        {
            ParticipantId = participantId;
            DisplayName = displayName;
        }

        public string ParticipantId { get; }
        public string DisplayName { get; }
    }

    // The opponent's invitation to their room (the host's PeerInvites).
    public class Invitation
    {
        internal Invitation() { }
    }
}
