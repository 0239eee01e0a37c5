/*
 * Holds the running numbers for one play of a level: collected items, score multiplier, magnet
 * time, elapsed time and progress along the level. Update advances the timer only while StartTimer
 * has set measureTime, counts down the magnet and multiplier windows, and raises the HUD's
 * new-high-score notice once. GameManager drives the timer and reads coins, time and treasures for
 * the results.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class GameStats : MonoBehaviour {
    [NonSerialized]
    public static GameStats info;
    private bool newHighScore;

    public int lives;

    public float levelLength;
    public float distance = 0;
    public float progress = 0;
    public int startPosition = 0;

    public int multi;
    public float multiTimer;

    public int points = 0;

    public int coins = 0;
    public int treasures = 0;
    public int keys;
    public bool diamond;

    public float energy;

    public string gameTime = "00:00:00";

    public float time = 0;
    public bool measureTime = false;

    public int highScore;

    public bool playerDead = false;
    public bool playerInWater = false;

    public PlayerUnlocks playerUnlocks;

    public bool noCollisionCheck;

    private float startTime;

    /// <summary>
    /// multi starts at 1, so SetCoins adds coins unscaled until SetMulti raises it.
    /// </summary>
    public GameStats()
    {
        multi = 1;
    }

    public virtual void Awake()
    {
        info = this;
    }

    public virtual void Start() {
        // Outside the editor every run starts with no session lives, so lives set in the inspector
        // only apply in the editor.
        if (!Application.isEditor) lives = 0;
        highScore = PlayerPrefs.GetInt("BestScore");

        measureTime = false;
        startTime = Time.time;
        playerDead = false;
    }


    public virtual void Update() {
        if (measureTime)
        {
            time += Time.deltaTime;
        }

        if (playerUnlocks.magnetTimer > 0)
        {
            playerUnlocks.magnetTimer -= Time.deltaTime;
        }

        // The magnet is on while its timer runs or while coinMagnetOR forces it.
        playerUnlocks.coinMagnet = (playerUnlocks.magnetTimer > 0 || playerUnlocks.coinMagnetOR);

        if (!playerDead && CharControl.info.controlPlayer)
        {
            gameTime = MyTools.GetTimeString(time, "00:00:00");

        }

        if( multiTimer > 0)
        {
            multiTimer -= Time.deltaTime;
        }

        multiTimer = Mathf.Clamp(multiTimer, 0, 100);

        // When the window runs out the multiplier falls back to 1; multi 3 with multiTime 5
        // returns to 1 five seconds after the last SetMulti.
        if (multiTimer <= 0)
            multi = 1;

        // The newHighScore flag makes this fire at most once per component instance.
        if (coins > highScore && !newHighScore)
        {
            HudControl.info.NewHighScore();
            newHighScore = true;
        }

        progress = distance / levelLength;

    }


    public virtual void StartTimer()
    {
        measureTime = true;
    }

    public virtual void StopTimer()
    {
        measureTime = false;
    }

    public virtual void ResetTimer()
    {
        startTime = Time.time;
        time = 0;
    }

    /// <summary>
    /// q 2 with multi 3 adds 6, while SetCoinsRaw ignores the multiplier.
    /// </summary>
    public virtual void SetCoins(int q) { coins += q * multi; }
    public virtual void SetCoinsRaw(int q) { coins += q; }
    public virtual void Magnet() { playerUnlocks.magnetTimer = 20; }
    public virtual void SetMulti(int i)
    {
        multi += i;
        multiTimer = LevelSettings.info.rules.multiTime;
    }
}
