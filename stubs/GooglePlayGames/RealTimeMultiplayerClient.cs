// Stand-in for Google Play Games (real-time multiplayer): a room that connects the local player with one
// opponent. The service's answers come on a later frame; what the local player sends is kept in Sent, and the
// host hands the opponent's packets in with DeliverFromPeer, their leaving with PeerLeaves and their
// invitations with PeerInvites. No network.
using System;
using System.Collections.Generic;
using GooglePlayGames.Native.Cwrapper;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class RealTimeMultiplayerClient
    {
        const string OpponentId = "player1";
        const string OpponentName = "Opponent";

        // Every packet the local player sent to the opponent, in order.
        public readonly List<byte[]> Sent = new List<byte[]>();

        // Only a test's own call sets it: the opponent acknowledges nothing, so every send to them fails.
        public bool PeerSilent { get; set; }

        readonly List<Invitation> inbox = new List<Invitation>();
        RealTimeMultiplayerListener listener; // the current room's listener; null when there is no room
        bool connected;
        int room; // grows with every room made or left, so that a late step of an old room does nothing

        internal RealTimeMultiplayerClient() { }

        /// <summary>
        /// The counts and variant are ignored: the one opponent always joins, unlike the service,
        /// which matches by them.
        /// </summary>
        public void CreateQuickGame(int minOpponents, int maxOpponents, long variant, RealTimeMultiplayerListener listener)
        {
            OpenRoom(listener, null);
        }

        // The screen picks the one opponent as the friend to invite, who accepts.
        public void CreateWithInvitationScreen(int minOpponents, int maxOpponents, long variant, RealTimeMultiplayerListener listener)
        {
            OpenRoom(listener, delegate { listener.OnPlayerSelectUI((int)CommonErrorStatus.UIStatus.VALID); });
        }

        // The player accepts the oldest invitation, and its room connects; an empty inbox can only be closed.
        public void AcceptFromInbox(RealTimeMultiplayerListener listener)
        {
            if (inbox.Count == 0)
            {
                UnityEngine.Engine.Later(delegate { listener.OnInvitation((int)CommonErrorStatus.UIStatus.ERROR_CANCELED); });
                return;
            }
            inbox.RemoveAt(0);
            OpenRoom(listener, delegate { listener.OnInvitation((int)CommonErrorStatus.UIStatus.VALID); });
        }

        public void GetAllInvitations(Action<Invitation[]> callback)
        {
            Invitation[] invitations = inbox.ToArray();
            UnityEngine.Engine.Later(delegate { callback(invitations); });
        }

        public Participant GetSelf()
        {
            if (!connected) return null;
            return new Participant(PlayGamesPlatform.LocalPlayerId, PlayGamesPlatform.LocalPlayerName);
        }

        public List<Participant> GetConnectedParticipants()
        {
            List<Participant> participants = new List<Participant>();
            if (!connected) return participants;
            participants.Add(GetSelf());
            participants.Add(new Participant(OpponentId, OpponentName));
            participants.Sort((a, b) => string.CompareOrdinal(a.ParticipantId, b.ParticipantId));
            return participants;
        }

        public void SendMessage(bool reliable, string participantId, byte[] data, Action<int> onSent)
        {
            CommonErrorStatus.MultiplayerStatus status = CommonErrorStatus.MultiplayerStatus.ERROR_NOT_CONNECTED;
            if (connected && participantId == OpponentId && data != null && !PeerSilent)
            {
                Sent.Add((byte[])data.Clone());
                status = CommonErrorStatus.MultiplayerStatus.VALID;
            }
            if (onSent != null) UnityEngine.Engine.Later(delegate { onSent((int)status); });
        }

        public void LeaveRoom()
        {
            if (listener == null) return;
            RealTimeMultiplayerListener left = listener;
            listener = null;
            connected = false;
            room++;
            UnityEngine.Engine.Later(delegate { left.OnLeftRoom(); });
        }

        // For the host: a packet from the opponent reaches the room's listener now. False when no room is connected.
        public bool DeliverFromPeer(byte[] data)
        {
            if (!connected) return false;
            listener.OnRealTimeMessageReceived(true, OpponentId, data);
            return true;
        }

        // For the host: the opponent leaves the room. While it is set up they are a participant who left; once
        // connected their peer disconnects too. False when there is no room.
        public bool PeerLeaves()
        {
            if (listener == null) return false;
            bool wasConnected = connected;
            connected = false;
            room++;
            if (wasConnected) listener.OnPeersDisconnected(new string[] { OpponentId });
            if (listener != null) listener.OnParticipantLeft(new Participant(OpponentId, OpponentName));
            return true;
        }

        // For the host: the opponent invites the local player; the invitation waits in the inbox.
        public void PeerInvites()
        {
            inbox.Add(new Invitation());
        }

        // The room connects with the opponent; a screen that opened it closes first.
        void OpenRoom(RealTimeMultiplayerListener roomListener, Action screenClosed)
        {
            listener = roomListener;
            connected = false;
            int number = ++room;
            UnityEngine.Engine.Later(delegate
            {
                if (number != room) return;
                if (screenClosed != null) screenClosed();
                if (number != room) return;
                roomListener.OnRoomSetupProgress((int)CommonErrorStatus.UIStatus.VALID, 50f);
                UnityEngine.Engine.Later(delegate
                {
                    if (number != room) return;
                    connected = true;
                    roomListener.OnPeersConnected(new string[] { OpponentId });
                    if (number != room) return;
                    roomListener.OnRoomConnected(true);
                });
            });
        }
    }
}
