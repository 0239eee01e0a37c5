/*
 * Per-level tuning read by GameManager and GameStats: intro timings, star targets and multiplier
 * window, preload-camera sweep and visual level mode. In endless mode, a stored best score above
 * 200 lets Awake switch the mode at random.
 */
using System;
using UnityEngine;

[Serializable]
public class Intro {

    public float startDelay;
    public float fadeInTime;
    public float cameraIntroLength; 
    public float playerControlTime; 

    public Intro()
    {
        startDelay = 1;
        fadeInTime = 1;
        cameraIntroLength = 2;
        playerControlTime = 2;
    }
}

[Serializable]
public class Rules {
    public GameTypes mode;

    public float targetTime;
    public int targetCoins;
    public int targetTreasures;
    public float multiTime;

    public Rules()
    {
        targetTime = 45;
        targetCoins = 60;
        targetTreasures = 3;
        multiTime = 5;
    }
}

[Serializable]
public class LevelSettings : MonoBehaviour {
    [NonSerialized]
    public static LevelSettings info;

    public Rules rules;
    public Intro intro;
    /// <summary>
    /// Seconds and units per second for the CasheLevel sweep.
    /// </summary>
    public int casheTime = 2;
    public int casheSpeed = 400;
    public LevelMode levelMode;

    public virtual void Awake()
    {

        // Only the first instance registers as info.
        if(info == null)
        info = this;

        // When the first Chance(50) passes, a second one picks Elements or Space.
        if (rules.mode == GameTypes.Endless && PlayerPrefs.GetInt("BestScore") > 200 && MyTools.Chance(50) )
        {
                levelMode = (MyTools.Chance(50)) ? LevelMode.Elements : LevelMode.Space;


        }
    }
}
