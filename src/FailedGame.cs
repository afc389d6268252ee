/*
 * Holds the failed-level window and its title, score and description labels.
 */
using System;
using UnityEngine;

[Serializable]
public class FailedGame
{
    public GameObject failedWindow;
    public UILabel txtTitle;
    public UILabel txtScore;
    public UILabel txtDescription;
}
