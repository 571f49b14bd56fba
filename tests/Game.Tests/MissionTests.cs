/*
 * Mission tests: each one enters a stage, lays out a board with no ready matches, then sets up one
 * match and makes it with a drag. Enter stars the earlier stages in the save, restarts and clicks
 * the stage's button, then returns the Game for the caller to dispose. Lay and Set write cookie
 * kinds straight into BM_cGameController.m_acCookie, and MatchInto builds a three-in-a-row on that
 * board. MissionLeft cuts the goal down so that a single match ends the stage.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Stages 2..6 of the data, a stage of each mission kind: 2 saving ducks, 3 ducks and milk, 4 water drops, 5 and 6 bosses
// (stage 5 opens with its talk). Their boards are rows 1..9 (stage 4: 4..9) and columns 1..9 of an 11 x 11 map.
public class MissionTests
{
    static BM_cGameController Gc { get { return MonoSingleton<BM_cGameController>.Instance; } }
    static BM_cUI_Ingame Ui { get { return MonoSingleton<BM_cUI_Ingame>.Instance; } }

    // enters the stage from a save with the stages before it starred
    static Game Enter(int stage)
    {
        Game game = new Game();
        // Closes the daily reward of the first run before the save is changed.
        game.Run("wait 10\ncall UI_DayReward.Close\nwait 1");
        BM_cAppController app = MonoSingleton<BM_cAppController>.Instance;
        // Stars the entries 0 to stage - 2; for example Enter(5) stars indices 0 to 3, which opens
        // button 5.
        for (int i = 0; i < stage - 1; i++)
            app.sUserInfo.ArrsStageProgress[i].iGetStar = 1;
        app.SaveFile();
        game.Restart();
        game.Run("wait 10\nclick StageButton(Clone) " + stage + "\nwait 8");
        return game;
    }

    // a board with no three of a kind: colours by (row + 2 col) % 5 (stage 6 cuts its corners)
    static void Lay(int top = 1)
    {
        // Along a row each step adds 2 mod 5 and along a column it adds 1, so any three cells in a
        // line get different kinds; row 1 columns 1 to 3 gives kinds 4, 1, 3.
        for (int r = top; r <= 9; r++)
            for (int c = 1; c <= 9; c++)
                if (Gc.m_acCookie[r, c] != null)
                    Set(r, c, (r + 2 * c) % 5 + 1);
    }

    /// <summary>
    /// The int is cast straight to BM_eCookieKind; kind 1 is the red that MatchInto lines up.
    /// </summary>
    static void Set(int r, int c, int kind) { Gc.m_acCookie[r, c].eMyKind = (BM_eCookieKind)kind; }

    // a red moved down into (r, c) lines up with the reds laid beside it: those three clear
    static void MatchInto(Game game, int r, int c)
    {
        // For example, MatchInto(game, 5, 5) puts reds at (5, 4), (5, 6) and (4, 5) and kind 2 at
        // (5, 5), then drags (4, 5) down onto (5, 5).
        Set(r, c - 1, 1); Set(r, c + 1, 1); Set(r, c, 2); Set(r - 1, c, 1);
        // Kind 3 on the outer cells keeps colours left by Lay from lengthening the line; the
        // checks keep the columns at 1 or more and 9 or less.
        if (c > 2) Set(r, c - 2, 3);
        if (c < 8) Set(r, c + 2, 3);
        // The drag arguments are row then column: from (r - 1, c) to (r, c).
        game.Run("drag " + (r - 1) + " " + c + " " + r + " " + c + "\nwait 3");
    }

    /// <summary>
    /// The current count of map 0 and the goal get the same value, so one more counted mission
    /// brings the remaining count to 0.
    /// </summary>
    static void MissionLeft(int count) { Gc.m_aiCurMissionCnt[0] = Gc.m_iMaxMissionCnt = count; }

    [Fact]
    public void ADuckFreedFromItsJellyIsSavedAndCountedAndTheLastEndsTheStage()
    {
        using (Game game = Enter(2))
        {
            Assert.Equal(3, Gc.m_iMaxMissionCnt);
            // The match is made at each size-1 duck's tile, with iDuckTileY as the row and
            // iDuckTileX as the column.
            BM_cGameController._sDuckInfo[] ducks = Gc.m_asDuckInfo.Where(d => d.iDuckSize == 1).ToArray();
            Lay();
            MatchInto(game, ducks[0].iDuckTileY, ducks[0].iDuckTileX);
            Assert.Equal(2, Gc.m_aiCurMissionCnt[0]);
            // One saved duck turns exactly one mission slot's icon to the Ingame_sun_04 sprite.
            Assert.Single(Ui.arrgoMissionSlotSet, s => s != null && s.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<UISprite>().spriteName == "Ingame_sun_04");

            MissionLeft(1);
            Lay();
            MatchInto(game, ducks[1].iDuckTileY, ducks[1].iDuckTileX);
            game.Run("wait 5");
            Assert.Equal(1, Gc.iGameEnd);
        }
    }

    [Fact]
    public void MilkLetThroughItsJellyWallSpreadsOverTheDucksAndEndsTheStage()
    {
        using (Game game = Enter(3))
        {
            Assert.Equal(3, Gc.m_iMaxMissionCnt);
            // Milk (i3K_1) starts at (8, 5) and has not yet reached (5, 5).
            Assert.True(Gc.m_asTile[8, 5].i3K_1 > 0);
            Assert.Equal(0, Gc.m_asTile[5, 5].i3K_1);
            // the wall is jelly of two: two matches let the milk through
            Lay();
            MatchInto(game, 6, 5);
            Lay();
            MatchInto(game, 6, 5);
            game.Run("wait 10");
            Assert.True(Gc.m_asTile[5, 5].i3K_1 > 0);
            Assert.All(Gc.m_asDuckInfo.Where(d => d.iDuckSize > 0), d => Assert.True(d.bSave));
            Assert.Equal(0, Gc.m_aiCurMissionCnt[0]);
            Assert.Equal(1, Gc.iGameEnd);
        }
    }

    [Fact]
    public void AWaterDropFallingIntoTheGateIsCountedAndTheLastEndsTheStage()
    {
        using (Game game = Enter(4))
        {
            Assert.Equal(3, Gc.m_iMaxMissionCnt);
            Lay(4);
            // The match at row 9 clears (9, 5), which lies under the drop at (8, 5).
            Set(8, 5, (int)BM_eCookieKind.WATERDROP);
            MatchInto(game, 9, 6);
            Assert.Equal(2, Gc.m_aiCurMissionCnt[0]);

            MissionLeft(1);
            Lay(4);
            Set(8, 5, (int)BM_eCookieKind.WATERDROP);
            MatchInto(game, 9, 6);
            game.Run("wait 5");
            Assert.Equal(1, Gc.iGameEnd);
        }
    }

    [Fact]
    public void ABossLosesLifeToMatchedPlainCookiesAndNotToSpecialOnes()
    {
        using (Game game = Enter(5))
        {
            game.Run("click Button_Skip\nwait 6");
            // One three-cookie match takes the boss from 60 to 57, 1 per cookie.
            Assert.Equal(60, Gc.sIngameBossChar.iBossMaxGage);
            Lay();
            MatchInto(game, 5, 5);
            Assert.Equal(57, Gc.sIngameBossChar.iBossGage);

            // A special row cookie cleared through DieCookie leaves the gage at 57.
            Set(2, 2, (int)BM_eCookieKind.eRED_ROW);
            Gc.DieCookie((int)BM_eCookieState.DEL_NORMAL, Gc.m_acCookie[2, 2]);
            game.Run("wait 3");
            Assert.Equal(57, Gc.sIngameBossChar.iBossGage);
        }
    }

    [Fact]
    public void TheBossUsingItsSkillAfterThreeMovesShowsItsSmoke()
    {
        using (Game game = Enter(5))
        {
            game.Run("click Button_Skip\nwait 6");
            for (int i = 0; i < 3; i++)
            {
                Lay();
                MatchInto(game, 5, 5);
            }
            UITexture smoke = null;
            // Polls for up to 2 s (100 steps of 0.02 s) until a texture whose name starts with
            // Smoke appears.
            for (int i = 0; i < 100 && smoke == null; i++)
            {
                game.Run("wait 0.02");
                smoke = Object.FindObjectsOfType<UITexture>().FirstOrDefault(t => t.name.StartsWith("Smoke"));
            }
            Assert.NotNull(smoke);
            Assert.Equal(BM_eCharAnimState.eSKILL, smoke.GetComponentInParent<BM_cAnimCharacter>().eCharAnimState);
            // The texture name is c000_1_ followed by the object's lowercased name.
            Assert.Equal("c000_1_" + smoke.name.ToLower(), smoke.mainTexture?.name);
        }
    }

    [Fact]
    public void TheBossLosingItsLastLifeEndsTheStageInSuccess()
    {
        using (Game game = Enter(6))
        {
            game.Run("wait 6");
            // Gage 3 is exactly one match's damage, and with 2 moves left the boss dies before the
            // moves run out.
            Gc.sIngameBossChar.iBossGage = 3;
            Gc.m_iMoveCnt = 2;
            Lay();
            MatchInto(game, 5, 5);
            Assert.True(Gc.m_bBossDie);
            game.Run("wait 10");
            Assert.Equal(1, Gc.iGameEnd);
            Assert.Contains("StageSuccess", game.Run("show"));
        }
    }

    [Fact]
    public void AStageWithTalkLinesShowsThemBeforeItsReadyPopupAndSkipGoesStraightToIt()
    {
        using (Game game = Enter(5))
        {
            Assert.True(Ui.cIngameTalk.gameObject.activeSelf);
            Assert.False(Ui.goMissionReady.activeSelf);
            Assert.Contains("Talk/lbText: You came into my castle!", game.Run("show"));
            // Two Next clicks move the talk on to a line spoken by Cookie.
            game.Run("click Button_Next\nclick Button_Next\nwait 0.1");
            Assert.Contains("Talk/lbName: Cookie", game.Run("show"));

            game.Run("click Button_Skip\nwait 0.2");
            Assert.False(Ui.cIngameTalk.gameObject.activeSelf);
            Assert.True(Ui.goMissionReady.activeSelf);
        }
    }
}
