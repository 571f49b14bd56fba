// Stand-in for Google Play Games (real-time multiplayer): a room that connects the local player with one
// opponent. The service's answers come on a later frame; what the local player sends is kept in Sent, and the
// host hands the opponent's packets in with DeliverFromPeer. No network.
using System;
using System.Collections.Generic;
using GooglePlayGames.Native.Cwrapper;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class RealTimeMultiplayerClient
    {
        public const string OpponentId = "player1";
        public const string OpponentName = "Opponent";

        // Every packet the local player sent to the opponent, in order.
        public readonly List<byte[]> Sent = new List<byte[]>();

        RealTimeMultiplayerListener listener; // the current room's listener; null when there is no room
        bool connected;
        int room; // grows with every room made or left, so that a late step of an old room does nothing

        internal RealTimeMultiplayerClient() { }

        public void CreateQuickGame(int minOpponents, int maxOpponents, long variant, RealTimeMultiplayerListener listener)
        {
            OpenRoom(listener, false);
        }

        // The screen picks the one opponent as the friend to invite, who accepts.
        public void CreateWithInvitationScreen(int minOpponents, int maxOpponents, long variant, RealTimeMultiplayerListener listener)
        {
            OpenRoom(listener, true);
        }

        // The inbox is empty: the player can only close it.
        public void AcceptFromInbox(RealTimeMultiplayerListener listener)
        {
            UnityEngine.Engine.Later(delegate { listener.OnInvitation((int)CommonErrorStatus.UIStatus.ERROR_CANCELED); });
        }

        public void GetAllInvitations(Action<Invitation[]> callback)
        {
            UnityEngine.Engine.Later(delegate { callback(new Invitation[0]); });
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
            if (connected && participantId == OpponentId && data != null)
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

        void OpenRoom(RealTimeMultiplayerListener roomListener, bool pickedOnScreen)
        {
            listener = roomListener;
            connected = false;
            int number = ++room;
            UnityEngine.Engine.Later(delegate
            {
                if (number != room) return;
                if (pickedOnScreen) roomListener.OnPlayerSelectUI((int)CommonErrorStatus.UIStatus.VALID);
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
