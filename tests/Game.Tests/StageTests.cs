using System.Linq;
using UnityEngine;
using Xunit;

// Stage 1 of the data: a plain 9 x 9 board (rows and columns 1..9 of an 11 x 11 map), 20 moves.
public class StageTests
{
    static BM_cGameController Gc { get { return MonoSingleton<BM_cGameController>.Instance; } }

    // enters stage 1 with it starred (no tutorial) and waits for the board to settle; a test that
    // plays past the mission (8 cookies) gives it more to collect
    static Game Enter(int collect = 8)
    {
        Game game = new Game();
        game.Run("wait 10\ncall UI_DayReward.Close\nwait 1");
        MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[0].iGetStar = 1;
        game.Run("click StageButton(Clone) 1\nwait 8");
        Gc.m_aiCurMissionCnt[0] = Gc.m_iMaxMissionCnt = collect;
        return game;
    }

    // a board with no three of a kind: colours by (row + 2 col) % 5
    static void Lay()
    {
        for (int r = 1; r <= 9; r++)
            for (int c = 1; c <= 9; c++)
                Set(r, c, (r + 2 * c) % 5 + 1);
    }

    static void Set(int r, int c, int kind) { Gc.m_acCookie[r, c].eMyKind = (BM_eCookieKind)kind; }
    static int Kind(int r, int c) { return Gc.m_acCookie[r, c] == null ? -1 : (int)Gc.m_acCookie[r, c].eMyKind; }

    [Fact]
    public void AStageBoardIsBuiltFromItsData()
    {
        using (Game game = Enter())
        {
            Assert.Equal("0_InGame", Host.ActiveScene);
            Assert.Equal(11, Gc.m_iMapSizeW);
            Assert.Equal(20, Gc.m_iMoveCnt);
            Assert.True(Gc.bPlayGame);
            for (int r = 0; r < 11; r++)
                for (int c = 0; c < 11; c++)
                    Assert.Equal(r >= 1 && r <= 9 && c >= 1 && c <= 9, Gc.m_acCookie[r, c] != null);
        }
    }

    [Fact]
    public void AMatchOfThreeClearsScoresTakesAMoveAndRefills()
    {
        using (Game game = Enter())
        {
            Lay();
            Set(5, 3, 1); Set(5, 4, 1); Set(5, 5, 2); Set(4, 5, 1);
            BM_cCookie moved = Gc.m_acCookie[4, 5];
            game.Run("drag 4 5 5 5\nwait 3");
            Assert.True(Gc.m_iGameScore > 0);
            Assert.Equal(19, Gc.m_iMoveCnt);
            Assert.NotEqual(moved, Gc.m_acCookie[5, 5]);
            Assert.All(Enumerable.Range(1, 9), c => Assert.NotNull(Gc.m_acCookie[5, c]));
        }
    }

    [Fact]
    public void ASwapThatMatchesNothingSwapsBackAndADragOntoAFarCookieDoesNothing()
    {
        using (Game game = Enter())
        {
            Lay();
            int a = Kind(1, 1), b = Kind(1, 2);
            game.Run("drag 1 1 1 2\nwait 3");
            Assert.Equal(a, Kind(1, 1));
            Assert.Equal(b, Kind(1, 2));
            Assert.Equal(20, Gc.m_iMoveCnt);
            game.Run("drag 1 1 3 1\nwait 2");
            Assert.Equal(a, Kind(1, 1));
            Assert.Equal(20, Gc.m_iMoveCnt);
        }
    }

    // A red moved down to (5,5) from (4,5) completes what the test laid; returns the kind made at (5,5)
    static int SwapIn(Game game)
    {
        Set(5, 5, 2); Set(4, 5, 1);
        game.Run("drag 4 5 5 5\nwait 0.6");
        return Kind(5, 5);
    }

    [Fact]
    public void EachSpecialCookieFormsFromItsMatch()
    {
        using (Game game = Enter(99))
        {
            Lay(); Set(5, 3, 1); Set(5, 4, 1); Set(5, 6, 1);
            Assert.Equal((int)BM_eCookieKind.eRED_ROW, SwapIn(game));
            game.Run("wait 3");
            Lay(); Set(3, 5, 1); Set(4, 5, 1); Set(6, 5, 1); Set(5, 4, 1); Set(5, 5, 2);
            game.Run("drag 5 4 5 5\nwait 0.6");
            Assert.Equal((int)BM_eCookieKind.eRED_COL, Kind(5, 5));
            game.Run("wait 3");
            Lay(); Set(5, 3, 1); Set(5, 4, 1); Set(6, 5, 1); Set(7, 5, 1);
            Assert.Equal((int)BM_eCookieKind.eRED_3X3, SwapIn(game));
            game.Run("wait 3");
            Lay(); Set(5, 3, 1); Set(5, 4, 1); Set(5, 6, 1); Set(5, 7, 1);
            Assert.Equal((int)BM_eCookieKind.eRAINBOW, SwapIn(game));
        }
    }

