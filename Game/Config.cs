/*
 * Groups the tunable settings, player movement and energy costs, graphics and fog, and per-level
 * colours and materials, under one Config component that persists across scenes. Config.Awake
 * keeps the first instance in the static info and destroys later duplicates. It then applies frame
 * rate and vsync from the surviving instance's graphics settings. The language is reloaded from
 * PlayerPrefs on Awake and on every level load.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerConfig
{
    public PlayerConfig()
    {
        endScale = 1.85f;
        blinkInterval = 0.08f;
        runSpeed = 10;
        sprintSpeed = 17;
        speedUp = 6;
        slowDown = 12;
        jumpSpeed = 12;
        doubleJumpSpeed = 10;
        maxJumpSpeed = 14;
        doubleJumpTime = 0.2f;
        lateJumpTime = 0.2f;
        pushDownHeight = 3;
        strafeSpeed = 7;
        strafeSpeedAir = 5;
        strafeSpeedSlide = 3.5f;
        slideTime = 1;
        slideSpeedDamp = 3;
        powerSlideTime = 0.22f;
        powerSlideSpeed = 18;
        rollTime = 0.56f;
        rollSpeed = 10;
        slideHeight = 0.8f;
        gravity = 35;
        accelSens = 1.4f;
        invertAccel = true;
        balanceAccelSens = 2;
        balanceSteerForce = 600;
        balanceGravity = 80;
        balanceLimit = 65;
        energySprintPerSec = 0.5f;
        energyRegenPerSec = 0.3f;
        energyDoubleJump = 0.5f;
        energyPowerSlide = 0.4f;
        energyRoll = 0.2f;
        energyActionLimit = 0.25f;
        magnetRadius = 1;
    }

    public GameObject prefab;

    public float endScale;

    public float blinkInterval;

    public float runSpeed;

    public float sprintSpeed;

    public float speedUp;

    public float slowDown;

    public float jumpSpeed;

    public float doubleJumpSpeed;

    public float maxJumpSpeed;

    public float doubleJumpTime;

    public float lateJumpTime;

    public float pushDownHeight;

    public float strafeSpeed;

    public float strafeSpeedAir;

    public float strafeSpeedSlide;

    public float slideTime;

    public float slideSpeedDamp;

    public float powerSlideTime;

    public float powerSlideSpeed;

    public float rollTime;

    public float rollSpeed;

    public float slideHeight;

    public float gravity;

    public float accelSens;

    public bool invertAccel;

    public float balanceAccelSens;

    public float balanceSteerForce;

    public float balanceGravity;

    public int balanceLimit;

    public float energySprintPerSec;

    public float energyRegenPerSec;

    public float energyDoubleJump;

    public float energyPowerSlide;

    public float energyRoll;

    public float energyActionLimit;

    public float magnetRadius;
}

[Serializable]
public class GraphicsConfig
{
    public GraphicsConfig()
    {
        // targetFPS -1 is passed straight to Application.targetFrameRate, where Unity uses the
        // platform default. vSync 2 syncs every second vertical blank.
        targetFPS = -1;
        vSync = 2;
        viewDistance = 85;
        fovFactor = 1f;
        fogMode = FogMode.Linear;
        fogDensity = 0.01f;
        useFog = true;
        fogStart = 35;
        fogEnd = 75;
    }

    public int targetFPS;

    public int vSync;

    public bool vsyncEditor;

    public int viewDistance;

    public float fovFactor;

    public FogMode fogMode;

    public float fogDensity;

    public bool useFog;

    public int fogStart;

    public int fogEnd;

    public bool noSky;
}

[Serializable]
public class LevelStyle
{
    public LevelStyle()
    {
        // Colour components are RGBA in the 0 to 1 range.
        fogColor = new Color(0.56f, 0.68f, 0.7f, 1);
        ambientLight = new Color(0.292f, 0.316f, 0.328f, 1f);
    }

    public Color fogColor;

    public Color ambientLight;

    public Material skybox;

    public Material oceanMaterial;
}

[Serializable]
public class Config : MonoBehaviour
{
    public Config()
    {
        music = true;
        sound = true;
    }

    public virtual void Awake()
    {
        // The persistence call comes before the duplicate check, so a duplicate is also marked
        // persistent before being destroyed at the end of the frame.
        DontDestroyOnLoad(transform.gameObject);
        if (info != null)
        {
            Destroy(gameObject);
        }
        else
        {
            info = this;
        }
        // This reads info rather than this, so a duplicate re-applies the surviving instance's
        // frame rate and vsync instead of its own.
        Application.targetFrameRate = info.graphics.targetFPS;
        // In the editor vsync is off unless vsyncEditor is set. While vSyncCount is above 0, Unity
        // ignores targetFrameRate.
        if (Application.isEditor && !info.graphics.vsyncEditor)
        {
            QualitySettings.vSyncCount = 0;
        }
        else
        {
            QualitySettings.vSyncCount = info.graphics.vSync;
        }
        GetLanguage();
    }

    /// <summary>
    /// Unity calls this on each scene load. It re-reads the language and warms up all shaders
    /// before they are first used.
    /// </summary>
    public virtual void OnLevelWasLoaded()
    {
        GetLanguage();
        Shader.WarmupAllShaders();
    }

    public virtual void GetLanguage()
    {
        // The current value serves as the default, so with no saved "language" key the Inspector
        // setting stays in place.
        language = (Languages)PlayerPrefs.GetInt("language", (int)language);
    }

    public Languages language;

    public PlayerConfig player;

    public GraphicsConfig graphics;

    public LevelStyle[] levelStyles;

    public bool noCoins;

    public bool unlockAllLevels;

    public bool hidePlayer;

    public bool music;

    public bool sound;

    [NonSerialized]
    public static Config info;
}
