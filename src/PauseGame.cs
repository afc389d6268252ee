/*
 * Holds the pause window with its level and score labels.
 */
using System;
using UnityEngine;

[Serializable]
public class PauseGame
{
    public GameObject pausedWindow;
    public UILabel txtlevel;
    public UILabel txtScore;
}
