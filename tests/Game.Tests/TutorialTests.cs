/*
 * Plays stage 1 from a fresh save, where its tutorial runs, and checks that only the pointed moves
 * are taken and that the tutorial ends after its last step; a second test gives stage 1 a star
 * first and finds no tutorial.
 */
using UnityEngine;
using Xunit;

// The tutorial of stage 1 (data/Tutorial): its steps point at (4,5)->(5,5), then (7,4)->(8,4).
public class TutorialTests
{
    static BM_cGameController Gc { get { return MonoSingleton<BM_cGameController>.Instance; } }

    [Fact]
    public void AStepIgnoresACoveredTouchAndPlaysThePointedMove()
    {
        using (Game game = new Game())
        {
            string screen = game.Run("wait 10\ncall UI_DayReward.Close\nwait 1\nclick StageButton(Clone) 1\nwait 8\nshow");
            Assert.Contains("Move the cookie down", screen);
            BM_cCookie covered = Gc.m_acCookie[1, 1];
            // (1,1) to (1,2) is not the pointed move: the cookie stays put and no move is spent.
            game.Run("drag 1 1 1 2\nwait 2");
            Assert.Equal(covered, Gc.m_acCookie[1, 1]);
            Assert.Equal(20, Gc.m_iMoveCnt);

            // the first move alone does not meet the mission: the second step waits to be played
            screen = game.Run("drag 4 5 5 5\nwait 15\nshow");
            // One move spent and the game still running (iGameEnd 0).
            Assert.Equal(19, Gc.m_iMoveCnt);
            Assert.Equal(0, Gc.iGameEnd);
            Assert.Contains("Now line up three", screen);
            game.Run("drag 7 4 8 4\nwait 6");
            // The second pointed move spends another, and with it the tutorial turns off.
            Assert.Equal(18, Gc.m_iMoveCnt);
            Assert.False(MonoSingleton<TutorialControl>.Instance._Use);
        }
    }

    [Fact]
    public void AClearedStageHasNoTutorial()
    {
        using (Game game = new Game())
        {
            game.Run("wait 10\ncall UI_DayReward.Close\nwait 1");
            // The star is set before the stage button is clicked, so the stage is entered as
            // already cleared.
            MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[0].iGetStar = 1;
            string screen = game.Run("click StageButton(Clone) 1\nwait 8\nshow");
            Assert.False(MonoSingleton<TutorialControl>.Instance._Use);
            Assert.DoesNotContain("Move the cookie down", screen);
        }
    }
}
