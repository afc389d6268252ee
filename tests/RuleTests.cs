/*
 * Checks rules on fixed boards through the same host: which two clicked items can match and the
 * path shown, how the items left slide for each direction, and that game over keeps a higher best
 * score. Rows count from the bottom, so row 5 lies above the top row.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// The fourth case links the 2s by leaving the board to row 5 and back, three segments; the
    /// third turns twice through the empty column 2; the last two have no path.
    /// </summary>
    [Theory]
    [InlineData("0..0|1234|5678|9123", "4 1", "4 4", "(4,1) (4,4)")]
    [InlineData("0...|123.|4560|7891", "4 1", "2 4", "(4,1) (4,4) (2,4)")]
    [InlineData("0.12|3.45|6.78|9.01", "4 1", "1 3", "(4,1) (4,2) (1,2) (1,3)")]
    [InlineData("1020|3456|7891|2345", "4 2", "4 4", "(4,2) (5,2) (5,4) (4,4)")]
    [InlineData("2443|7105|6017|3562", "3 3", "2 2", null)]
    [InlineData("2443|7105|6017|3562", "4 1", "1 4", null)]
    public void TwoItemsMatchOnlyAlongAPathOfAtMostThreeSegments(string board, string first, string second, string path)
    {
        GameHost host = Play.Host(GameTests.Saved, board.Split('|'));
        host.Begin();
        host.Execute("click " + first);
        string screen = host.Execute("click " + second);
        if (path == null)
        {
            Assert.DoesNotContain("Path:", screen);
            Assert.Equal(board, Play.Board(screen));
        }
        else
        {
            Assert.Contains("  Path: " + path + "\n", screen);
        }
    }

    /// <summary>
    /// With RightToTop_LeftToBot on 4 columns, column 2 falls (2,_,8,2 becomes _,2,8,2) and column
    /// 3 rises (3,_,9,3 becomes 3,9,3,_).
    /// </summary>
    [Theory]
    [InlineData(LevelDetail.DirectionMove.TopToBot, "1..4|5236|7895|1234")]
    [InlineData(LevelDetail.DirectionMove.RightToLeft, "1234|56..|7895|1234")]
    [InlineData(LevelDetail.DirectionMove.LeftRightToMid, "1234|..56|7895|1234")]
    [InlineData(LevelDetail.DirectionMove.RightToTop_LeftToBot, "1.34|5296|7835|12.4")]
    public void ItemsLeftSlideTheWayOfTheLevelsDirection(LevelDetail.DirectionMove direction, string board)
    {
        GameHost host = Play.Host(GameTests.Saved, "1234", "5006", "7895", "1234");
        host.gamePlay.listLevel[0].directionType = direction;
        host.Begin();
        host.Execute("click 3 2");
        Assert.Equal(board, Play.Board(host.Execute("click 3 3")));
    }

    [Fact]
    public void GameOverKeepsAHigherBestScore()
    {
        GameHost host = Play.Host("PassLevel=0 Score=40 Search=3 Swap=0 BestPassLevel=1 BestScore=500", GameTests.BlockedBoard);
        host.Begin();
        host.Execute("press Swap");
        Assert.Equal(500, PlayerPrefs.GetInt("BestScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("BestPassLevel"));
    }
}
