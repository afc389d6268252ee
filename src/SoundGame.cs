/*
 * Groups two audio sources and five clips; the host gives each clip its field's name.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundGame
{
    public AudioSource actionSound;
    public AudioSource levelSound;
    public AudioClip clipLevelLoaded;
    public AudioClip clipSelection;
    public AudioClip clipWrong;
    public AudioClip clipCorrect;
    public AudioClip clipLevelSwap;
}
