/*
 * Carries state between scenes: the first instance survives scene loads, and any later one
 * destroys its object. It holds the level index offset and preload flag read when a level starts,
 * and the last level's targets and results that GameManager writes for the menu.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class LoadBuffer : MonoBehaviour {
    [NonSerialized]
    public static LoadBuffer info;

    public bool appStart;
    public int indexOffset;
    public int nextIndex;
    public bool chache;

    public MenuStates nextMenuState;

    public int lastLevel;
    public int lastCoins;
    public float lastTime;
    public int lastTreasures;
    public int lastTargetCoins;
    public float lastTargetTime;
    public int lastTargetTreasures;
    public int lastStars;

    public int keys;
    public bool diamond;

    public LoadBuffer()
    {
        appStart = true;
        // Level scenes start at build index 2, so GameManager subtracts this; index 4 gives level
        // 2.
        indexOffset = 2;
    }

    public virtual void Awake()
    {
        if (info != null)
            Destroy(this.gameObject);
        else
            info = this;

        if( !Application.isEditor )
        nextMenuState = MenuStates.Main;

        DontDestroyOnLoad(transform.gameObject);
    }

    public virtual void LateUpdate()
    {
        // appStart stays true only until the end of this instance's first frame.
        if (appStart)
            appStart = false;
    }
}
