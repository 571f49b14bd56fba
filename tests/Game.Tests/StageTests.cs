using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Stage 1 of the data: a plain 9 x 9 board (rows and columns 1..9 of an 11 x 11 map), 20 moves.
public class StageTests
{
    static BM_cGameController Gc { get { return MonoSingleton<BM_cGameController>.Instance; } }

    // enters stage 1 with it starred (no tutorial) and waits for the board to settle; a test that
    // plays past the mission (8 cookies) gives it more to collect. A test that gives map (lines of Tile) has the
    // stage's map read with those lines after the data's own, from a copy of Resources/ beside the save, and
    // puzzles: how many puzzle pieces the stage scrambles (RAND1)
    static Game Enter(int collect = 8, string map = "", int puzzles = 0)
    {
        Game game = new Game();
        // Closes the daily reward window before the stage button is tapped.
        game.Run("wait 10\ncall UI_DayReward.Close\nwait 1");
        BM_cAppController app = MonoSingleton<BM_cAppController>.Instance;
        // A star on stage 1 skips its tutorial.
        app.sUserInfo.ArrsStageProgress[0].iGetStar = 1;
        app.m_asGameManager[0].iRand1 = puzzles;
        // Kept so it can be put back after loading, and later loads and tests read the real data.
        string resources = Resources.Root;
        if (map.Length > 0)
        {
            string copy = Path.Combine(Path.GetDirectoryName(game.Data), "Resources");
            foreach (string file in Directory.GetFiles(resources, "*", SearchOption.AllDirectories))
            {
                // The copy mirrors Resources/ path for path.
                string to = Path.Combine(copy, Path.GetRelativePath(resources, file));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to);
            }
            // The map lines go after the data's own lines of Stage1.csv.
            File.AppendAllText(Path.Combine(copy, "data", "Map", "Stage1.csv"), map);
            // Only the stage load below reads the copy; Root is restored straight after it.
            Resources.Root = copy;
        }
        game.Run("click StageButton(Clone) 1\nwait 8");
        Resources.Root = resources;
        // Both the mission count and its maximum take collect.
        Gc.m_aiCurMissionCnt[0] = Gc.m_iMaxMissionCnt = collect;
        return game;
    }

    // map lines that give the tile at row r, column c the value v of the field (the field's name, then its rows; ended
    // as the data's lines are)
    static string Tile(string field, int r, int c, int v)
    {
        // r rows of zeros, then row r with v at column c; the rows below it are not written. For
        // ("f", 1, 2, 7) this gives "f,", "0,", then "0,0,7,0,0,0,0,0,0,0,0,".
        return field + ",\r\n" + string.Concat(Enumerable.Repeat("0,\r\n", r))
            + string.Concat(Enumerable.Range(0, 11).Select(x => (x == c ? v : 0) + ",")) + "\r\n";
    }

    // the order-th piece of puzzle p, a straight piece laid solved (201), on the first layer (iD4, i4B) or the second
    // (iD5, i6B), marked to be scrambled
    static string Piece(int r, int c, int p, int order, bool second)
    {
        string d = second ? "iD5_" : "iD4_", b = second ? "i6B_" : "i4B_";
        return Tile(d + "12", r, c, p) + Tile(d + "34", r, c, order) + Tile(d + "56", r, c, 1)
            + Tile(b + "123", r, c, 201) + Tile(b + "45", r, c, 1);
    }

    // a board with no three of a kind: colours by (row + 2 col) % 5
    static void Lay()
    {
        // Kinds run 1..5. Along a row the colour steps by 2 mod 5 and along a column by 1, so
        // neighbours always differ and no three alike line up. Row 1 reads 4,1,3,5,2,4,...
        for (int r = 1; r <= 9; r++)
            for (int c = 1; c <= 9; c++)
                Set(r, c, (r + 2 * c) % 5 + 1);
    }

    static void Set(int r, int c, int kind) { Gc.m_acCookie[r, c].eMyKind = (BM_eCookieKind)kind; }
    /// <summary>
    /// -1 for a tile with no cookie.
    /// </summary>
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
    public void EachPuzzleOfTheMapGetsItsShareOfTheScrambledPiecesOnEitherLayer()
    {
        // two pieces to scramble: puzzle 1 has one piece, on the second layer, puzzle 2 two on the first; their shares
        // (2 x 1/3 and 2 x 2/3) round down to 0 and 1, and the piece left over goes to puzzle 1
        string map = Piece(2, 2, 1, 1, true) + Piece(4, 2, 2, 1, false) + Piece(4, 3, 2, 2, false);
        using (Game game = Enter(map: map, puzzles: 2))
        {
            Assert.True(Gc.m_bPuzzleMap);
            // Puzzle 1's only piece, on the second layer, takes the piece left over. The assert
            // expects 202 in place of the 201 that was laid.
            Assert.Equal(202, Gc.m_asTile[2, 2].i6B_123);
            // Puzzle 2's share of 1: exactly one of its two pieces.
            Assert.Single(new[] { Gc.m_asTile[4, 2].i4B_123, Gc.m_asTile[4, 3].i4B_123 }, b => b == 202);
        }
    }

    [Fact]
    public void AStonePuzzlePieceOnTheMapsFirstRowIsLoaded()
    {
        // a stone two tiles tall (402), its top in row 0
        using (Game game = Enter(map: Tile("i4B_123", 0, 5, 402) + Tile("i4B_123", 1, 5, 402)))
        {
            Assert.True(Gc.bPlayGame);
            Assert.Equal(402, Gc.m_asTile[0, 5].i4B_123);
            // The stone's lower tile holds no cookie.
            Assert.Null(Gc.m_acCookie[1, 5]);
        }
    }

    [Fact]
    public void AMatchOfThreeClearsScoresTakesAMoveAndRefills()
    {
        using (Game game = Enter())
        {
            Lay();
            // Lay puts a red at (5,5), since (5 + 10) % 5 + 1 = 1. It is set to 2 so the board
            // holds no match before the swap. The red moved down then makes reds at (5,3..5).
            Set(5, 3, 1); Set(5, 4, 1); Set(5, 5, 2); Set(4, 5, 1);
            BM_cCookie moved = Gc.m_acCookie[4, 5];
            game.Run("drag 4 5 5 5\nwait 3");
            Assert.True(Gc.m_iGameScore > 0);
            Assert.Equal(19, Gc.m_iMoveCnt);
            // The moved cookie was cleared and a new one fell into (5,5).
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
            // Lay gives 4 and 1 here, and swapping them makes no three.
            int a = Kind(1, 1), b = Kind(1, 2);
            game.Run("drag 1 1 1 2\nwait 3");
            Assert.Equal(a, Kind(1, 1));
            Assert.Equal(b, Kind(1, 2));
            Assert.Equal(20, Gc.m_iMoveCnt);
            // Two rows apart is not a neighbour, so there is no swap and no move is spent.
            game.Run("drag 1 1 3 1\nwait 2");
            Assert.Equal(a, Kind(1, 1));
            Assert.Equal(20, Gc.m_iMoveCnt);
        }
    }

    // A red moved down to (5,5) from (4,5) completes what the test laid; returns the kind made at (5,5)
    static int SwapIn(Game game)
    {
        Set(5, 5, 2); Set(4, 5, 1);
        // The kind is read 0.6 s after the drag. Callers wait longer for the board to settle
        // before laying it again.
        game.Run("drag 4 5 5 5\nwait 0.6");
        return Kind(5, 5);
    }

    [Fact]
    public void EachSpecialCookieFormsFromItsMatch()
    {
        using (Game game = Enter(99))
        {
            // Reds at (5,3), (5,4) and (5,6), plus the one swapped in, make four in the row.
            Lay(); Set(5, 3, 1); Set(5, 4, 1); Set(5, 6, 1);
            Assert.Equal((int)BM_eCookieKind.eRED_ROW, SwapIn(game));
            game.Run("wait 3");
            // Once (5,4)'s red is dragged into (5,5), reds fill (3..6,5): four in the column.
            Lay(); Set(3, 5, 1); Set(4, 5, 1); Set(6, 5, 1); Set(5, 4, 1); Set(5, 5, 2);
            game.Run("drag 5 4 5 5\nwait 0.6");
            Assert.Equal((int)BM_eCookieKind.eRED_COL, Kind(5, 5));
            game.Run("wait 3");
            // Three across to (5,5) and three down from it make an L.
            Lay(); Set(5, 3, 1); Set(5, 4, 1); Set(6, 5, 1); Set(7, 5, 1);
            Assert.Equal((int)BM_eCookieKind.eRED_3X3, SwapIn(game));
            game.Run("wait 3");
            // Five in the row.
            Lay(); Set(5, 3, 1); Set(5, 4, 1); Set(5, 6, 1); Set(5, 7, 1);
            Assert.Equal((int)BM_eCookieKind.eRAINBOW, SwapIn(game));
        }
    }

    [Fact]
    public void AStripedCookieInAMatchClearsItsRow()
    {
        using (Game game = Enter(99))
        {
            // The striped red at (5,4) is one of the three the swap makes.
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
            // Read before any wait, a shared non-zero index puts the pair in one show.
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
                    // Each tile is 74 units, so (2,3) rests at (222, -148).
                    Assert.Equal(new Vector3(c * 74, -r * 74, 0), Gc.m_acCookie[r, c].transform.localPosition);
                }
        }
    }

    [Fact]
    public void AShuffleThatCannotAvoidEveryMatchStillPutsEachCookieBackOnTheBoard()
    {
        using (Game game = Enter(99))
        {
            // 81 reds (the kind a shuffle reads too): no shuffle can lay them without three in a row
            for (int r = 1; r <= 9; r++)
                for (int c = 1; c <= 9; c++)
                {
                    Set(r, c, 1);
                    // The shuffle kind is set too, so the shuffle also sees only reds.
                    Gc.m_acCookie[r, c].eMyShuffleKind = (BM_eCookieKind)1;
                }
            // as the hint scan starts it when it finds no move
            Gc.BM_SetShowtime(1, true);
            // Called by name, as the hint scan would call it.
            Gc.Invoke("Process_Shuffling", 0f);
            game.Run("wait 3");
            for (int r = 1; r <= 9; r++)
                for (int c = 1; c <= 9; c++)
                {
                    Assert.Equal(1, Kind(r, c));
                    // on its tile, not left where the shuffle gathered them (the hint may be nudging it)
                    Assert.True(Vector3.Distance(new Vector3(c * 74, -r * 74, 0), Gc.m_acCookie[r, c].transform.localPosition) < 37);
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
            // One move is left and the score is preset; the three stars asserted below rest on
            // this score.
            Gc.m_iGameScore = 8000;
            SwapIn(game);
            game.Run("wait 15");
            Assert.Equal(1, Gc.iGameEnd);
            string popup = game.Run("show");
            Assert.Contains("StageSuccess/lbStageText: Stage clear", popup);
            // the black background, closed after the mission popup, is open again behind the result
            Assert.True(MonoSingleton<BM_cUI_Ingame>.Instance.goBgBlack.activeSelf);
            Assert.Contains("lbNextStage: Next stage", popup);
            Assert.Contains("lbRetryStage: Retry", popup);
            Assert.Equal(3, MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[0].iGetStar);

            game.Restart();
            game.Run("wait 10");
            // Index 1 is the second stage, which the clear unlocks.
            UI_StageButton second = Object.FindObjectsOfType<UI_StageButton>().First(b => b._StageIndex == 1);
            Assert.False(second._LockImg.activeSelf);
        }
    }

    // the score label has seven places: a score is shown with its commas, and one whose commas make it longer
    // is left off it
    [Fact]
    public void TheScoreLabelShowsTheScoreWithItsCommasWhileItFits()
    {
        using (Game game = Enter())
        {
            BM_cUILabel label = MonoSingleton<BM_cUI_Ingame>.Instance.lbScore;
            Gc.m_iGameScore = 123456;
            game.Run("wait 0.1");
            Assert.Equal("123,456", label.strText);
            Gc.m_iGameScore = 1234567;
            game.Run("wait 0.1");
            Assert.Empty(Host.Errors);
            // "1,234,567" takes nine places, over seven, so it is shown as 1234567 with one digit
            // in each place.
            Assert.Equal(7, label.sprFont.Count(s => s.gameObject.activeSelf));
        }
    }

    // a screen longer than 16:9 stretches the UI (and the banner's room) by as much as it is longer
    [Fact]
    public void ALongScreenStretchesTheUIByItsLength()
    {
        int height = Screen.height;
        Screen.height = 1560;
        try
        {
            using (Game game = Enter())
                Assert.Equal(1560f / 720f / 1.77f, MonoSingleton<BM_cAppController>.Instance._ScreenAlginRatio, 3);
        }
        finally
        {
            // Screen.height is shared, so it is put back even when the test fails.
            Screen.height = height;
        }
    }

    [Fact]
    public void RunningOutOfMovesWithTheMissionUnmetFails()
    {
        using (Game game = Enter(99))
        {
            Lay(); Set(5, 3, 1); Set(5, 4, 1);
            // With one move left and 99 to collect, the move ends the game unmet.
            Gc.m_iMoveCnt = 1;
            SwapIn(game);
            game.Run("wait 3");
            // 2 marks a fail, as 1 marks a success.
            Assert.Equal(2, Gc.iGameEnd);
            Assert.True(MonoSingleton<BM_cUI_Ingame>.Instance.goStageFail.activeSelf);
        }
    }
}
