/*
 * Runs a one-on-one real-time match through Google Play Games, or against a local DummyPlayer when
 * _LocalPlay is set. Matchmaking by quick game, friend invite or inbox leads to OnRoomConnected,
 * which records both participant IDs and probes the opponent in ConnectionTest before
 * SendPlayerInfo. A received PlayerInfo triggers Ready, which exchanges the three shared stage
 * numbers. During play, ProcessStage sends progress, and SetEndGame sends a timestamped EndGame
 * that the receiver settles and answers with EndGameResult. Every packet is a JSON object with a
 * numeric "type" sent as UTF-8, and _State gates both sending and receiving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

public class BattleManager : ISingleton<BattleManager>, GooglePlayGames.BasicApi.Multiplayer.RealTimeMultiplayerListener
{
    /// <summary>
    /// Per-player record: _Player0 is the local player and _Player1 the opponent. MaxFlower starts
    /// at 1, so the first ProcessStage call completes a stage unless SetStageInfo raised it.
    /// </summary>
    [System.Serializable]
    public class PlayerInfo
    {
        public string ID;
        public string Name;
        public int WinCount;
        public int LoseCount;
        public string Contry;
        public string PlayerPicUrl;
        public Texture2D PlayerPic;

        public bool Ready;
        public int PlayStage;
        public int CurFlower;
        public int MaxFlower;

        public int GemCount;

        public bool Connect;

        public PlayerInfo()
        {
            PlayStage = 0;
            CurFlower = 0;
            MaxFlower = 1;
            PlayerPicUrl = string.Empty;
            PlayerPic = null;
            Contry = "kr";
            GemCount = 50;
            Connect = false;
        }
    }

    /// <summary>
    /// NoConnect blocks SendMessage and incoming packets. Process packets and SetEndGame act only
    /// in PlayGame.
    /// </summary>
    public enum State
    {
        NoConnect,
        Wait,
        PlayGame,
        EndGame
    }

    /// <summary>
    /// Values travel as numbers in the "type" field, so their order must match on both peers.
    /// </summary>
    public enum PacketType
    {
        PlayerInfo,
        Ready,
        Process,
        EndGame,
        EndGameResult
    }

    public State _State;

    /// <summary>
    /// Three stage numbers both peers use. The peer with the greater ID chooses them in Ready, and
    /// the other copies them on receipt.
    /// </summary>
    public int[] _PlayStage = new int[3];

    public PlayerInfo _Player0 = new PlayerInfo();
    public PlayerInfo _Player1 = new PlayerInfo();

    /// <summary>
    /// Receives packets in place of the network when _LocalPlay is set.
    /// </summary>
    private DummyPlayer _DummyPlayer;

    private bool _LocalPlay = false;

    public bool _PVPFriend = false; // PVP Friend Mode
    /// <summary>
    /// When set, disconnect callbacks report through this UI instead of awarding a win.
    /// </summary>
    public UI_Lobby_PVPMatch _MatchUI;

    public int _InvitationCount = 0;
    public bool _AutoOpen = false;

    /// <summary>
    /// Set by SetPVPInfo. Non-empty means the result was already applied, which makes a later
    /// EndGameResult do nothing.
    /// </summary>
    public string _WinPlayerID = string.Empty;

    #region "Tick"
    private bool _SendTestComplete = false;
    /// <summary>
    /// UTC ticks of the local EndGame packet, 0 if none was sent. Compared with the peer's ticks to
    /// pick the earlier finisher.
    /// </summary>
    private long _EndGameTicks = 0;
    private string _EndGameWinID = string.Empty;
    #endregion

    void Start()
    {
    }

    /// <summary>
    /// Online mode leaves _Player0.ID unset; OnRoomConnected fills it from the participant.
    /// </summary>
    public void CreateLocalInfo()
    {
        if (_LocalPlay)
        {
            _Player0.ID = "player0"; _Player0.Name = "player0";
            _Player0.WinCount = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iWinCount;
            _Player0.LoseCount = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iLoseCount;
            _Player0.Contry = NationalFlag.GetCountryCode();

            _Player1.ID = "player1"; _Player1.Name = "player1";
            _Player1.WinCount = 0;
            _Player1.LoseCount = 0;
            _Player1.Contry = "kr";
        }
        else
        {
            _Player0.Name = MonoSingleton<google>.Instance.GoogleName();
            _Player0.WinCount = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iWinCount;
            _Player0.LoseCount = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iLoseCount;
            _Player0.Contry = NationalFlag.GetCountryCode();
            _Player0.PlayerPicUrl = MonoSingleton<google>.Instance.GooglePicUrl();
            Debug.Log("_Player0.PlayerPicUrl " + _Player0.PlayerPicUrl);
        }
    }

    public void StartGame()
    {
        Debug.Log("StartGame" + _PVPFriend);
        // Friend matches create their room through the invitation flow, so quick matchmaking is
        // skipped.
        if (_PVPFriend) return;
        if (_LocalPlay)
        {
            _State = State.Wait;
            ISingleton<BattleManager>.Instant._Player1.Connect = true;
            // Local mode marks the dummy opponent connected and simulates a successful room
            // connection.
            OnRoomConnected(true);
        }
        else
        {
            _State = State.Wait;

            //(int minOponents, int maxOponents, long variant, RealTimeMultiplayerListener listener)
            PlayGamesPlatform.Instance.RealTime.CreateQuickGame(1, 1, 0, this);
        }
    }

    #region "Friend Invetation"

    public void OnPlayerSelectUI(int status)
    {
        GooglePlayGames.Native.Cwrapper.CommonErrorStatus.UIStatus rs = (GooglePlayGames.Native.Cwrapper.CommonErrorStatus.UIStatus)status;
        Debug.Log("OnPlayerSelectUI" + rs);

        // The invitation count is refreshed whether or not the UI returned a valid selection.
        GetInvitationCount(count => _InvitationCount = count);
        if (rs != GooglePlayGames.Native.Cwrapper.CommonErrorStatus.UIStatus.VALID) return;

        _State = State.Wait;
        _PVPFriend = true;
        MonoSingleton<BM_cUIController>.Instance._PVPPopup.GetComponentInChildren<UI_Lobby_PVPDrag>().ShowMatchUI();
    }

    public void OnInvitation(int status)
    {
        GooglePlayGames.Native.Cwrapper.CommonErrorStatus.UIStatus rs = (GooglePlayGames.Native.Cwrapper.CommonErrorStatus.UIStatus)status;
        Debug.Log("OnInvitation" + rs);

        GetInvitationCount(count => _InvitationCount = count);
        if (rs != GooglePlayGames.Native.Cwrapper.CommonErrorStatus.UIStatus.VALID) return;

        _State = State.Wait;
        _PVPFriend = true;
        MonoSingleton<BM_cUIController>.Instance._PVPPopup.GetComponentInChildren<UI_Lobby_PVPDrag>().ShowMatchUI();
    }

    public void ShowFriendList()
    {
        if (_LocalPlay)
        {
            return;
        }
        else
        {
            PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(1, 1, 0, this);
        }
    }

    public void ShowInvitationList()
    {
        if (_LocalPlay)
        {
            return;
        }
        else
        {
            PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(this);
        }
    }

    /// <summary>
    /// Local mode reports 0 synchronously. Online, the callback fires later with the number of
    /// pending invitations.
    /// </summary>
    public void GetInvitationCount(System.Action<int> callbback)
    {
        if (_LocalPlay)
        {
            callbback(0);
        }
        else
        {
            PlayGamesPlatform.Instance.RealTime.GetAllInvitations((Invitation[] invites) =>
            {
                callbback(invites.Length);
            });
        }
    }
    #endregion

    #region "RealTimeMultiplayerListener"

    public void OnRoomSetupProgress(int status, float percent)
    {
        // Status 0 is mapped to 1 before the cast; the value is only logged.
        if (status == 0) status = 1;
        GooglePlayGames.Native.Cwrapper.CommonErrorStatus.UIStatus rs = (GooglePlayGames.Native.Cwrapper.CommonErrorStatus.UIStatus)status;
        Debug.Log("OnRoomSetupProgress = " + rs);
    }

    public void OnRoomConnected(bool success)
    {
        Debug.Log("OnRoomConnected " + success);

        // Clears end-game bookkeeping from any previous match before the new one.
        _WinPlayerID = string.Empty;
        _EndGameTicks = 0;
        _EndGameWinID = string.Empty;

        if (success)
        {
            if (_LocalPlay)
            {
                SendPlayerInfo();
            }
            else
            {
                Participant p = PlayGamesPlatform.Instance.RealTime.GetSelf();
                _Player0.ID = p.ParticipantId;
                _Player0.PlayStage = 0;
                _Player0.MaxFlower = 1;
                _Player0.CurFlower = 0;
                _Player0.Ready = false;
                // Only the first connected participant other than self is taken as the opponent.
                List<Participant> parts = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
                foreach (Participant pt in parts)
                {
                    if (pt.ParticipantId == _Player0.ID) continue;
                    _Player1.ID = pt.ParticipantId;
                    _Player1.Name = pt.DisplayName;
                    _Player1.WinCount = 0;
                    _Player1.LoseCount = 0;
                    _Player1.PlayerPicUrl = string.Empty;
                    _Player1.PlayerPic = null;
                    _Player1.PlayStage = 0;
                    _Player1.MaxFlower = 1;
                    _Player1.CurFlower = 0;
                    _Player1.Ready = false;
                    break;
                }
                // Player info is sent only after ConnectionTest confirms the opponent can receive.
                StartCoroutine(ConnectionTest());
            }
        }
        else
        {
            // Failure leaves the room and tells the match UI no opponent was found.
            LeaveGame();
            _MatchUI.NotFoundUser();
        }
    }

    private IEnumerator ConnectionTest()
    {
        // fTime adds 0.2 per attempt. Once the sum passes 5, after about 25 attempts, the match is
        // dropped.
        float fTime = 0;
        _SendTestComplete = false;
        byte[] testData = new byte[] { 1 };
        while (!_SendTestComplete)
        {
            fTime += 0.2f;
            if (fTime > 5)
            {
                LeaveGame();
                _MatchUI.NotFoundUser();
                yield break;
            }

            // Sends a reliable 1-byte probe. The callback sets _SendTestComplete on the first
            // VALID status, which ends the loop at its next check.
            PlayGamesPlatform.Instance.RealTime.SendMessage(true, _Player1.ID, testData, (int status) =>
            {
                GooglePlayGames.Native.Cwrapper.CommonErrorStatus.MultiplayerStatus rs = (GooglePlayGames.Native.Cwrapper.CommonErrorStatus.MultiplayerStatus)status;
                if (!_SendTestComplete && rs == GooglePlayGames.Native.Cwrapper.CommonErrorStatus.MultiplayerStatus.VALID) _SendTestComplete = true;
                Debug.Log("SendMessageStat-" + rs);
            });

            yield return new WaitForSeconds(0.2f);
        }
        SendPlayerInfo();
    }

    /// <summary>
    /// Sends the local player's picture URL, record, country and a fixed "1.2". The receiver reads
    /// p, w, l and c.
    /// </summary>
    private void SendPlayerInfo()
    {
        JSONObject msg = new JSONObject();
        msg.AddField("type", (int)PacketType.PlayerInfo);
        msg.AddField("p", _Player0.PlayerPicUrl);
        msg.AddField("w", _Player0.WinCount);
        msg.AddField("l", _Player0.LoseCount);
        msg.AddField("c", _Player0.Contry);
        msg.AddField("v", "1.2");

        SendMessage(msg, _Player1.ID);
    }

    public void SendMessage(JSONObject _packet, string _id)
    {
        Debug.Log("SendMessage" + _packet.Print());
        // Packets are dropped once the state is NoConnect, including after LeaveGame.
        if (_State == State.NoConnect) return;
        if (_LocalPlay)
        {
            _DummyPlayer.SendMessage(_packet);
        }
        else
        {
            var msgData = _packet.Print();
            // Serialized JSON is sent as UTF-8, matching the decode in OnRealTimeMessageReceived.
            byte[] packet = System.Text.Encoding.UTF8.GetBytes(msgData);
            PlayGamesPlatform.Instance.RealTime.SendMessage(true, _id, packet, (int status) =>
            {
                GooglePlayGames.Native.Cwrapper.CommonErrorStatus.MultiplayerStatus rs = (GooglePlayGames.Native.Cwrapper.CommonErrorStatus.MultiplayerStatus)status;
                Debug.Log("SendMessageStat-" + rs);
            });
        }
    }

    public void LeaveGame()
    {
        Debug.Log("LeaveGame");
        // Friend mode is cleared even in local mode.
        _PVPFriend = false;

        if (_LocalPlay)
        {
            return;
        }
        // Setting NoConnect first makes repeated calls leave the room only once.
        if (_State != State.NoConnect)
        {
            _State = State.NoConnect;
            PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        }
    }

    public void OnLeftRoom()
    {
        Debug.Log("OnLeftRoom");

        _Player1.Connect = false;
        _Player1.Ready = false;

        // With a match UI present, the loss of the room is reported there and no result is
        // applied. Otherwise, leaving mid-game counts as a local win.
        if (_MatchUI != null)
        {
            _MatchUI.OnLeftRoom(MonoSingleton<BM_cAppController>.Instance.GetLangString(84));
            return;
        }
        
        if (_State == State.PlayGame)
        {
            _State = State.EndGame;
            SetPVPInfo(true);
            MonoSingleton<BM_cGameController>.Instance.BM_SetShowtime(BM_MIENUM.BOSSCALLSEX.WIN, true);
        }
    }

    public void OnParticipantLeft(Participant participant)
    {
        Debug.Log("OnParticipantLeft" + _PVPFriend);
        _Player1.Connect = false;
        _Player1.Ready = false;
        if (_MatchUI != null)
        {
            // Friend matches report the departure with text 83. Random matches leave and retry
            // matchmaking after 0.5 s by invoking StartGame. Nothing happens here without a match
            // UI.
            if (_PVPFriend) _MatchUI.OnLeftRoom(MonoSingleton<BM_cAppController>.Instance.GetLangString(83));
            else
            {
                LeaveGame();
                Invoke("StartGame", 0.5f);
            }
                
        }
    }

    public void OnPeersConnected(string[] participantIds)
    {
        Debug.Log("OnPeersConnected" + participantIds);
    }

    public void OnPeersDisconnected(string[] participantIds)
    {
        Debug.Log("OnPeersDisconnected" + participantIds);
        _Player1.Connect = false;
        _Player1.Ready = false;

        if (_MatchUI != null)
        {
            _MatchUI.OnLeftRoom(MonoSingleton<BM_cAppController>.Instance.GetLangString(84));
            return;
        }
        if (_State == State.PlayGame)
        {
            _State = State.EndGame;
            SetPVPInfo(true);
            MonoSingleton<BM_cGameController>.Instance.BM_SetShowtime(BM_MIENUM.BOSSCALLSEX.WIN, true);
        }
    }
    #endregion

    #region Proc Packet

    /// <summary>
    /// Dont Direct Call - Used Callback By google
    /// </summary>
    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        Debug.Log("OnRealTimeMessageReceived");
        if (_State == State.NoConnect) return;
        var result = System.Text.Encoding.UTF8.GetString(data);
        JSONObject json = new JSONObject(result);
        Debug.Log("OnRealTimeMessageReceived" + result);

        if (json.HasField("type") == false) return;

        // The numeric "type" field is cast straight to PacketType; values outside the enum fall to
        // default and are ignored.
        PacketType type = (PacketType)(int)json.GetField("type").n;
        switch (type)
        {
            case PacketType.PlayerInfo:
                _Player1.Connect = true;
                _Player1.PlayerPicUrl = json.GetField("p").str;
                _Player1.WinCount = (int)json.GetField("w").n;
                _Player1.LoseCount = (int)json.GetField("l").n;
                _Player1.Contry = json.GetField("c").str;
                // Receiving the opponent's info answers with this side's Ready packet. The picture
                // then loads asynchronously.
                Ready();
                if (_Player1.PlayerPicUrl.Length > 0)
                {
                    StartCoroutine(MonoSingleton<google>.Instance.GetUserPic(_Player1.PlayerPicUrl, (tex) =>
                    {
                        _Player1.PlayerPic = tex;
                    }));
                }
                _MatchUI.OnReadyPlayer1();
                break;

            case PacketType.Ready:
                _Player1.Ready = true;
                _Player1.PlayStage = 0;
                _Player1.MaxFlower = 1;
                _Player1.CurFlower = 0;
                // Only the peer with the smaller ordinal ID takes stage numbers from the packet,
                // mirroring Ready where the greater ID picks them. With IDs "b" and "a", "b" picks
                // and "a" copies.
                if (string.CompareOrdinal(_Player0.ID, _Player1.ID) < 0)
                {
                    _PlayStage[0] = (int)json.GetField("stage0").n;
                    _PlayStage[1] = (int)json.GetField("stage1").n;
                    _PlayStage[2] = (int)json.GetField("stage2").n;
                }

                _MatchUI.OnReadyPlayer1();

                break;

            case PacketType.Process:
                // Progress is ignored outside PlayGame.
                if (_State != State.PlayGame) break;
                _Player1.PlayStage = (int)json.GetField("PlayStage").n;
                _Player1.CurFlower = (int)json.GetField("CurFlower").n;
                _Player1.MaxFlower = (int)json.GetField("MaxFlower").n;
                break;

            case PacketType.EndGame:
                _State = State.EndGame;
                string winnerid = json.GetField("winnerid").str;
                //Tick 동일하면 나중에 보낸 승부 번복
                long ticks = json.GetField("ticks").i;

                // The earlier finisher wins. If this side already sent EndGame with smaller ticks,
                // it keeps its own winner and applies nothing yet. If it sent none (0) or its
                // ticks are equal or later, the peer's winner is applied. Example: A ends at t1
                // and B at t2 > t1. A keeps its winner, while B applies A's winner and echoes it
                // back, and A then applies that.
                if (_EndGameTicks > 0 && _EndGameTicks < ticks)
                {
                    winnerid = _EndGameWinID;
                }
                else
                {
                    SetPVPInfo(winnerid == _Player0.ID);
                    MonoSingleton<BM_cGameController>.Instance.BM_SetShowtime(BM_MIENUM.BOSSCALLSEX.WIN, true);
                }

                JSONObject _packet = new JSONObject();
                _packet.AddField("type", (int)PacketType.EndGameResult);
                _packet.AddField("winnerid", winnerid);
                SendMessage(_packet, _Player1.ID);
                break;

            case PacketType.EndGameResult:
                if (_WinPlayerID != string.Empty) break; // 나중에 끝낸 쪽은 EndGame에서 이미 반영
                string winnID = json.GetField("winnerid").str;
                SetPVPInfo(winnID == _Player0.ID);
                MonoSingleton<BM_cGameController>.Instance.BM_SetShowtime( BM_MIENUM.BOSSCALLSEX.WIN, true);
                break;

            default:
                break;
        }
    }
    #endregion

    /// <summary>
    /// Sets how many ProcessStage calls finish the current stage and restarts the count.
    /// </summary>
    public void SetStageInfo(int _Stage, int _FlowerCount)
    {
        _Player0.PlayStage = _Stage;
        _Player0.MaxFlower = _FlowerCount;
        _Player0.CurFlower = 0;
    }

    public void Ready()
    {
        _Player0.Ready = true;
        _Player0.PlayStage = 0;
        _Player0.MaxFlower = 1;
        _Player0.CurFlower = 0;

        _WinPlayerID = string.Empty;
        _EndGameTicks = 0;
        _EndGameWinID = string.Empty;

        JSONObject msg = new JSONObject();
        msg.AddField("type", (int)PacketType.Ready);

        // The greater ordinal ID picks the stages. Random.Range with ints excludes the maximum, so
        // the values fall in 0–29, 30–59 and 60–89.
        if (string.CompareOrdinal(_Player0.ID, _Player1.ID) > 0)
        {
            _PlayStage[0] = Random.Range(0, 30);
            _PlayStage[1] = Random.Range(30, 60);
            _PlayStage[2] = Random.Range(60, 90);
            msg.AddField("stage0", _PlayStage[0]);
            msg.AddField("stage1", _PlayStage[1]);
            msg.AddField("stage2", _PlayStage[2]);
        }
        SendMessage(msg, _Player1.ID);
    }

    public void ProcessStage()
    {

        // Example after SetStageInfo(1, 3): three calls give CurFlower 1, 2, 3. The third advances
        // to stage 2 and resets the count to 0 of 1.
        _Player0.CurFlower++;

        if (_Player0.CurFlower == _Player0.MaxFlower)
        {
            _Player0.PlayStage++;
            _Player0.CurFlower = 0;
            _Player0.MaxFlower = 1;
            // Reaching stage 3 ends the match as a local win; the Process packet is still sent
            // afterwards.
            if (_Player0.PlayStage == 3)
            {
                SetEndGame(true);
            }
        }

        JSONObject msg = new JSONObject();
        msg.AddField("type", (int)PacketType.Process);
        msg.AddField("PlayStage", _Player0.PlayStage);
        msg.AddField("CurFlower", _Player0.CurFlower);
        msg.AddField("MaxFlower", _Player0.MaxFlower);

        SendMessage(msg, _Player1.ID);
    }

    private void SetPVPInfo(bool _win)
    {
        if (_win)
        {
            _WinPlayerID = _Player0.ID;
            _Player0.WinCount++; _Player1.LoseCount++;
            // A win adds 100 gems to the saved user data and submits the new win count to the
            // battle ranking. A loss only raises the saved loss count. Either way, the file is
            // saved.
            MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem += 100;
            MonoSingleton<BM_cAppController>.Instance.sUserInfo.iWinCount++;
            MonoSingleton<google>.Instance.SummitBattleRank(_Player0.WinCount);
        }
        else
        {
            _WinPlayerID = _Player1.ID;
            _Player1.WinCount++; _Player0.LoseCount++;
            MonoSingleton<BM_cAppController>.Instance.sUserInfo.iLoseCount++;
        }
        MonoSingleton<BM_cAppController>.Instance.SaveFile(null);
    }

    public void SetEndGame(bool _win)
    {
        if (_State != State.PlayGame) return;
        _State = State.EndGame;

        // With the opponent gone, no EndGame packet is sent. Without a match UI, the win is
        // applied at once.
        if (_Player1.Connect == false)
        {
            if (_MatchUI == null)
            {
                SetPVPInfo(true);
                MonoSingleton<BM_cGameController>.Instance.BM_SetShowtime(BM_MIENUM.BOSSCALLSEX.WIN, true);
            }
            return;
        }

        // UTC ticks let the receiving peer decide which side finished first.
        _EndGameTicks = System.DateTime.UtcNow.Ticks;
        _EndGameWinID = (_win) ? _Player0.ID : _Player1.ID;

        JSONObject msg = new JSONObject();
        msg.AddField("type", (int)PacketType.EndGame);
        msg.AddField("winnerid", _EndGameWinID);
        msg.AddField("ticks", _EndGameTicks);

        SendMessage(msg, _Player1.ID);
    }
}
