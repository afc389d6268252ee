/*
 * Holds the game-over window with its level and score labels.
 */
using System;
using UnityEngine;

[Serializable]
public class GameOver
{
    public GameObject gameOverWindow;
    public UILabel txtlevel;
    public UILabel txtScore;
}
