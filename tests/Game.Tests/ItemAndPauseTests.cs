/*
 * Tests that play stage 1 through command scripts passed to Game.Run and then check the item
 * buttons, the item buy box, the paid continue after a failure and the pause menu. Every test
 * first calls EnterStage1, which writes items, gems and a three-star stage 1 into the save and
 * restarts, so the game loads them from disk. Each script is followed by assertions on the
 * BM_cAppController and BM_cGameController singletons or on the JSON save file. TouchAndWatch and
 * AssertRefilled split an item's effect from the refill that follows it.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class ItemAndPauseTests
{
    /// <summary>
    /// Each access goes through MonoSingleton.Instance again rather than caching a reference.
    /// </summary>
    static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }
    static BM_cGameController Gc { get { return MonoSingleton<BM_cGameController>.Instance; } }

    // Stage 1 on a save where it has stars (no tutorial), with these items and gems.
    static void EnterStage1(Game game, int iOne, int iCross, int iGem)
    {
        game.Run("wait 10");
        // These values are set only after the first run has waited, then written by SaveFile;
        // Restart makes the next run start from that save.
        App.sUserInfo.ArrsStageProgress[0].iGetStar = 3;
        App.sUserInfo.iSingleItem = iOne;
        App.sUserInfo.iCrossItem = iCross;
        App.sUserInfo.iGem = iGem;
        App.SaveFile();
        game.Restart();
        // Button indices in these scripts count from 1: button 1 is stage 1, which
        // BM_cAppController records as stage index 0.
        game.Run("wait 3\nclick StageButton(Clone) 1\nwait 8");
        Assert.Equal("0_InGame", Host.ActiveScene);
    }

    // As a stage with more cookies to collect would be: what falls in after the item can't end it.
    static void CollectMore()
    {
        // The chained assignment sets the goal and the current map's remaining count to the same
        // 99.
        Gc.m_iMaxMissionCnt = Gc.m_aiCurMissionCnt[Gc.m_iIngameMapNum] = 99;
    }

    static int Saved(Game game, string field)
    {
        // Reads the named top-level integer straight from the user file, so the assertions check
        // what reached disk rather than what is in memory.
        return JsonDocument.Parse(File.ReadAllText(Path.Combine(game.Data, BM_cAppController.USER_FILE))).RootElement.GetProperty(field).GetInt32();
    }

    // Touches the cookie at (row, col) with the item armed; returns the cells whose cookie was cleared
    // in the next 0.2 s (before anything that falls in can match), then lets the board settle.
    static HashSet<(int, int)> TouchAndWatch(Game game, int iRow, int iCol)
    {
        // Array.Clone is shallow, so acBefore keeps the cookies that were in place before the
        // touch even if the board stores new ones in those cells later.
        BM_cCookie[,] acBefore = (BM_cCookie[,])Gc.m_acCookie.Clone();
        HashSet<(int, int)> cleared = new HashSet<(int, int)>();
        game.Run("touch " + iRow + " " + iCol);
        // The board is checked before each of ten Host.Frame steps; once a cell's original cookie
        // is dying or inactive, the cell stays in the set.
        for (int f = 0; f < 10; f++)
        {
            for (int i = 0; i < acBefore.GetLength(0); i++)
                for (int j = 0; j < acBefore.GetLength(1); j++)
                    if (acBefore[i, j] != null && (acBefore[i, j].bDying || !acBefore[i, j].gameObject.activeSelf))
                        cleared.Add((i, j));
            Host.Frame();
        }
        // Gives falling and refill time to finish so that AssertRefilled sees the board at rest.
        game.Run("wait 8");
        return cleared;
    }

    // Every cookie cell holds a cookie at rest again.
    static void AssertRefilled()
    {
        // Only rows and columns 1 to 9 are checked; the border rows and columns of the map are not
        // cookie cells.
        for (int i = 1; i <= 9; i++)
            for (int j = 1; j <= 9; j++)
                Assert.True(Gc.m_acCookie[i, j] != null && !Gc.m_acCookie[i, j].bMoving && !Gc.m_acCookie[i, j].bDying, "cell " + i + "," + j);
    }

    [Fact]
    public void TheOneItemClearsTheTouchedCookieAndIsSpent()
    {
        using (Game game = new Game())
        {
            EnterStage1(game, 1, 1, 0);
            CollectMore();
            game.Run("click One");
            // Clicking One arms the item: m_iItemState becomes 1 and goes back to 0 once the touch
            // has used it.
            Assert.Equal(1, Gc.m_iItemState);

            Assert.Equal(new HashSet<(int, int)> { (5, 5) }, TouchAndWatch(game, 5, 5));
            AssertRefilled();
            Assert.Equal(0, Gc.m_iItemState);
            // Only the used item is spent and saved: iSingleItem drops from 1 to 0 while
            // iCrossItem stays at 1.
            Assert.Equal(0, Saved(game, "iSingleItem"));
            Assert.Equal(1, Saved(game, "iCrossItem"));
        }
    }

    [Fact]
    public void TheCrossItemClearsTheRowAndTheColumnOfTheTouchedCookieAndIsSpent()
    {
        using (Game game = new Game())
        {
            EnterStage1(game, 1, 1, 0);
            CollectMore();
            game.Run("click Cross");
            HashSet<(int, int)> cross = new HashSet<(int, int)>();
            // Row 4 plus column 6 gives 9 + 9 = 18 additions, but (4, 6) is added twice, so the
            // set holds 17 cells.
            for (int k = 1; k <= 9; k++)
            {
                cross.Add((4, k));
                cross.Add((k, 6));
            }
            Assert.Equal(cross, TouchAndWatch(game, 4, 6));
            AssertRefilled();
            Assert.Equal(1, Saved(game, "iSingleItem"));
            Assert.Equal(0, Saved(game, "iCrossItem"));
        }
    }

    [Fact]
    public void WithNoItemLeftTheButtonOpensTheBuyBoxWhichOpensTheShopWhenGemsAreShort()
    {
        using (Game game = new Game())
        {
            // With no items, the Cross button opens the buy box, and the 2000 gems are less than
            // the 2400 it shows.
            EnterStage1(game, 0, 0, 2000);
            game.Run("click Cross\nwait 1");
            BM_cItemBuyBox box = Object.FindObjectOfType<BM_cItemBuyBox>();
            Assert.Equal((int)BM_eItemCode.eHORIZONTAL_OR_VERTICAL, box.iItemIdx);
            Assert.Equal("2400", box.lbValue.text);
            Assert.Equal(0, Gc.m_iItemState);

            // Buying without enough gems opens the shop and takes nothing: gems stay 2000 and no
            // item is added.
            game.Run("click Button_Buy\nwait 1");
            Assert.True(MonoSingleton<BM_cUI_Ingame>.Instance.goShopUI.gameObject.activeSelf);
            Assert.Equal(2000, App.sUserInfo.iGem);
            Assert.Equal(0, App.sUserInfo.iCrossItem);
        }
    }

    [Fact]
    public void BuyingAnItemWithEnoughGemsAddsThreeAndTakesItsPrice()
    {
        using (Game game = new Game())
        {
            EnterStage1(game, 0, 0, 2000);
            // With 2000 gems the One item is bought, the box closes, and the save shows 3 items
            // and 400 gems, so the price taken was 1600.
            game.Run("click One\nwait 1\nclick Button_Buy\nwait 1");
            Assert.Null(Object.FindObjectOfType<BM_cItemBuyBox>());
            Assert.Equal(3, Saved(game, "iSingleItem"));
            Assert.Equal(400, Saved(game, "iGem"));
            Assert.True(Gc.bPlayGame);

            game.Run("click One");
            Assert.Equal(1, Gc.m_iItemState);
        }
    }

    [Fact]
    public void AfterAFailure700GemsBuyFiveMoreMovesAndFewerOpenTheShop()
    {
        using (Game game = new Game())
        {
            EnterStage1(game, 0, 0, 0);
            // With zero moves left the stage fails; iGameEnd becomes 2, while the mission tests
            // use 1 for success.
            Gc.m_iMoveCnt = 0;
            game.Run("wait 3");
            Assert.Equal(2, Gc.iGameEnd);
            Assert.True(MonoSingleton<BM_cUI_Ingame>.Instance.goStageFail.activeSelf);

            // With 0 gems, Continue opens the shop and gives no moves.
            game.Run("click Button_Continue\nwait 1");
            Assert.True(MonoSingleton<BM_cUI_Ingame>.Instance.goShopUI.gameObject.activeSelf);
            Assert.Equal(0, Gc.m_iMoveCnt);

            App.sUserInfo.iGem = 700;
            // With 700 gems, after the shop is closed, Continue takes all 700 (saved gems 0),
            // gives 5 moves and clears iGameEnd.
            game.Run("call BM_cShopUI.Close\nclick Button_Continue\nwait 2");
            Assert.False(MonoSingleton<BM_cUI_Ingame>.Instance.goStageFail.activeSelf);
            Assert.Equal(0, Saved(game, "iGem"));
            Assert.Equal(5, Gc.m_iMoveCnt);
            Assert.Equal(0, Gc.iGameEnd);

            // A drag from (8, 4) to (9, 4) uses one move: 5 becomes 4.
            game.Run("drag 8 4 9 4\nwait 2");
            Assert.Equal(4, Gc.m_iMoveCnt);
        }
    }

    [Fact]
    public void PauseStopsPlayResumeGoesOnReplayRestartsTheStageAndGiveUpLeavesIt()
    {
        using (Game game = new Game())
        {
            EnterStage1(game, 0, 0, 0);
            // While the pause menu is open the drag is ignored: moves stay at 20 and bPlayGame is
            // false, yet the music toggle still takes effect.
            game.Run("click Button_Setting\nwait 1\nclick Togle_Music\ndrag 8 4 9 4\nwait 1");
            Assert.False(Gc.bPlayGame);
            Assert.Equal(20, Gc.m_iMoveCnt);
            Assert.False(App.sUserInfo.sConfig.bIsPlayMusic);
            Assert.Contains("PauseMenu/Title/LB_Stage_Number: 1", game.Run("show"));

            // After Resume the menu is gone and the same drag uses a move, so 20 becomes 19.
            game.Run("click Button_Resume\nwait 1\ndrag 8 4 9 4\nwait 2");
            Assert.Null(Object.FindObjectOfType<UI_PauseMenu>());
            Assert.Equal(19, Gc.m_iMoveCnt);

            // Replay reloads the stage with its full 20 moves and a score of 0.
            game.Run("click Button_Setting\nwait 1\nclick Button_Replay\nwait 6");
            Assert.Equal("0_InGame", Host.ActiveScene);
            Assert.Equal(20, Gc.m_iMoveCnt);
            Assert.Equal(0, Gc.m_iGameScore);

            // Giving up after a move returns to the lobby, and stage 1's saved score stays 0.
            game.Run("drag 8 4 9 4\nwait 2\nclick Button_Setting\nwait 1\nclick Button_GiveUp\nwait 5");
            Assert.Equal("0_Lobby", Host.ActiveScene);
            Assert.Equal(0, App.sUserInfo.ArrsStageProgress[0].iGetScore);
        }
    }
}