    [Fact]
    public void AStripedCookieInAMatchClearsItsRow()
    {
        using (Game game = Enter(99))
        {
            Lay(); Set(5, 3, 1); Set(5, 4, (int)BM_eCookieKind.eRED_ROW);
            BM_cCookie[] row = Enumerable.Range(1, 9).Select(c => Gc.m_acCookie[5, c]).ToArray();
            SwapIn(game);
            game.Run("wait 2");
            // all but (5,5), whose cookie the swap moved up out of the row
            Assert.All(Enumerable.Range(1, 9).Where(c => c != 5), c => Assert.DoesNotContain(Gc.m_acCookie[5, c], row));
        }
    }

    // A red and a rainbow swapped either way go off as one: the red is the rainbow's partner, not one of the reds it sweeps
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ACookieSwappedWithARainbowGoesOffWithItWhicheverOfTheTwoIsMoved(bool bRainbowMoved)
    {
        using (Game game = Enter(99))
        {
            Lay();
            Set(4, 5, bRainbowMoved ? (int)BM_eCookieKind.eRAINBOW : 1);
            Set(5, 5, bRainbowMoved ? 1 : (int)BM_eCookieKind.eRAINBOW);
            BM_cCookie rainbow = Gc.m_acCookie[bRainbowMoved ? 4 : 5, 5], red = Gc.m_acCookie[bRainbowMoved ? 5 : 4, 5];
            game.Run("drag 4 5 5 5");
            Assert.NotEqual(0, rainbow.m_iShowListIdx);
            Assert.Equal(rainbow.m_iShowListIdx, red.m_iShowListIdx);
            game.Run("wait 6");
            Assert.Equal(19, Gc.m_iMoveCnt);
            Assert.True(Gc.m_iGameScore > 0);
        }
    }

    [Fact]
    public void ACookieFlyingIntoASpecialMatchDoesNotFallWhenTheTileBelowItEmpties()
    {
        using (Game game = Enter())
        {
            Lay();
            Set(3, 7, 1); Set(4, 7, 1); Set(5, 8, 1); Set(5, 9, 1); Set(6, 7, 1);
            Set(5, 7, 2); Set(6, 6, 2); Set(6, 8, 2); Set(6, 5, 3); Set(7, 8, 1); Set(8, 8, 1);
            game.Run("drag 5 7 6 7\nwait 4");
            for (int r = 1; r <= 9; r++)
                for (int c = 1; c <= 9; c++)
                {
                    Assert.False(Gc.m_acCookie[r, c].bMoving);
                    Assert.Equal(new Vector3(c * 74, -r * 74, 0), Gc.m_acCookie[r, c].transform.localPosition);
                }
        }
    }

    [Fact]
    public void MeetingTheMissionEndsInSuccessAndSavesTheStars()
    {
        using (Game game = Enter(1))
        {
            Lay(); Set(5, 3, 1); Set(5, 4, 1);
            Gc.m_iMoveCnt = 1;
            Gc.m_iGameScore = 8000;
            SwapIn(game);
            game.Run("wait 15");
            Assert.Equal(1, Gc.iGameEnd);
            string popup = game.Run("show");
            Assert.Contains("StageSuccess/lbStageText: Stage clear", popup);
            Assert.Contains("lbNextStage: Next stage", popup);
            Assert.Contains("lbRetryStage: Retry", popup);
            Assert.Equal(3, MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[0].iGetStar);

            game.Restart();
            game.Run("wait 10");
            UI_StageButton second = Object.FindObjectsOfType<UI_StageButton>().First(b => b._StageIndex == 1);
            Assert.False(second._LockImg.activeSelf);
        }
    }

    [Fact]
    public void RunningOutOfMovesWithTheMissionUnmetFails()
    {
        using (Game game = Enter(99))
        {
            Lay(); Set(5, 3, 1); Set(5, 4, 1);
            Gc.m_iMoveCnt = 1;
            SwapIn(game);
            game.Run("wait 3");
            Assert.Equal(2, Gc.iGameEnd);
            Assert.True(MonoSingleton<BM_cUI_Ingame>.Instance.goStageFail.activeSelf);
        }
    }
}
