/*
 * Runs one level scene from start to finish. Awake finds the scene's named cameras, spawns, end
 * marker and ocean, and registers the static instance. Start spawns the player when no CharControl
 * instance exists yet, applies graphics, then hands off to the Intro coroutine or to InstantStart.
 * Play state lives in the pause, canPause and show*Screen flags and in Time.timeScale, which
 * Pause, PauseUI, Resume, Die and BulletTime all write, so their order matters. Death runs Update,
 * then Die, then UseLive or DontUseLive, then Respawn. A finished level runs EndLevel, GetResult
 * and SetBuffer before loading scene 0, with results carried across in LoadBuffer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake; LevelEnd and other scripts call into the manager through
    /// it.
    /// </summary>
    [NonSerialized]
    public static GameManager info;

    private Transform cacheCam;

    public int currentLevel;

    private bool levelCached = false;

    private Transform startCam;
    private Transform endCam;
    private Transform ocean;

    [HideInInspector]
    public Transform player;

    [HideInInspector]
    public Transform endPoint;

    [HideInInspector]
    public float timeBonus = 0;

    /// <summary>
    /// Timer value that Respawn restores, so after a respawn the clock resumes from here rather
    /// than from the moment of death.
    /// </summary>
    [HideInInspector]
    public float checkpointTime = 0;

    private Transform levelEnd;
    private Transform playerSpawn;
    private Transform playerSpawnDebug;

    /// <summary>
    /// Stays false until the intro finishes or InstantStart runs, and EndLevel clears it again;
    /// Update, Pause and PauseUI ignore pause input while it is false.
    /// </summary>
    private bool canPause;

    public GameObject[] lights;

    /// <summary>
    /// Only honoured in the editor, because Start forces it false in builds. When set, the player
    /// spawns at PlayerStartDebug and InstantStart replaces the intro.
    /// </summary>
    public bool testMode;
    public bool forceTut;

    [HideInInspector]
    public bool showDeadScreen;

    [HideInInspector]
    public bool showStartScreen;

    [HideInInspector]
    public bool showPauseScreen;

    [HideInInspector]
    public bool showStatsScreen;

    public bool pause = false;

    /// <summary>
    /// True only for the single frame that Resume waits before restoring timeScale.
    /// </summary>
    [HideInInspector]
    public bool resume = false;

    public GameObject AdBanner;

    public virtual void Awake()
    {

        // Clamps a stored negative life count back to zero before Die and UseLive read it.
        if (PlayerPrefs.GetInt("Lives") < 0)
            PlayerPrefs.SetInt("Lives", 0);

        // GameObject.Find returns null for a missing object, so each of these named scene objects
        // must exist or .transform throws here.
        cacheCam = GameObject.Find("PreloadCam").transform;

        playerSpawn = GameObject.Find("PlayerStart").transform;
        playerSpawnDebug = GameObject.Find("PlayerStartDebug").transform;
        levelEnd = GameObject.Find("PlayerEnd").transform;
        ocean = GameObject.Find("Ocean").transform;

        endCam = GameObject.Find("CamEnd").transform;
        startCam = GameObject.Find("CamStart").transform;

        info = this;

        AdBanner = GameObject.Find("AdMobBanner");
    }

    public virtual void Start()
    {
        // Level scenes sit after LoadBuffer's offset, so build index 5 with offset 2 gives level
        // 3.
        currentLevel = Application.loadedLevel - LoadBuffer.info.indexOffset;

        SetGraphics();

        testMode = Application.isEditor && testMode;

        Transform start = (!testMode) ? playerSpawn : playerSpawnDebug;

        if (CharControl.info == null) // On first start
        {
            // The next line dereferences CharControl.info right after Instantiate, so it relies on
            // the spawned prefab registering that instance during Awake, which Unity runs inside
            // Instantiate.
            player = ((GameObject)Instantiate(Config.info.player.prefab, start.position, start.rotation)).transform;
            CharControl.info.spawnPoint = start;
            // Truncated to an int, so an x of 12.7 is stored as 12.
            GameStats.info.startPosition = (int)player.position.x;
        }

        // Input stays off until Intro's playerControlTime wait or InstantStart turns it back on.
        CharControl.info.controlPlayer = false;

        if (!testMode) StartCoroutine(Intro());
        else InstantStart();

        // Absolute x span between spawn and end, used by GameStats as the divisor for progress; a
        // spawn at x 0 and an end at x -500 gives 500.
        GameStats.info.levelLength = Mathf.Abs(playerSpawn.position.x - levelEnd.position.x);

        if (AdBanner != null) AdBanner.SendMessage("Hide", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Update()
    {
        // Started every frame while the player is dead. Die sets showDeadScreen before its first
        // yield, so every later start exits at once.
        if (GameStats.info.playerDead) StartCoroutine(Die());

        if (canPause && Input.GetKeyDown(KeyCode.Escape))
        {
            if (!pause) Pause(true);
            else StartCoroutine(Resume());
        }
    }

    /// <summary>
    /// menu chooses whether the HUD pause menu opens. The guard ignores repeat calls, calls before
    /// canPause is set and calls during death.
    /// </summary>
    public virtual void Pause( bool menu ) {
        if (pause || !canPause || GameStats.info.playerDead)
            return;

        // Halts this component's running coroutines, such as BulletTime, so none of them keeps
        // changing timeScale after the freeze below.
        StopAllCoroutines();

        pause = true;
        showPauseScreen = true;

        if (menu)
            HudControl.info.Pause();

        // timeScale 0 freezes scaled time, so WaitForSeconds and deltaTime-driven motion stop
        // until Resume.
        Time.timeScale = 0;

        if (AdBanner != null) AdBanner.SendMessage("Show", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Unlike Pause, this toggles: a call while paused resumes, and pausing here always opens the
    /// HUD pause menu.
    /// </summary>
    public virtual void PauseUI()
    {
        if (!canPause || GameStats.info.playerDead)
            return;

        if (pause)
            StartCoroutine(Resume());
        else
        {
            StopAllCoroutines();

            pause = true;
            showPauseScreen = true;

            HudControl.info.Pause();

            Time.timeScale = 0;

            if (AdBanner != null) AdBanner.SendMessage("Show", SendMessageOptions.DontRequireReceiver);
        }
    }
    
    /// <summary>
    /// Restarts the run timer and clears pause at once, but waits one frame before restoring
    /// timeScale and hiding the screens. yield return null still advances at timeScale 0, where
    /// WaitForSeconds would not.
    /// </summary>
    public virtual IEnumerator Resume() {
        if (AdBanner != null) AdBanner.SendMessage("Hide", SendMessageOptions.DontRequireReceiver);

        GameStats.info.StartTimer();

        HudControl.info.Resume();

        resume = true;
        pause = false;

        yield return null;

        Time.timeScale = 1;

        showPauseScreen = false;
        showDeadScreen = false;

        resume = false;
    }
    
    public virtual IEnumerator Die() {

        if (showDeadScreen) yield break;

        showDeadScreen = true;

        GameStats.info.StopTimer();

        CharControl.info.gameObject.SetActive(false);

        // Coins serve as the score; the <= means a tie still writes.
        if (PlayerPrefs.GetInt("BestScore") <= GameStats.info.coins)
            PlayerPrefs.SetInt("BestScore", GameStats.info.coins);

        yield return new WaitForSeconds(1.2f);

        Pause(false);

        // Offers a life only when stored plus session lives exceed zero and the spawn point has
        // moved off the level's start spawn. For example, 0 stored and 1 session life while still
        // at the start spawn goes straight to ShowDead.
        if (PlayerPrefs.GetInt("Lives") + GameStats.info.lives > 0 && CharControl.info.spawnPoint != playerSpawn)
            HudControl.info.ShowUseLives();
        else
            HudControl.info.ShowDead();

        if (AdBanner != null) AdBanner.SendMessage("Show", SendMessageOptions.DontRequireReceiver);
    }
    
    /// <summary>
    /// Spends a session life from GameStats first and touches the stored count only when none are
    /// left; 0 session lives and 3 stored leaves 2 saved.
    /// </summary>
    public virtual void UseLive() {
        int storedLives = PlayerPrefs.GetInt("Lives");

        if (GameStats.info.lives > 0)
            GameStats.info.lives--;
        else
        {
            PlayerPrefs.SetInt("Lives", storedLives - 1);

            PlayerPrefs.Save();
        }

        StartCoroutine(HudControl.info.HideUseLives());

        StartCoroutine(Respawn());
    }
    
    public virtual void DontUseLive()
    {
        StartCoroutine(HudControl.info.HideUseLives());
        HudControl.info.ShowDead();
        showDeadScreen = true;
    }
    
    /// <summary>
    /// Rolls the clock back to checkpointTime, then clears playerDead after 0.2 s of scaled time so
    /// Update stops restarting Die. One frame later it resumes and reactivates the player before
    /// CharControl and TouchControl reset.
    /// </summary>
    public virtual IEnumerator Respawn() {
        GameStats.info.time = checkpointTime;
        yield return new WaitForSeconds(0.2f);

        GameStats.info.playerDead = false;

        yield return null;

        StartCoroutine(Resume());

        player.gameObject.SetActive(true);

        StartCoroutine(CharControl.info.Respawn());
        StartCoroutine(TouchControl.info.Reset());
    }
    
    /// <summary>
    /// Waits a frame and restores timeScale so the next scene does not start frozen, then asks the
    /// menu for its main state and loads scene index 1.
    /// </summary>
    public virtual IEnumerator Menu() {
        yield return null;

        Time.timeScale = 1;

        if (LoadBuffer.info != null)
            LoadBuffer.info.nextMenuState = MenuStates.Main;

        Application.LoadLevel(1);
    }

    /// <summary>
    /// Clearing LoadBuffer.chache makes the reloaded scene skip the CasheLevel sweep and Intro's
    /// start delay.
    /// </summary>
    public virtual void Restart()
    {
        Time.timeScale = 1;
        LoadBuffer.info.chache = false;
        Application.LoadLevel(Application.loadedLevel);
    }

    public virtual void Quit()
    {
        PlayerPrefs.Save();
        Application.Quit();
    }

    /// <summary>
    /// With caching on, moves the preload camera along +x at casheSpeed units per second for
    /// casheTime seconds, then disables it. The defaults of 400 and 2 give about 800 units. With
    /// caching off, the camera is switched off at once.
    /// </summary>
    public virtual IEnumerator CasheLevel()
    {
        if (!LoadBuffer.info.chache)
        {
            cacheCam.gameObject.SetActive(false);
            yield break;
        }

        float t = 0;
        cacheCam.camera.enabled = true;

        while ( t < LevelSettings.info.casheTime )
        {
            cacheCam.Translate(Vector3.right * Time.deltaTime * LevelSettings.info.casheSpeed);
            t+= Time.deltaTime;

            if (t >= LevelSettings.info.casheTime)
            {
                cacheCam.gameObject.SetActive(false);
                levelCached = true;
            }

            yield return null;
        }
    }
    
    /// <summary>
    /// With caching on and default Intro values, there is a 1 s delay before the HUD fade and
    /// camera follow start. Control and a fresh timer follow at 3 s, and pausing is allowed at 5 s.
    /// </summary>
    public virtual IEnumerator Intro()
    {
        TpCamera.info.transform.position = startCam.position;
        TpCamera.info.transform.rotation = startCam.rotation;

        if (Music.info != null)
            StartCoroutine(Music.info.FadeOut(2));

        // Started, not awaited, so the preload sweep runs alongside the intro wait.
        StartCoroutine(CasheLevel());

        if( LoadBuffer.info.chache )
            yield return new WaitForSeconds(LevelSettings.info.intro.startDelay);

        StartCoroutine(HudControl.info.FadeIn(LevelSettings.info.intro.fadeInTime));
        CharControl.info.run = true;
        StartCoroutine(TpCamera.info.Follow(LevelSettings.info.intro.cameraIntroLength));

        yield return new WaitForSeconds(LevelSettings.info.intro.playerControlTime);

        CharControl.info.controlPlayer = true;
        GameStats.info.ResetTimer();
        GameStats.info.StartTimer();

        yield return new WaitForSeconds(2);

        canPause = true;
    }

    /// <summary>
    /// Test-mode path that reaches the same end state as Intro without any waits, and also moves
    /// the ocean 50 units ahead of the player on x.
    /// </summary>
    public virtual void InstantStart()
    {
        Camera.main.transform.position = player.position;
        Camera.main.transform.rotation = player.rotation;

        StartCoroutine(HudControl.info.FadeIn(0.5f));

        CharControl.info.run = true;

        StartCoroutine(TpCamera.info.Follow(1));

        if (ocean != null)
        {
            ocean.position = new Vector3(player.position.x+50, ocean.position.y, ocean.position.z);
        }

        CharControl.info.controlPlayer = true;
        GameStats.info.ResetTimer();
        GameStats.info.StartTimer();
        canPause = true;
    }
    
    public virtual IEnumerator EndLevel()
    {
        // Pausing is blocked first, so Escape is ignored for the rest of the 6 s scaled-time
        // sequence.
        canPause = false;
        
        GameStats.info.StopTimer();

        TpCamera.info.altTarget = endCam;
        TpCamera.info.altSpeed = 1.5f;
        TpCamera.info.followPlayer = false;

        player.position = endPoint.position;
        player.rotation = endPoint.rotation;
        player.parent = endPoint;

        player.localScale = new Vector3(Config.info.player.endScale, Config.info.player.endScale, Config.info.player.endScale);

        CharControl.info.states.end = true;

        SoundFx.info.FadeOutAmbient(2);

        yield return new WaitForSeconds(2);

        StartCoroutine(HudControl.info.FadeOut(2));

        yield return new WaitForSeconds(4);

        // Progress is saved only when LoadBuffer exists. GetResult also fills LoadBuffer through
        // SetBuffer before the scene load below.
        if( LoadBuffer.info != null )
            Progress.SetProgress(currentLevel, GetResult(), GameStats.info.keys, GameStats.info.diamond, GameStats.info.lives);

        Application.LoadLevel(0);
    }

    /// <summary>
    /// One star per met target, 0 to 3. Time 40 against 45, coins 50 against 60 and treasures 3
    /// against 3 gives 2 stars.
    /// </summary>
    public virtual int GetResult()
    {
        int star = 0;
        if (GameStats.info.time <= LevelSettings.info.rules.targetTime) star++;
        if (GameStats.info.coins >= LevelSettings.info.rules.targetCoins) star++;
        if (GameStats.info.treasures >= LevelSettings.info.rules.targetTreasures) star++;

        SetBuffer(star);

        return star;
    }

    /// <summary>
    /// Copies targets and results into the persistent LoadBuffer so the menu scene can show them
    /// under the Win state; it does nothing without a LoadBuffer.
    /// </summary>
    public virtual void SetBuffer(int st)
    {
        if (LoadBuffer.info == null)
            return;

        LoadBuffer.info.nextMenuState = MenuStates.Win;

        LoadBuffer.info.lastLevel = currentLevel;
        LoadBuffer.info.lastTargetCoins = LevelSettings.info.rules.targetCoins;
        LoadBuffer.info.lastTargetTime = LevelSettings.info.rules.targetTime;
        LoadBuffer.info.lastTargetTreasures = LevelSettings.info.rules.targetTreasures;

        LoadBuffer.info.lastCoins = GameStats.info.coins;
        LoadBuffer.info.lastTime = GameStats.info.time;
        LoadBuffer.info.lastTreasures = GameStats.info.treasures;

        LoadBuffer.info.lastStars = st;

        LoadBuffer.info.keys = GameStats.info.keys;
        LoadBuffer.info.diamond = GameStats.info.diamond;
    }

    /// <summary>
    /// Places the ocean 100 units along x past pos and keeps its y and z.
    /// </summary>
    public virtual void ResetOcean(float pos)
    {
        ocean.position = new Vector3(pos+100, ocean.position.y, ocean.position.z);
    }
    
    public virtual void SlowMotion() {
        StartCoroutine(BulletTime());
    }
    
    /// <summary>
    /// Ramps timeScale down by deltaTime*5 per frame until it reaches 0.3, holds for 0.3 scaled
    /// seconds (about 1 s of real time at 0.3x), then ramps up by deltaTime*4 until 0.8 and snaps
    /// to 1. deltaTime is scaled, so each step shrinks as time slows.
    /// </summary>
    public virtual IEnumerator BulletTime() {
        while (Time.timeScale > 0.3f)
        {
            Time.timeScale -= Time.deltaTime*5;
            yield return null;
        }

        // Leaves timeScale alone when the game is paused.
        if (pause)
            yield break;

        Time.timeScale = 0.3f;

        yield return new WaitForSeconds(0.3f);

        while (Time.timeScale < 0.8f)
        {
            Time.timeScale += Time.deltaTime * 4;
            yield return null;
        }

        Time.timeScale = 1;
    }
    
    public virtual void SetGraphics()
    {
        // All lights are switched off first, so only the one for this mode ends up active.
        foreach (GameObject go in lights)
            go.SetActive(false);

        // levelMode's integer value indexes both levelStyles and lights, so each array needs an
        // entry for every mode.
        int t = (int)LevelSettings.info.levelMode;

        Camera.main.farClipPlane = Config.info.graphics.viewDistance;

        RenderSettings.fogMode = Config.info.graphics.fogMode;
        RenderSettings.fogDensity = Config.info.graphics.fogDensity;
        RenderSettings.fog = Config.info.graphics.useFog;
        RenderSettings.fogStartDistance = Config.info.graphics.fogStart;
        RenderSettings.fogEndDistance = Config.info.graphics.fogEnd;

        RenderSettings.fogColor = Config.info.levelStyles[t].fogColor;
        RenderSettings.skybox = Config.info.levelStyles[t].skybox;

        // noSky overrides the style's skybox.
        if (Config.info.graphics.noSky)
            RenderSettings.skybox = null;

        RenderSettings.ambientLight = Config.info.levelStyles[t].ambientLight;
        ocean.renderer.material = Config.info.levelStyles[t].oceanMaterial;

        lights[t].SetActive(true);
    }

    /// <summary>
    /// Hides the tutorial zone and records in PlayerPrefs that the tutorial has been played.
    /// </summary>
    public virtual void EndTut()
    {
        ChunkManager.info.tutZone.SetActive(false);
        PlayerPrefs.SetInt("PlayedTutorial", 1);
    }
}
