/*
 * Plays whole games through GameHost as a player would: Play.Host writes PlayerPrefs and, if rows
 * are given, a saved board; Begin shows the first screen; and Execute takes commands such as click
 * ROW COL, press BUTTON, wait SECONDS and escape, and returns the new screen. Checks then read
 * that screen, the lines Play.Said collects (sounds, ads) and the PlayerPrefs left behind. In
 * commands and paths row 1 is the bottom row, while Play.Board lists rows top first. Every test
 * starts from cleared PlayerPrefs, because all of them share the one PlayerPrefs.txt file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Level 1 with the starting counts; a test that also passes rows gets that exact layout
    /// instead of one the game makes.
    /// </summary>
    public const string Saved = "PassLevel=0 Score=0 Search=3 Swap=3";
    /// <summary>
    /// Rows top first, each row two side-by-side pairs: (4,1) and (4,2) hold the two 0s, and row 1,
    /// the bottom row, is 6677.
    /// </summary>
    public static readonly string[] PairsBoard = { "0011", "2233", "4455", "6677" };
    // Only the 4s on the top row can be matched; once they are gone, no pair can.
    public static readonly string[] BlockedBoard = { "2443", "7105", "6017", "3562" };

    [Fact]
    public void NewGameDrawsLevelOneWithAFullTimeLineThatRunsDown()
    {
        GameHost host = Play.Host(string.Empty);
        string screen = host.Begin();
        Assert.Contains("Level 1   Score 0   Search 3   Swap 3\n  Time [####################] 100%", screen);
        string board = Play.Board(screen);
        Assert.Equal(16, board.Count(char.IsDigit));
        // Every kind appears an even number of times, so all 16 items of the 4 by 4 board can be
        // paired off.
        Assert.All(board.Where(char.IsDigit).GroupBy(kind => kind), kind => Assert.Equal(0, kind.Count() % 2));
        // One second is about 0.8% of level 1's 120 s, so the bar drops from 100% to 99%.
        Assert.Contains("] 99%", host.Execute("wait 1"));
    }

    [Fact]
    public void MatchShowsThePathRemovesThePairAndAddsScoreAndTime()
    {
        GameHost host = Play.Host(GameTests.Saved, GameTests.PairsBoard);
        host.Begin();
        // The 10 s wait first lowers the bar (110 of 120 s, about 91.7%, shown as 91%), which
        // leaves room for the time a match gives back to show.
        Assert.Contains("] 91%", host.Execute("wait 10"));
        host.Execute("click 4 1");
        string screen = host.Execute("click 4 2");
        // Adjacent cells give a one-segment path that lists only the two ends, as (row,col).
        Assert.Contains("Path: (4,1) (4,2)\n", screen);
        Assert.Equal("..11|2233|4455|6677", Play.Board(screen));
        Assert.Contains("Score 10 ", screen);
        // The bar climbs from 91% back to 95%, so a match adds time.
        Assert.Contains("] 95%", screen);
        Assert.Contains("Sound: clipCorrect", Play.Said());
        host.Execute("click 4 3");
        // 4 3 and 4 4 are the top row's 1s; a score above 20 means this second match earned more
        // than the first one's 10.
        Assert.True(Play.Number(host.Execute("click 4 4"), "Score") > 20);
    }

    [Fact]
    public void WrongPickPlaysTheWrongSoundAndChangesNothingElse()
    {
        GameHost host = Play.Host(GameTests.Saved, GameTests.PairsBoard);
        host.Begin();
        // Two wrong picks: different kinds (the 0 at 4 1 and the 1 at 4 3), then the same cell
        // clicked twice.
        foreach (string[] pick in new[] { new[] { "4 1", "4 3" }, new[] { "3 1", "3 1" } })
        {
            host.Execute("click " + pick[0]);
            // Clears the first click's selection sound, so the next check sees only the wrong
            // sound.
            Play.Said();
            string screen = host.Execute("click " + pick[1]);
            // Volume 0 because LockSound is unset and reads as 0.
            Assert.Equal("Sound: clipWrong at volume 0\n", Play.Said());
            Assert.Equal(string.Join("|", GameTests.PairsBoard), Play.Board(screen));
            // No cell keeps a '[' mark, so the first pick is let go as well.
            Assert.DoesNotContain("[", string.Concat(Enumerable.Range(1, 4).Select(row => Play.Row(screen, row))));
            Assert.Contains("Score 0 ", screen);
        }
    }

    [Fact]
    public void ItemsLeftSlideTheLevelsWayAfterAMatch()
    {
        // PassLevel=1 plays level 2, whose direction is BotToTop: the 0s at row 2, columns 2 and
        // 3, leave gaps that the items below fill, e.g. column 2 reads 1,3,_,1 top down and
        // becomes 1,3,1,_.
        GameHost host = Play.Host("PassLevel=1 Score=0 Search=3 Swap=3", "314052", "234510", "500245", "112334");
        host.Begin();
        host.Execute("click 2 2");
        Assert.Equal("314052|234510|512245|1..334", Play.Board(host.Execute("click 2 3")));
    }

    [Fact]
    public void SearchBlinksAPairThatCanBeMatchedWhileAnyIsLeft()
    {
        GameHost host = Play.Host(GameTests.Saved, GameTests.PairsBoard);
        host.Begin();
        string screen = host.Execute("press Search");
        // On this board Search marks the bottom row's two 6s, each drawn as "(6)".
        Assert.Equal("(6)(6) 7  7 ", Play.Row(screen, 1));
        Assert.Equal(2, Play.Blinking(screen).Count);
        Assert.Contains("Search 2 ", screen);
        // With no Search left, pressing it marks nothing and leaves the board and both counts as
        // they were.
        host = Play.Host("PassLevel=0 Score=0 Search=0 Swap=3", GameTests.PairsBoard);
        host.Begin();
        screen = host.Execute("press Search");
        Assert.Empty(Play.Blinking(screen));
        Assert.Equal(string.Join("|", GameTests.PairsBoard), Play.Board(screen));
        Assert.Contains("Search 0   Swap 3", screen);
    }

    [Fact]
    public void SwapShufflesTheBoardAndWithNoneLeftTheGameIsOver()
    {
        GameHost host = Play.Host(GameTests.Saved, GameTests.BlockedBoard);
        string before = Play.Board(host.Begin());
        string after = Play.Board(host.Execute("press Swap"));
        Assert.NotEqual(before, after);
        // The sorted kinds are equal, so the shuffle moves items without adding or losing any.
        Assert.Equal(before.OrderBy(kind => kind), after.OrderBy(kind => kind));
        // With Swap at 0, pressing Swap ends the game even though the 4s could still be matched.
        host = Play.Host("PassLevel=0 Score=40 Search=3 Swap=0", GameTests.BlockedBoard);
        host.Begin();
        Assert.Contains("[Game Over]\n  Level: 1\n  Score: 40\n  Buttons: Home\n", host.Execute("press Swap"));
        Assert.Contains("Ad: shown", Play.Said());
        // Game over keeps 40 as BestScore and deletes PassLevel and DataMap, so PassLevel reads 0,
        // level 1, again.
        Assert.Equal(40, PlayerPrefs.GetInt("BestScore"));
        Assert.False(PlayerPrefs.HasKey("PassLevel"));
        Assert.False(PlayerPrefs.HasKey("DataMap"));
    }

    [Fact]
    public void WithNoPairLeftToMatchTheGameShufflesItself()
    {
        GameHost host = Play.Host(GameTests.Saved, GameTests.BlockedBoard);
        host.Begin();
        // These are the top row's 4s; level 1's direction is None, so nothing slides afterwards
        // and no pair is left.
        host.Execute("click 4 2");
        string before = Play.Board(host.Execute("click 4 3"));
        // Within 3 s the game sees that no pair can be matched and spends one Swap on a shuffle: 3
        // becomes 2.
        string screen = host.Execute("wait 3");
        Assert.Contains("Swap 2", screen);
        Assert.NotEqual(before, Play.Board(screen));
    }

    [Fact]
    public void TimeOutFailsTheLevelAndReplayStartsItAgain()
    {
        GameHost host = Play.Host(string.Empty);
        host.Begin();
        // 120 s of waiting empties level 1's whole bar.
        string screen = host.Execute("wait 120");
        Assert.Contains("[Failed]\n  Failed Level 1\n  Score: 0\n  Current level: 1\n  Row: 4\n  Collumn: 4\n  Unlock Items: 4\n  Direction: None\n  Buttons: Replay, Home\n", screen);
        Assert.Contains("Ad: shown", Play.Said());
        // Replay starts level 1 again with a full bar and 16 new items.
        screen = host.Execute("press Replay");
        Assert.Contains("[HUD]\n  Level 1   Score 0   Search 3   Swap 3\n  Time [####################] 100%", screen);
        Assert.Equal(16, Play.Board(screen).Count(char.IsDigit));
    }

    [Fact]
    public void ClearingTheBoardCompletesTheLevelAndNextDrawsTheNextOne()
    {
        GameHost host = Play.Host(GameTests.Saved, "0011", "....", "....", "....");
        host.Begin();
        host.Execute("click 4 1");
        host.Execute("click 4 2");
        host.Execute("wait 4");
        host.Execute("click 4 3");
        host.Execute("click 4 4");
        // Matching the 0s and then the 1s clears the only items; the 3 s wait gives the Completed
        // window time to appear.
        string screen = host.Execute("wait 3");
        Assert.Contains("[Completed]\n  Completed Level 1\n", screen);
        // The window previews level 2: 4 rows by 6 columns, 5 unlock items, BotToTop.
        Assert.Contains("  Next level: 2\n  Row: 4\n  Collumn: 6\n  Unlock Items: 5\n  Direction: BotToTop\n  Buttons: Next, Home\n", screen);
        Assert.Contains("Ad: shown", Play.Said());
        Assert.Equal(1, PlayerPrefs.GetInt("PassLevel"));
        screen = host.Execute("press Next");
        // Level 2 opens with the score saved in PlayerPrefs, Search and Swap at 4, and 24 items, 4
        // rows times 6 columns.
        Assert.Contains("Level 2   Score " + PlayerPrefs.GetInt("Score") + "   Search 4   Swap 4", screen);
        Assert.Equal(24, Play.Board(screen).Count(char.IsDigit));
    }

    [Fact]
    public void ClearingTheLastLevelCompletesTheGameAndKeepsTheBestScore()
    {
        // PassLevel=2 plays level 3, the last one: a 6 by 6 board whose only items are the two 0s
        // at the top left, so one match finishes the game.
        GameHost host = Play.Host("PassLevel=2 Score=300 Search=3 Swap=3", "00....", "......", "......", "......", "......", "......");
        host.Begin();
        host.Execute("click 6 1");
        host.Execute("click 6 2");
        string screen = host.Execute("wait 3");
        Assert.Contains("[Completed]\n  Completed Game\n  Level: 3   Score: " + PlayerPrefs.GetInt("BestScore") + "\n", screen);
        Assert.Contains("  Buttons: Home\n", screen);
        // BestScore ends above the 300 carried in, so the final match's points count toward it.
        Assert.True(PlayerPrefs.GetInt("BestScore") > 300);
        Assert.False(PlayerPrefs.HasKey("PassLevel"));
    }

    [Fact]
    public void PauseSavesTheBoardAndTimeWhichStandStillTillContinue()
    {
        GameHost host = Play.Host(string.Empty);
        host.Begin();
        // The Pause button and the Escape key must each behave the same way.
        foreach (string pause in new[] { "press Pause", "escape" })
        {
            // timeLine.value is the bar's fill, from 0 to 1.
            float time = host.gamePlay.hudGame.timeLine.value;
            Assert.Contains("[Paused]\n  Level: 1\n  Score: 0\n  Buttons: Continue, Home\n", host.Execute(pause));
            // DataMap holds one entry per cell: 16 for the 4 by 4 board.
            Assert.Equal(16, PlayerPrefs.GetString("DataMap").Split(' ', StringSplitOptions.RemoveEmptyEntries).Length);
            // CurTimeLevel is the time left in seconds: the fill times level 1's 120 s, e.g. a
            // fill of 0.99 is 118.8 s.
            Assert.Equal(time * 120f, PlayerPrefs.GetFloat("CurTimeLevel"), 0.1f);
            host.Execute("wait 5");
            Assert.Contains("[HUD]\n  Level 1   Score 0   Search 3   Swap 3\n", host.Execute("press Continue"));
            // Running for 5 s would cost 5/120, about 0.042 of the bar, far beyond the 0.003
            // allowed, so the clock must stand still while paused.
            Assert.Equal(time, host.gamePlay.hudGame.timeLine.value, 0.003f);
        }
    }

    [Fact]
    public void NextStartAfterHomeBringsTheSavedGameBack()
    {
        GameHost host = Play.Host("PassLevel=1 Score=35 Search=4 Swap=1");
        host.Begin();
        host.Execute("wait 10");
        // With no board given, level 2 makes its own; Search marks a matchable pair, and clicking
        // both blinking places matches it.
        string screen = host.Execute("press Search");
        foreach (string place in Play.Blinking(screen))
        {
            screen = host.Execute("click " + place);
        }
        string board = Play.Board(screen);
        // 35 plus 10 for the pair, and Search spent down to 3.
        Assert.Contains("Level 2   Score 45   Search 3   Swap 1\n", screen);
        string time = screen.Split('\n').First(line => line.StartsWith("  Time"));
        host.Execute("press Pause");
        host.Execute("press Home");
        // A fresh host starts from what Pause saved: the same board with 22 items (24 less the
        // pair) and the same time line, while the score and Search come back as 35 and 4, their
        // PlayerPrefs values from before the match.
        screen = new GameHost().Begin();
        Assert.Contains("Level 2   Score 35   Search 4   Swap 1\n" + time + "\n", screen);
        Assert.Equal(board, Play.Board(screen));
        Assert.Equal(22, board.Count(char.IsDigit));
    }

    [Fact]
    public void HomeOrEscapeOnAWindowLoadsTheMenuAndTheHostEnds()
    {
        // Each input pauses, then leaves the window by Home or by Escape; the trailing press
        // Continue must go unread, because the host ends once 1.Menu loads.
        foreach (string input in new[] { "press Pause\npress Home\npress Continue\n", "press Pause\nescape\npress Continue\n" })
        {
            PlayerPrefs.DeleteAll();
            // Main reads its commands from standard input.
            Console.SetIn(new StringReader(input));
            Play.Said();
            GameHost.Main();
            Assert.Equal("1.Menu", Application.loadedLevelName);
            Assert.EndsWith("[Paused]\n  Level: 1\n  Score: 0\n  Buttons: Continue, Home\nThe game loads the scene 1.Menu, the menu, which is not part of this project. The host ends.\n", Play.Said());
        }
    }

    [Fact]
    public void EverySoundPlaysAtVolumeOneOnlyWhenLockSoundIsOne()
    {
        foreach (int lockSound in new[] { 1, 0 })
        {
            GameHost host = Play.Host("LockSound=" + lockSound);
            host.Begin();
            host.Execute("click 1 1");
            // Play.Host cleared the output before Begin, so Begin's level-loaded sound and the
            // click's selection sound arrive together, each at volume LockSound.
            Assert.Equal("Sound: clipLevelLoaded at volume " + lockSound + "\nSound: clipSelection at volume " + lockSound + "\n", Play.Said());
        }
    }

    [Fact]
    public void AnAdIsShownAtPauseAndTheNextOneLoaded()
    {
        GameHost host = Play.Host(string.Empty);
        host.Begin();
        Play.Said();
        host.Execute("press Pause");
        Assert.Equal("Ad: shown\n", Play.Said());
        host.Execute("wait 2");
        // The ad shows at once on pause, and the next one is loaded within the following 2 s.
        Assert.Equal("Ad: loaded\n", Play.Said());
    }
}
