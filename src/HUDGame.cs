/*
 * Holds the HUD window, its labels and time slider, plus score, search and swap counts.
 */
using System;
using UnityEngine;

[Serializable]
public class HUDGame
{
    public GameObject hudWindow;
    public UILabel txtlevel;
    public UILabel txtscore;
    public UILabel txtsearch;
    public UILabel txtswap;
    public UISlider timeLine;
    public int score;
    public int search;
    public int swap;
}
