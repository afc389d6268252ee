/*
 * Holds the completed-level window, its three labels and its Next button.
 */
using System;
using UnityEngine;

[Serializable]
public class CompletedGame
{
    public GameObject completedWindow;
    public UILabel txtTitle;
    public UILabel txtScore;
    public UILabel txtDescription;
    public GameObject btnNext;
}
