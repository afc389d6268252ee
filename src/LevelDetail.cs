/*
 * A serializable record of one level's settings: its number, row and col counts, unlockItem,
 * maxTime, bonnusTimes (20 by default), FIX_COL and FIX_ROW, map, and the DirectionMove in which
 * the items left slide after a match.
 */
using System;

[Serializable]
public class LevelDetail
{
    public int level;
    public int row;
    public int col;
    public int unlockItem;
    public float maxTime;
    public float bonnusTimes = 20f;
    public int FIX_COL = 6;
    public int FIX_ROW = 8;
    public DirectionMove directionType;
    public int[][] map;

    public enum DirectionMove
    {
        None,
        BotToTop,
        TopToBot,
        BotTopToMid,
        MidToBotTop,
        RightToBot_LeftToTop,
        RightToTop_LeftToBot,
        LeftToRight,
        RightToLeft,
        LeftRightToMid,
        MidToLeftRight,
        TopToRight_BotToLeft,
        TopToLeft_BotToRight,
        Mid_To_LeftRightBotTop,
        LeftRightBotTop_To_Mid
    }
}
