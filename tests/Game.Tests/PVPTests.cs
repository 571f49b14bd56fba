using System.Linq;
using System.Text;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class PVPTests
{
    static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }
    static BattleManager Battle { get { return ISingleton<BattleManager>.Instant; } }

    // What the local game sent the opponent since `from` packets.
    static string[] SentSince(int from)
    {
        // Skips what was sent before `from`, since the platform's Sent list outlives each Game.
        return PlayGamesPlatform.Instance.RealTime.Sent.Skip(from).Select(p => Encoding.UTF8.GetString(p)).ToArray();
    }

    // From a save logged in to Google with 200 gems and the given stage cleared: the lobby's PVP button.
    static void OpenPVP(Game game, int clearedStage)
    {
        game.Run("wait 10\ncall UI_DayReward.Close\nwait 1");
        // Index 9 is stage 10.
        App.sUserInfo.ArrsStageProgress[clearedStage].iGetStar = 1;
        App.sUserInfo.bGoogleLogin = true;
        App.BM_SetUserGem(200);
        game.Restart();
        game.Run("wait 10\ncall BM_cUIController.BTN_PVP\nwait 2");
    }

    // Then the battle button, the room's opponent; their player info and their ready with the three stages load
    // the first PVP stage.
    static void EnterBattle(Game game, int clearedStage)
    {
        OpenPVP(game, clearedStage);
        // With stage 10 not cleared the battle is closed, so the battle click is not made.
        if (clearedStage < 9) return;
        game.Run("click Button_Battle\nwait 3");
        Assert.Equal("player1", Battle._Player1.ID);
        // Packet type 0 gives the opponent's info, type 1 their ready with the three stages; 20 s
        // lets the first stage load.
        game.Run("peer {\"type\":0,\"p\":\"\",\"w\":3,\"l\":1,\"c\":\"us\"}\nwait 1\npeer {\"type\":1,\"stage0\":3,\"stage1\":31,\"stage2\":62}\nwait 20");
    }

    // The battle's result as the next run loads it from the save.
    static void AssertSavedResult(Game game, int gems, int wins, int losses)
    {
        game.Restart();
        game.Run("wait 10");
        Assert.Equal(gems, App.sUserInfo.iGem);
        Assert.Equal(wins, App.sUserInfo.iWinCount);
        Assert.Equal(losses, App.sUserInfo.iLoseCount);
    }

    [Fact]
    public void TheBattleOpensAfterStageTenAndItsPacketsSetTheOpponentAndTheStages()
    {
        using (Game game = new Game())
        {
            // Only stage 9 cleared: a message box and no battle window.
            EnterBattle(game, 8);
            Assert.True(App.bOpenMsgBox);
            Assert.Null(Object.FindObjectOfType<UI_Lobby_PVPDrag>());
        }
        using (Game game = new Game())
        {
            // Counted before entering, as earlier games' packets stay in the list.
            int sent = PlayGamesPlatform.Instance.RealTime.Sent.Count;
            EnterBattle(game, 9);
            Assert.Equal(3, Battle._Player1.WinCount);
            Assert.Equal("us", Battle._Player1.Contry);
            Assert.True(Battle._Player1.Connect && Battle._Player1.Ready);
            // the local player's id orders before player1's: the opponent draws the stages and the local ready names none
            Assert.Contains("{\"type\":1}", SentSince(sent));
            Assert.Equal(new[] { 3, 31, 62 }, Battle._PlayStage);
            Assert.Equal("0_InGame", Host.ActiveScene);
            Assert.Equal(3, MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum);
            // Entering the battle takes 50 gems: 200 - 50 = 150.
            Assert.Equal(150, App.sUserInfo.iGem);

            // Type 2 packets carry the opponent's progress.
            game.Run("peer {\"type\":2,\"PlayStage\":1,\"CurFlower\":2,\"MaxFlower\":3}");
            Assert.Equal(1, Battle._Player1.PlayStage);
            Assert.Equal(2, Battle._Player1.CurFlower);
        }
    }

    [Fact]
    public void ClearingTheThreeStagesSendsTheEndAndTheOpponentsResultSavesTheWin()
    {
        using (Game game = new Game())
        {
            EnterBattle(game, 9);
            int sent = PlayGamesPlatform.Instance.RealTime.Sent.Count;
            // the move breaks two matches, more than the stage's three cookies: the battle moves on by one stage and goes on
            game.Run("drag 1 3 2 3\nwait 15");
            Assert.Equal(BattleManager.State.PlayGame, Battle._State);
            Assert.Equal(31, MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum);
            game.Run("drag 1 3 2 3\nwait 15\ndrag 4 5 5 5\nwait 1");
            // Clearing the third stage sends an end packet (type 3) naming the local player
            // winner.
            Assert.Contains(SentSince(sent), p => p.StartsWith("{\"type\":3,\"winnerid\":\"" + PlayGamesPlatform.LocalPlayerId + "\""));
            game.Run("peer {\"type\":4,\"winnerid\":\"" + PlayGamesPlatform.LocalPlayerId + "\"}\nwait 10");
            Assert.NotNull(Object.FindObjectOfType<UI_Lobby_PVPMatch>());

            // 200 - 50 on entry + 100 for the win = 250.
            AssertSavedResult(game, 250, 1, 0);
        }
    }

    // bAlsoFinished: the local player clears the third stage just after the opponent, before their end arrives;
    // the opponent, who finished first, answers the local end with their result.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AnOpponentWhoFinishesFirstEndsTheBattleInASavedLoss(bool bAlsoFinished)
    {
        using (Game game = new Game())
        {
            EnterBattle(game, 9);
            if (bAlsoFinished) game.Run("drag 1 3 2 3\nwait 15\ndrag 1 3 2 3\nwait 15\ndrag 4 5 5 5\nwait 1");
            int sent = PlayGamesPlatform.Instance.RealTime.Sent.Count;
            string peer = game.Run("peer {\"type\":3,\"winnerid\":\"player1\",\"ticks\":1}\nwait 1"
                + (bAlsoFinished ? "\npeer {\"type\":4,\"winnerid\":\"player1\"}" : string.Empty) + "\nwait 10");
            // The room must still be open when the opponent's packets arrive.
            Assert.DoesNotContain("no PVP room", peer);
            // The local game answers the opponent's end with a result (type 4) naming them winner.
            Assert.Contains("{\"type\":4,\"winnerid\":\"player1\"}", SentSince(sent));
            Assert.Equal(BattleManager.State.EndGame, Battle._State);

            AssertSavedResult(game, 150, 0, 1);
        }
    }

    [Fact]
    public void AnOpponentWhoAcknowledgesNothingIsGivenUpAfterFiveSeconds()
    {
        using (Game game = new Game())
        {
            OpenPVP(game, 9);
            // Restored in finally, since the platform is shared with the tests that follow.
            PlayGamesPlatform.Instance.RealTime.PeerSilent = true;
            try { game.Run("click Button_Battle\nwait 8"); }
            finally { PlayGamesPlatform.Instance.RealTime.PeerSilent = false; }
            // 8 s covers the 5 s wait for an answer.
            Assert.Equal(BattleManager.State.NoConnect, Battle._State);
            Assert.True(App.bOpenMsgBox);
        }
    }

    [Fact]
    public void AnOpponentWhoDropsDuringTheStageEndsTheBattleInASavedWin()
    {
        using (Game game = new Game())
        {
            EnterBattle(game, 9);
            game.Run("peer leave\nwait 10");
            Assert.Equal(BattleManager.State.EndGame, Battle._State);

            AssertSavedResult(game, 250, 1, 0);
        }
    }

    [Fact]
    public void AnInvitationInTheInboxStartsAFriendBattleAndTheFriendLeavingItShowsInTheMatchWindow()
    {
        using (Game game = new Game())
        {
            // Invited before the lobby opens, so its inbox shows one invitation.
            game.Run("peer invite");
            OpenPVP(game, 9);
            Assert.Equal("1", Object.FindObjectOfType<UI_Lobby_PVPFriend>()._InvitationLabel.text);
            game.Run("click Invitation\nwait 3");
            Assert.True(Battle._PVPFriend);
            Assert.Equal("player1", Battle._Player1.ID);

            game.Run("peer leave\nwait 1");
            // Language string 83 is shown when the friend leaves.
            Assert.Equal(App.GetLangString(83), Object.FindObjectOfType<UI_Lobby_PVPMatch>()._LeaveMessageBox.GetComponentInChildren<UILabel>().text);
        }
    }
}
