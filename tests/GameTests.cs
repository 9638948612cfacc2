/*
 * Drives the match-three game through Play and text commands given to Program.Run, then checks the
 * board grid, score, hints, panels, timer text and the console lines gathered in Host.Output. Each
 * test opens the game with Play.Start or Play.Home, places chosen pieces with Play.Paint as
 * "column row tag" cells, and runs commands such as swipe, tap, wait and hint. HasMove and
 * AssertFilled read the grid directly: one asks the board whether any right or up swap makes a
 * line, the other expects a piece in every cell but the four corners of the seven-by-nine grid.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Stops at the first cell whose right or up swap SwitchAndCheckPieces accepts; the column and
    /// row limits skip swaps off the right and top edges, and since every adjacent pair is a right
    /// or up swap from one of its two cells, each pair is tried once.
    /// </summary>
    static bool HasMove(Board board)
    {
        for (int column = 0; column < board.m_Width; column++)
        {
            for (int row = 0; row < board.m_Height; row++)
            {
                if ((column < board.m_Width - 1 && board.SwitchAndCheckPieces(column, row, Vector2.right))
                    || (row < board.m_Height - 1 && board.SwitchAndCheckPieces(column, row, Vector2.up)))
                {
                    return true;
                }
            }
        }
        return false;
    }

    static void AssertFilled(Board board)
    {
        for (int column = 0; column < board.m_Width; column++)
        {
            for (int row = 0; row < board.m_Height; row++)
            {
                // On the 7 by 9 grid, (0,0), (0,8), (6,0) and (6,8) must be empty and every other
                // cell must hold a piece.
                bool blank = (column == 0 || column == 6) && (row == 0 || row == 8);
                Assert.Equal(blank, board._AllDots[column, row] == null);
            }
        }
    }

    [Fact]
    public void ALevelOpensFilledWithNoLineOverItsTilesWithTheCameraFitted()
    {
        Play.Start();
        Board board = Play.Board;
        AssertFilled(board);
        for (int column = 0; column < board.m_Width; column++)
        {
            for (int row = 0; row < board.m_Height; row++)
            {
                string tag = board._AllDots[column, row]?.tag;
                // No three equal tags side by side: column < 5 keeps column + 2 within 6, and row
                // < 7 on the next line keeps row + 2 within 8.
                Assert.False(tag != null && column < 5 && tag == board._AllDots[column + 1, row]?.tag && tag == board._AllDots[column + 2, row]?.tag);
                Assert.False(tag != null && row < 7 && tag == board._AllDots[column, row + 1]?.tag && tag == board._AllDots[column, row + 2]?.tag);
            }
        }
        // Positions are formatted as "x y" and sorted, so exactly three tiles, at (2,4), (3,4) and
        // (4,4), are expected.
        Assert.Equal(new[] { "2 4", "3 4", "4 4" },
            Object.FindObjectsOfType<BackGroundTile>().Select(t => t.transform.position.x + " " + t.transform.position.y).OrderBy(p => p));
        Assert.Equal(8.5f, Camera.main.orthographicSize);
        Assert.Equal((3f, 4.5f), (Camera.main.transform.position.x, Camera.main.transform.position.y));
    }

    [Fact]
    public void ABoardWithNoMoveShowsNoMatchThenReloadAndIsShuffledUntilItHasOne()
    {
        // This seed deals a first board with no move.
        Play.Start(9864);
        Assert.True(Play.Shows("NoMatch"));
        Assert.False(HasMove(Play.Board));
        Program.Run("wait 1");
        Assert.False(Play.Shows("NoMatch"));
        Assert.True(Play.Shows("Reload"));
        Program.Run("wait 1.5");
        Assert.False(Play.Shows("Reload"));
        Assert.True(HasMove(Play.Board));
        AssertFilled(Play.Board);

        // A refill that leaves no move keeps input closed until the shuffle has left one.
        Play.Start();
        // Swiping (0,3) right moves its O to (1,3), under the O at (1,4) and (1,5), so a column of
        // three clears.
        Play.Paint("0 3 O", "1 4 O", "1 5 O");
        // The seed is set after painting, so only the pieces that come after the clear depend on
        // it.
        Random.InitState(1);
        Program.Run("swipe 0 3 right");
        Assert.True(HasMove(Play.Board) && Play.Board.currentsate == GameState.move);
    }

    [Fact]
    public void ASwapThatMakesALineClearsItThenPiecesFallRefillAndCascade()
    {
        Play.Start();
        Play.Paint("2 1 D", "2 2 D", "3 3 D", "0 1 G", "1 1 G", "2 4 G");
        // References are taken before the swipe; a destroyed object compares equal to null through
        // the stub's == operator, which the dot == null checks rely on.
        GameObject[] cleared = { Play.At(2, 1), Play.At(2, 2), Play.At(3, 3), Play.At(0, 1), Play.At(1, 1), Play.At(2, 4) };
        GameObject falling = Play.At(2, 5);
        // Trace: D at (3,3) moves left to (2,3), so column 2 rows 1 to 3 clear; G from (2,4) falls
        // to (2,1) and the piece from (2,5) to (2,2); G at (0,1), (1,1), (2,1) then clears as a
        // cascade, and the piece from (2,5) drops again to (2,1).
        string screen = Program.Run("swipe 3 3 left");
        Assert.All(cleared, dot => Assert.True(dot == null));
        Assert.Same(falling, Play.At(2, 1));
        Assert.True(Helper.GetScore() >= 600);
        Assert.Contains("score " + Helper.GetScore() + " ", screen);
        AssertFilled(Play.Board);
        Assert.Equal(GameState.move, Play.Board.currentsate);
    }

    [Fact]
    public void ASwapWithNoLineIsUndoneAndATapOrASwipeOffTheEdgeChangesNothing()
    {
        Play.Start();
        Play.Paint();
        GameObject[] before = Play.Board._AllDots.Cast<GameObject>().ToArray();
        // A swap with no line, a plain tap, a swipe left off column 0 and a swipe up off row 8.
        foreach (string command in new[] { "swipe 3 3 left", "tap 3 3", "swipe 0 3 left", "swipe 3 8 up" })
        {
            Program.Run(command);
            Assert.Equal(before, Play.Board._AllDots.Cast<GameObject>());
            // Column equal to the x position shows an undone swap has also moved each piece back
            // into place.
            Assert.All(before.Where(dot => dot != null), dot => Assert.Equal(dot.GetComponent<DotsController>().Column, dot.transform.position.x));
            Assert.Equal(0, Helper.GetScore());
            Assert.Equal(GameState.move, Play.Board.currentsate);
        }
    }

    /// <summary>
    /// Traces: G moves from (3,3) to (2,3) for four G in column 2; in the next two a D moves down
    /// into row 2 for D at columns 1 to 4, once landing inside the four and once at its end; the
    /// fourth gives five D in row 2; the fifth puts G at (2,2), joining row 2 columns 0 to 2 with
    /// column 2 rows 2 to 4.
    /// </summary>
    [Theory]
    [InlineData("swipe 3 3 left", "G-", "2 1 G", "2 2 G", "2 4 G", "3 3 G")]
    [InlineData("swipe 3 3 down", "D|", "1 2 D", "2 2 D", "4 2 D", "3 3 D")]
    [InlineData("swipe 1 3 down", "D|", "2 2 D", "3 2 D", "4 2 D", "1 3 D")]
    [InlineData("swipe 3 3 down", "C*", "1 2 D", "2 2 D", "4 2 D", "5 2 D", "3 3 D")]
    [InlineData("swipe 3 2 left", "G+", "0 2 G", "1 2 G", "2 3 G", "2 4 G", "3 2 G")]
    public void FourInALineFiveOrAnLLeaveARowColumnColourOrAdjacentBomb(string swipe, string bomb, params string[] cells)
    {
        Play.Start();
        Play.Paint(cells);
        Assert.Contains(bomb, Program.Run(swipe));
    }

    /// <summary>
    /// Each case names the bomb made on (3,2) and the rectangle, left to right and bottom to top,
    /// that must be cleared: row 2, column 3, or the 3 by 3 square around (3,2). Bombs listed in
    /// crossing are made first; in the last case only row 2 is checked.
    /// </summary>
    [Theory]
    [InlineData("MakeRowBomb", 0, 2, 6, 2)]
    [InlineData("MakeColumnBomb", 3, 0, 3, 8)]
    [InlineData("MakeAdjecntBomb", 2, 1, 4, 3)]
    [InlineData("MakeRowBomb", 0, 2, 6, 2, "MakeColumnBomb 5 2", "MakeRowBomb 5 6", "MakeColumnBomb 3 6")]
    public void ABombInALineClearsItsRowColumnOrSquare(string make, int left, int bottom, int right, int top, params string[] crossing)
    {
        Play.Start();
        Play.Paint("2 2 D", "3 2 D", "4 3 D");
        foreach (string[] bomb in crossing.Append(make + " 3 2").Select(b => b.Split(' ')))
        {
            typeof(DotsController).GetMethod(bomb[0]).Invoke(Play.At(int.Parse(bomb[1]), int.Parse(bomb[2])).GetComponent<DotsController>(), null);
        }
        // The copy, with (4,2) and (4,3) exchanged as the swipe will, maps each cell to the piece
        // standing there once the D from (4,3) sits beside (2,2) and (3,2).
        GameObject[,] grid = (GameObject[,])Play.Board._AllDots.Clone();
        (grid[4, 2], grid[4, 3]) = (grid[4, 3], grid[4, 2]);
        Program.Run("swipe 4 3 down");
        for (int column = left; column <= right; column++)
        {
            for (int row = bottom; row <= top; row++)
            {
                Assert.True(grid[column, row] == null);
            }
        }
    }

    [Fact]
    public void AColourBombSwappedWithAPieceClearsEveryPieceOfThatColour()
    {
        Play.Start();
        Play.Paint();
        Play.At(3, 2).GetComponent<DotsController>().MakeColorBomb();
        GameObject bomb = Play.At(3, 2);
        // The colour is read from (4,2) before the swipe, so sameColour includes that piece too.
        string colour = Play.At(4, 2).tag;
        GameObject[] sameColour = Play.Board._AllDots.Cast<GameObject>().Where(dot => dot != null && dot.tag == colour).ToArray();
        Program.Run("swipe 3 2 right");
        Assert.True(bomb == null);
        Assert.All(sameColour, dot => Assert.True(dot == null));
    }

    [Fact]
    public void APieceClearedOnABreakableTileHitsItUntilItIsGone()
    {
        Play.Start();
        BackGroundTile[] tiles = Object.FindObjectsOfType<BackGroundTile>();
        Play.Paint("2 4 I", "3 4 I", "4 5 I");
        Program.Run("swipe 4 5 down");
        Assert.All(tiles, tile => Assert.Equal((1, .5f), (tile.hitPoints, tile.GetComponent<SpriteRenderer>().color.a)));
        Assert.True(Helper.GetScore() >= 600);
        Play.Paint("2 4 I", "3 4 I", "4 5 I");
        Program.Run("swipe 4 5 down");
        Assert.All(tiles, tile => Assert.True(tile == null));
    }

    [Fact]
    public void AHintMarksAPieceWithAMoveOnceAndATouchRemovesIt()
    {
        Play.Start();
        Assert.Contains("hints 2×", Program.Run("hint"));
        GameObject hint = Play.Board.GetComponent<HintManager>().currentHint;
        GameObject marked = Play.At((int)hint.transform.position.x, (int)hint.transform.position.y);
        DotsController dot = marked.GetComponent<DotsController>();
        Assert.True(Play.Board.SwitchAndCheckPieces(dot.Column, dot.Row, Vector2.right) || Play.Board.SwitchAndCheckPieces(dot.Column, dot.Row, Vector2.up));
        // Asking again while the mark shows leaves the count at 2.
        Assert.Contains("hints 2×", Program.Run("hint"));
        Program.Run("tap 3 3");
        Assert.True(hint == null);
        // A swap into a blank corner is no move.
        Play.Paint("5 8 I");
        Program.Run("hint");
        Assert.True(Play.Board.GetComponent<HintManager>().currentHint == null);
    }

    [Fact]
    public void WithNoHintsLeftTheBuyPanelStopsTimerAndPiecesUntilClosed()
    {
        Play.Home();
        Helper.AddHints(-3);
        Program.Run("play");
        Program.Run("hint");
        Assert.True(Play.Shows("buy hints"));
        // Equal timer text after wait 2 means the timer stood still while the panel was open.
        string time = Play.Time;
        Program.Run("wait 2");
        Assert.Equal(time, Play.Time);
        Assert.False(Play.At(3, 3).GetComponent<DotsController>().enabled);
        Program.Run("closebuy");
        Assert.False(Play.Shows("buy hints"));
        Assert.True(Play.At(3, 3).GetComponent<DotsController>().enabled);
        Assert.NotEqual(time, Play.Time);
    }

    [Fact]
    public void BoughtHintsGoThroughTheStoreAndOnlyAPaidPurchaseAddsThem()
    {
        Play.Home();
        Helper.AddHints(-3);
        Program.Run("play");
        Program.Run("hint");
        Program.Run("buy5");
        // The unpaid purchase is logged and the count stays 0; after PayNextPurchase, buy125 adds
        // 125, though the screen shows the new count only after the panel is closed.
        Assert.Contains("store: purchase hints_5 unpaid", Host.Output);
        Assert.Equal(0, Helper.GetHints());
        UnityPurchasing.PayNextPurchase();
        Assert.Contains("hints 0×", Program.Run("buy125"));
        Assert.Equal(125, Helper.GetHints());
        Assert.Contains("hints 125×", Program.Run("closebuy"));
    }

    [Fact]
    public void ReachingTheTargetStopsPlayUnlocksTheNextLevelThenShowsItsPanelAndAnAdOnce()
    {
        Play.Start();
        // 2700 is added first so that this one three-piece clear is the one asserted to raise
        // GetButtonNumber to 2.
        Helper.AddScore(2700);
        Play.Paint("2 1 D", "2 2 D", "3 3 D");
        Program.Run("swipe 3 3 left");
        Assert.Equal(2, Helper.GetButtonNumber());
        Program.Run("wait 2");
        Assert.True(Play.Shows("next level"));
        // Exactly one shown line, and the last ad line is a load, so another interstitial is
        // readied after the one shown.
        Assert.Single(Host.Output, "ad: InterstitialAd interstitial-unit shown");
        Assert.Equal("ad: InterstitialAd interstitial-unit loaded", Host.Output.Last(line => line.StartsWith("ad:")));
        string time = Play.Time;
        Program.Run("esc");
        Program.Run("resume");
        // A second clear after resume must neither restart the timer nor show a second ad.
        Play.Paint("2 1 D", "2 2 D", "3 3 D");
        Play.Game.UpdateScore();
        Program.Run("wait 3");
        Assert.Equal(time, Play.Time);
        Assert.Single(Host.Output, "ad: InterstitialAd interstitial-unit shown");
    }

    [Fact]
    public void NextMovesTheLevelNumberOnAndOpensTheGameAgain()
    {
        Play.Start();
        Board board = Play.Board;
        // The returned screen begins "level 2" while GetLevelNumber reads 1; the old Board
        // compares equal to null once destroyed, and a new one is in Play.Board.
        Assert.StartsWith("level 2", Program.Run("next"));
        Assert.Equal(1, Helper.GetLevelNumber());
        Assert.True(board == null && Play.Board != null);
    }

    [Fact]
    public void AtZeroTheLevelFailsTheScoreStopsCountingAndTheFailPanelShows()
    {
        Play.Start();
        Assert.Equal("120", Play.Time);
        Program.Run("wait 120");
        Assert.Equal("0", Play.Time);
        Assert.True(Play.Shows("level failed"));
        Play.Paint("2 1 D", "2 2 D", "3 3 D");
        // The shown score stays at 0 while Helper.GetScore still grows above 0.
        Assert.Contains("score 0 ", Program.Run("swipe 3 3 left"));
        Assert.True(Helper.GetScore() > 0);
    }

    [Theory]
    [InlineData("pause")]
    [InlineData("esc")]
    public void PauseStopsTheTimerAndThePiecesUntilResume(string command)
    {
        Play.Start();
        Program.Run(command);
        Assert.True(Play.Shows("pause"));
        string time = Play.Time;
        Play.Paint("2 1 D", "2 2 D", "3 3 D");
        Program.Run("swipe 3 3 left");
        Program.Run("wait 2");
        Assert.Equal((time, 0), (Play.Time, Helper.GetScore()));
        Program.Run("resume");
        Assert.False(Play.Shows("pause"));
        Program.Run("swipe 3 3 left");
        Assert.NotEqual(time, Play.Time);
        Assert.True(Helper.GetScore() >= 300);
    }

    [Fact]
    public void HomeLevelsAndRetryOpenScenesZeroOneAndTwo()
    {
        Play.Start();
        Assert.StartsWith("home", Program.Run("home"));
        Program.Run("play");
        Assert.StartsWith("level select", Program.Run("levels"));
        Program.Run("play");
        Board board = Play.Board;
        Program.Run("retry");
        Assert.True(board == null && Play.Board != null);
        // After three scene loads, each of these exists exactly once.
        Assert.Single(Object.FindObjectsOfType<MusicController>());
        Assert.Single(Object.FindObjectsOfType<AdManager>());
        Assert.Single(Object.FindObjectsOfType<Purchaser>());
    }

    [Fact]
    public void SoundFlipsTheStoredSettingAndNothingPlaysWhileItIsOff()
    {
        Play.Start();
        Program.Run("sound");
        Assert.False(Helper.isSoundOn());
        Play.Paint("2 1 D", "2 2 D", "3 3 D");
        Program.Run("swipe 3 3 left");
        Program.Run("pause");
        Assert.Contains("home  sound off", Program.Run("home"));
        // One sound line in all by this point, though the swipe, pause and home ran with sound
        // off; once sound is back on, rate adds a button click for a count of two.
        Assert.Equal(1, Host.Output.Count(line => line.StartsWith("sound:")));
        Assert.Contains("home  sound on", Program.Run("sound"));
        Assert.True(Helper.isSoundOn());
        Program.Run("rate");
        Assert.Equal("sound: button click", Host.Output.Last(line => line.StartsWith("sound:")));
        Assert.Equal(2, Host.Output.Count(line => line.StartsWith("sound:")));
    }

    [Fact]
    public void OkHidesTheGoalPanelAndShowsTheLevelScreen()
    {
        Play.Start();
        Assert.Equal((true, false), (Play.Shows("goal"), Play.Shows("level screen")));
        Program.Run("ok");
        Assert.Equal((false, true), (Play.Shows("goal"), Play.Shows("level screen")));
    }
}
