/*
 * Plays level 1 through scripted menu taps, held and pressed buttons, lane moves and waits,
 * checking movement, pickups, obstacles, death and respawn, pause, the end screen, banner ads and
 * sound against fixed x positions along the level. LevelSession supplies the shared steps: Play
 * enters the level and waits until control is handed over, RunTo lets the run carry the player to
 * an x, Lane strafes one lane, and Sounds and Shown read the reported sounds and a renderer's
 * visibility. Tests that play twice call Saved() between the runs and then Play again.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// Level 1 (scene 3) played from the menu; positions are those of the table in example/Level.cs.
public abstract class LevelSession : Session
{
    /// <summary>
    /// Both read the live player on each call, so they stay valid after a restart or reload brings
    /// a new one.
    /// </summary>
    protected static CharControl P { get { return CharControl.info; } }
    protected static float X { get { return P.transform.position.x; } }

    // From the main menu into level 1, until the intro hands over control.
    protected static void Play()
    {
        Do("wait 2.5", "tap Play", "wait 1", "tap Level1");
        // Polls in 0.05 s steps for at most 200 steps, about 10 s, until scene 3 is loaded and the
        // player exists and has control; the assert fails if that never happened.
        for (int i = 0; i < 200 && !(Application.loadedLevel == 3 && P != null && P.controlPlayer); i++) Do("wait 0.05");
        Assert.True(P.controlPlayer);
    }

    protected static void RunTo(float x)
    {
        // Advances in 0.02 s steps for at most 3000 steps, about 60 s, and stops early once the
        // player dies, so a caller must check death or X afterwards rather than assume x was
        // reached.
        for (int i = 0; i < 3000 && X < x && !GameStats.info.playerDead; i++) Do("wait 0.02");
    }

    // One lane over: +1 to the right (z -3), -1 to the left (z +3).
    protected static void Lane(int dir) { Do("axis " + dir, "wait 0.45", "axis 0"); }

    /// <summary>
    /// The shown text's line starting with "sounds:"; LINQ's First throws if there is no such line.
    /// </summary>
    protected static string Sounds() { return Do("show").Split('\n').First(l => l.StartsWith("sounds:")); }

    /// <summary>
    /// Requires the named object to exist and carry a Renderer.
    /// </summary>
    protected static bool Shown(string name) { return Find(name).GetComponent<Renderer>().enabled; }
}

public class LevelTests : LevelSession
{
    [Fact]
    public void IntroThenRunSprintJumpAndDoubleJump()
    {
        Do("wait 2.5", "tap Play", "wait 1", "tap Level1", "wait 4");
        Assert.Equal(3, Application.loadedLevel);
        Assert.True(X > 2 && !P.controlPlayer);      // the intro runs the player before handing over
        Play();
        float x = X;
        Do("wait 0.5");
        // Distance covered in half a second of plain running.
        float plain = X - x;
        x = X;
        Do("hold Run", "wait 1");
        Assert.True(P.states.sprinting);
        // Compared per second: the sprint second must beat twice the plain half second plus 15%,
        // e.g. 3 units plain needs more than 6.9 units sprinting.
        Assert.True(X - x > 2 * plain * 1.15f, "sprint is faster");
        Assert.True(P.energy < 0.85f, "sprint uses energy");
        Do("release Run", "press Jump", "wait 0.3");
        Assert.True(P.states.jumped && P.transform.position.y > 1);
        Assert.False(P.states.jumpedTwice);
        float y = P.transform.position.y;
        // A second press while airborne is the double jump, and the player keeps rising.
        Do("press Jump", "wait 0.1");
        Assert.True(P.states.jumpedTwice);
        Assert.Equal(1f, P.controller.height);
        Assert.True(P.transform.position.y > y);

        // Under a low roof, a slam slide and a double jump in one frame: the jump waits for the space above.
        Do("wait 1");
        // A roof whose underside sits at y 2.2, spanning x from X + 3 to X + 17 and 12 units of z,
        // so the run carries the player beneath it.
        var roof = new GameObject("Roof");
        roof.transform.position = new Vector3(X + 10, 2.7f, 0);
        ((BoxCollider)roof.AddComponent(typeof(BoxCollider))).size = new Vector3(14, 1, 12);
        RunTo(X + 6);
        Do("press Jump", "wait 0.1");
        y = P.transform.position.y;
        // Waits, at most one second, until the jump starts falling, then presses slide and jump in
        // the same step.
        for (int i = 0; i < 50 && P.transform.position.y >= y; i++) Do("wait 0.02");
        y = P.transform.position.y;
        Do("press Slide", "press Jump", "wait 0.06");
        Assert.True(P.transform.position.y < y && P.states.sliding);
        NoErrors();
    }

    [Fact]
    public void SlidePowerSlideRollStrafeHudAndCamera()
    {
        Play();
        // One press slides with the controller at 0.8; a second press soon after becomes a power
        // slide that costs energy; 1.5 s later the height is back to 2.
        Do("press Slide", "wait 0.1");
        Assert.True(P.states.sliding);
        Assert.Equal(0.8f, P.controller.height);
        Do("press Slide", "wait 0.05");
        Assert.True(P.states.powerSliding);
        Assert.True(P.energy < 0.7f);
        Do("wait 1.5");
        Assert.Equal(2f, P.controller.height);
        // Two quick taps on the Distance label make a roll.
        Do("tap Distance", "tap Distance");
        Assert.True(P.states.rolling);
        RunTo(58);
        P.energy = 0.4f;
        // A held left axis and a right tilt both strafe: the tilt must carry the player more than
        // 1 unit back toward negative z.
        Do("axis -1", "wait 0.3", "axis 0");
        float z = P.transform.position.z;
        Assert.True(z > 1);
        Do("tilt 0.5", "wait 0.3", "tilt 0");
        Assert.True(P.transform.position.z < z - 1);

        var s = GameStats.info;
        // Setting the time and waiting one step lets the HUD redraw; 12.5 s shows as 00:12, the
        // half second dropped.
        s.time = 12.5f;
        Do("wait 0.02");
        Assert.Equal(s.coins + "/60", Text("Coins"));
        Assert.EndsWith(" m", Text("Distance"));
        // The HUD distance may lag the stat by up to one metre.
        Assert.InRange(int.Parse(Text("Distance").Split(' ')[0]), (int)s.distance - 1, (int)s.distance);
        Assert.Equal("00:12", Text("Time"));
        Assert.Equal("00:32", Text("TimeLeft"));
        Assert.Equal("x1", Text("Multi"));
        Assert.InRange(Find("Energy").transform.localScale.x, s.energy - 0.1f, s.energy + 0.1f);
        // The camera trails the player by 2 to 15 units.
        Assert.InRange(Camera.main.transform.position.x, X - 15, X - 2);
        NoErrors();
    }

    [Fact]
    public void PickupsAlongTheMainLane()
    {
        Play();
        RunTo(51);
        var s = GameStats.info;
        Assert.Equal(9, s.coins);
        Assert.Contains(Engine.Objects, g => g.name == "GuiCoin(Clone)");
        s.multi = 2; s.multiTimer = 3;          // as a broken barrel leaves it
        RunTo(57);
        // The pickup reached by x 57 adds 40 with the multiplier at 2, and the bonus text shows
        // the same figure.
        Assert.Equal(9 + 40, s.coins);
        Assert.Equal("+40", Text("BonusText"));
        RunTo(92);
        Assert.Equal(3, s.treasures);
        Assert.Equal(3, HudControl.info.activeTreasures);
        RunTo(99);
        Assert.True(s.playerUnlocks.coinMagnet && Shown("MagnetIcon"));
        RunTo(118);
        // Coin totals build on each other: 49 after the bonus, 57 after eight more, and 108 at the
        // end of this test.
        Assert.Equal(49 + 8, s.coins);
        RunTo(127);
        Assert.Equal(1, s.lives);
        // By x 127 one life and one key have been picked up, and the key icon sits at the MidPoint
        // marker.
        Assert.Equal(1, s.keys);
        Assert.Equal("1", Text("Keys"));
        Assert.Equal(Find("MidPoint").transform.position, Find("KeyIcon").transform.position);
        float slowest = 1;
        // Samples the time scale every 0.02 s for two seconds: it must dip below half and be back
        // to exactly 1 afterwards.
        for (int i = 0; i < 100; i++) { Do("wait 0.02"); slowest = Mathf.Min(slowest, Time.timeScale); }
        Assert.True(slowest < 0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("DiamondIcon"));
        Assert.Equal(57 + 50 + 1, s.coins);
        NoErrors();
    }

    [Fact]
    public void TheObstacleTriggerStartsTheObstacles()
    {
        Play();
        RunTo(177);
        var saw = Find("Saw").GetComponent<Saw>();
        // Short of x 181 every obstacle is dormant; past it they all start, and the deck barrel is
        // handed to physics.
        Assert.False(saw.activate);
        Assert.False(Shown("Mast") || Find("Mast").GetComponent<Collider>().enabled);
        Assert.False(Find("Octopus").GetComponent<Renderer>().enabled);
        Assert.True(Find("DeckBarrel0").GetComponent<Rigidbody>().isKinematic);
        RunTo(181);
        Assert.True(saw.activate);
        Assert.True(Shown("Mast") && Find("Mast").GetComponent<Collider>().enabled);
        Assert.True(Find("Octopus").GetComponent<Renderer>().enabled);
        Assert.False(Find("DeckBarrel0").GetComponent<Rigidbody>().isKinematic);
        // The skeleton comes in 0.6 s after the trigger, shown and solid, while the blade starts
        // above y 3.9 and the saw blade moves in z.
        Assert.False(Shown("Skeleton"));
        float bladeZ = Find("SawBlade").transform.position.z;
        Do("wait 0.6");
        Assert.True(Shown("Skeleton") && Find("Skeleton").GetComponent<Collider>().enabled);
        Assert.True(Find("Blade").transform.position.y > 3.9f);
        Assert.NotEqual(bladeZ, Find("SawBlade").transform.position.z);
        RunTo(196);
        // By x 196 the blade has dropped below 1.5 with its sound, and four seconds later it is
        // back up and solid, with the player unharmed in the main lane.
        Assert.True(Find("Blade").transform.position.y < 1.5f);
        Assert.Contains(" blade", Sounds());
        Do("wait 4");
        Assert.True(Find("Blade").transform.position.y > 3.9f && Find("Blade").GetComponent<Collider>().enabled);
        Assert.False(GameStats.info.playerDead);

        Saved();
        Play();
        RunTo(180);
        // One lane left, the same drop kills the player between x 192 and 193.3, and the death
        // sound follows the blade's as the last two entries.
        Lane(-1);
        RunTo(200);
        Assert.True(GameStats.info.playerDead);
        Assert.InRange(X, 192, 193.3f);
        Assert.EndsWith(" blade die", Sounds());
        NoErrors();
    }

    [Fact]
    public void CannonJumpPadAndBoostCarryThePlayer()
    {
        Play();
        RunTo(214);
        // The right lane at x 214 leads into the cannon; its fuse collider is off while the player
        // is inside and back on by x 238.
        Lane(1);
        RunTo(226);
        Assert.True(P.inCannon);
        var fuse = Find("Cannon").GetComponent<Collider>();
        Assert.False(fuse.enabled);
        Do("wait 0.8");
        Assert.True(P.transform.position.y > 2);
        RunTo(238);
        Assert.True(fuse.enabled);
        for (int i = 0; i < 100 && !P.controller.isGrounded; i++) Do("wait 0.02");
        // The shot lands between x 238 and 246, back in the middle lane (z 0 to one decimal
        // place).
        Assert.InRange(X, 238, 246);
        Assert.Equal(0, P.transform.position.z, 1);
        RunTo(257);
        Do("wait 0.2");
        // At x 257 the jump pad lifts the player above 1.5 and is hidden.
        Assert.True(P.transform.position.y > 1.5f);
        Assert.False(Shown("JumpPad"));
        RunTo(281);
        Assert.False(GameStats.info.playerDead);
        float x = X;
        Do("wait 0.2");
        // More than 3 units in 0.2 s, over 15 units per second, after the boost at x 281.
        Assert.True(X - x > 3, "boosted");
        NoErrors();
    }

    [Fact]
    public void SpringBoardLaunchesOntoTheBalanceBeam()
    {
        Play();
        RunTo(214);
        // The left lane at x 214 leads onto the spring board, which holds the player in place for
        // half a second before launching.
        Lane(-1);
        RunTo(223);
        Do("wait 0.3");
        Assert.True(P.onSpringBoard);
        float x = X;
        Do("wait 0.5");
        Assert.Equal(x, X);
        Do("wait 0.7");
        Assert.True(P.transform.position.y > 0.5f);
        RunTo(259);
        Assert.True(P.balanceMode);
        x = X;
        Do("wait 0.2");
        // On the beam the player moves 0.8 to 1.6 units in 0.2 s, 4 to 8 units per second; two
        // seconds later the beam has ended in death.
        Assert.InRange(X - x, 0.8f, 1.6f);
        Do("wait 2");
        Assert.False(P.balanceMode);
        Assert.True(GameStats.info.playerDead);

        // A short track just before the beam: the beam is entered before the track is left, and the
        // jump off the beam still ends the ride.
        Saved();
        Play();
        // A trigger box 4 by 3 by 2 centred at x 256, z 3, reaching from the ground to y 3, with a
        // ride from x 254 to 259 at speed 6 whose slider starts at the start point.
        var track = new GameObject("Track");
        track.transform.position = new Vector3(256, 0, 3);
        var box = (BoxCollider)track.AddComponent(typeof(BoxCollider));
        box.size = new Vector3(4, 3, 2); box.center = new Vector3(0, 1.5f, 0); box.isTrigger = true;
        var b = (Balance)track.AddComponent(typeof(Balance));
        b.speed = 6;
        b.start = new GameObject("TrackStart").transform; b.start.position = new Vector3(254, 0, 3);
        b.slider = new GameObject("TrackSlider").transform; b.slider.position = b.start.position;
        b.end = new GameObject("TrackEnd").transform; b.end.position = new Vector3(259, 0, 3);
        RunTo(214);
        Lane(-1);
        RunTo(259);
        Assert.True(P.balanceMode);
        Do("press Jump", "wait 0.1");
        Assert.True(!P.balanceMode && P.transform.position.y > 0.3f);
        NoErrors();
    }

    [Fact]
    public void RollBreaksTheBarrelTheCrateStopsAndTheExplosiveKills()
    {
        Play();
        RunTo(150);
        Lane(-1);
        RunTo(156);
        int coins = GameStats.info.coins;
        Do("tap Distance", "tap Distance");         // a double tap rolls
        RunTo(163);
        // The roll breaks the barrel: collider off, 5 coins with a "+5" bonus, and the multiplier
        // raised to 2.
        Assert.False(Find("Barrel").GetComponent<Collider>().enabled);
        Assert.Equal(coins + 5, GameStats.info.coins);
        Assert.Equal("+5", Text("BonusText"));
        Assert.Equal(2, GameStats.info.multi);
        Assert.Equal("x2", Text("Multi"));
        RunTo(170);
        Assert.True(GameStats.info.playerDead);
        // The crate is not broken by running into it: it kills and keeps its collider.
        Assert.True(Find("Crate").GetComponent<Collider>().enabled);

        Saved();
        Play();
        var explosive = Find("Explosive").GetComponent<BreakStuff>();
        var barrel = Find("Barrel").GetComponent<BreakStuff>();
        explosive.otherToBreak = new[] { barrel };          // props linked both ways break together once
        barrel.otherToBreak = new[] { explosive };
        RunTo(150);
        Lane(1);
        // In the right lane the player runs into the explosive; death, the explosion sound and
        // both colliders off show the linked barrel broke with it.
        RunTo(162);
        Assert.True(GameStats.info.playerDead);
        Assert.Contains("explode", Sounds());
        Assert.False(Find("Explosive").GetComponent<Collider>().enabled);
        Assert.False(Find("Barrel").GetComponent<Collider>().enabled);
        NoErrors();
    }

    [Fact]
    public void DeathLivesAndRespawnAtTheCheckpoint()
    {
        Saved(("Lives", 2));
        Play();
        RunTo(58);
        Lane(1);
        RunTo(66);
        // Dying at x 66 offers no lives panel, and the score of 29 becomes the stored best.
        Assert.True(GameStats.info.playerDead);
        Do("wait 1.5");
        Assert.Null(Find("UseLivesPanel"));
        Assert.Equal("29", Text("Score"));
        Assert.Equal(29, PlayerPrefs.GetInt("BestScore"));
        Assert.Contains("DeadRestart", Do("show"));

        Saved();
        Play();
        RunTo(150);
        // Reaching x 150 makes the Checkpoint the spawn point and records a time between 5 and 15
        // s.
        Assert.Same(Find("Checkpoint").transform, P.spawnPoint);
        float checkpointTime = GameManager.info.checkpointTime;
        Assert.InRange(checkpointTime, 5, 15);
        Lane(1);
        RunTo(162);
        Assert.True(GameStats.info.playerDead);
        Do("wait 1.5");
        Assert.Equal("x 3", Text("LivesLeft"));
        Assert.Equal(88, PlayerPrefs.GetInt("BestScore"));
        // Using a life spends the run's own life and leaves the stored count at 2, puts the player
        // at x 145 with the clock at the checkpoint time plus at most 0.15 s, and gives control
        // back within 1.5 s.
        Do("tap UseLife", "wait 0.3");
        Assert.Equal(0, GameStats.info.lives);
        Assert.Equal(2, PlayerPrefs.GetInt("Lives"));
        Assert.Equal(145, X);
        Assert.InRange(GameStats.info.time, checkpointTime, checkpointTime + 0.15f);
        Do("wait 1.5");
        Assert.True(P.controlPlayer && X > 146);

        RunTo(250);
        Lane(1);
        RunTo(262);
        Do("wait 0.5");
        // The right lane at x 250 ends in a fall below y -2; declining the remaining life opens
        // the dead menu.
        Assert.True(GameStats.info.playerDead && P.transform.position.y < -2);
        Do("wait 1.5");
        Assert.Equal("x 2", Text("LivesLeft"));
        Do("tap DontUse", "wait 1");
        Assert.Null(Find("UseLivesPanel"));
        Assert.Contains("DeadMenu", Do("show"));
        NoErrors();
    }

    [Fact]
    public void PauseResumeRestartMenuAndQuit()
    {
        Play();
        // Escape toggles the pause, as do the Pause and Resume buttons; while paused the time
        // scale is 0 and the player does not move.
        Do("wait 2.1", "press Escape");
        Assert.True(GameManager.info.pause);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Paused=Paused", Do("show"));
        Do("press Escape", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("Paused=", Do("show"));
        Do("tap Pause");
        Assert.Equal(0f, Time.timeScale);
        float x = X;
        Do("wait 0.5");
        Assert.Equal(x, X);
        Do("tap Resume", "wait 0.1");
        Assert.False(GameManager.info.pause);
        Assert.True(X > x);
        var gm = GameManager.info;
        // Restart reloads scene 3 with a new GameManager and normal time; Menu goes to scene 1,
        // also with the time scale back at 1.
        Do("tap Pause", "tap Restart", "wait 0.5");
        Assert.Equal(3, Application.loadedLevel);
        Assert.NotSame(gm, GameManager.info);
        Assert.True(X < 10 && Time.timeScale == 1);
        Do("wait 5", "tap Pause", "tap Menu", "wait 0.5");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1f, Time.timeScale);

        Saved();
        Play();
        Do("wait 2.1", "tap Pause", "tap Quit");
        Assert.True(Application.quitRequested);
        NoErrors();
    }

    [Fact]
    public void TheEndSavesProgressAndOpensTheWinScreen()
    {
        // Starting with 2 keys and 1 life, the level's key and life pickups are added to the
        // stored counts at the end, giving 3 and 2.
        Saved(("Keys", 2), ("Lives", 1));
        Play();
        RunTo(300);
        // The finish is reached by x 300; scene 3 stays loaded at least three more seconds, then
        // the menu loads on its Win screen with this run's results in LoadBuffer.
        Do("wait 3");
        Assert.Equal(3, Application.loadedLevel);
        for (int i = 0; i < 100 && Application.loadedLevel != 1; i++) Do("wait 0.1");
        Do("wait 0.1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(MenuStates.Win, MainMenu.info.currentScreen);
        var b = LoadBuffer.info;
        Assert.Equal(1, b.lastLevel);
        Assert.Equal(96, b.lastCoins);
        Assert.Equal(3, b.lastTreasures);
        Assert.InRange(b.lastTime, 20, 35);
        Assert.Equal(3, b.lastStars);
        Assert.Equal(5, PlayerPrefs.GetInt("Level1"));
        Assert.Equal(3, PlayerPrefs.GetInt("Keys"));
        Assert.Equal(2, PlayerPrefs.GetInt("Lives"));
        Assert.True(b.diamond, "the diamond picked up at x 130 reaches LoadBuffer");
        Assert.Equal(1, PlayerPrefs.GetInt("Dim1"));
        NoErrors();
    }

    [Fact]
    public void BannerHiddenInPlayShownOnPauseAndDeathReloadedOnTheThirdShow()
    {
        Play();
        // The banner is loaded once on entering and hidden in play; each pause shows it and each
        // resume hides it.
        var banner = BannerView.last;
        Assert.Equal(1, banner.loads);
        Assert.False(banner.shown);
        Do("wait 2.1", "press Escape");
        Assert.True(banner.shown);
        Do("press Escape", "wait 0.1");
        Assert.False(banner.shown);
        Do("tap Pause", "tap Resume", "wait 0.1");
        Assert.Equal(1, banner.loads);
        // The third pause, counting the one from the Pause button, loads the banner a second time.
        Do("press Escape");
        Assert.Equal(2, banner.loads);
        Do("press Escape", "wait 0.1");
        Assert.False(banner.shown);
        RunTo(58);
        Lane(1);
        RunTo(66);
        Do("wait 1.5");
        Assert.True(banner.shown);
        NoErrors();
    }

    [Fact]
    public void LevelSoundsAndTheRunLoopFollowTheSoundSetting()
    {
        Play();
        // Menu music is silent and stopped in the level.
        Assert.False(Music.info.audioSource.volume > 0 || Music.info.audioSource.isPlaying);
        RunTo(33);
        Do("press Jump", "wait 1");
        var sounds = Sounds();
        // By x 33 and a jump, the ambient, running, coin and jump sounds have all played, and the
        // player's own source is playing.
        foreach (var s in new[] { "ambient", "runSound", "coin", "jump" }) Assert.Contains(s, sounds);
        Assert.True(P.GetComponent<AudioSource>().isPlaying);

        Saved(("Sound", 0));
        Play();
        RunTo(33);
        Do("press Jump", "wait 1");
        sounds = Sounds();
        // With sound stored off, the run reports none of the running, coin or jump sounds.
        Assert.False(Config.info.sound);
        foreach (var s in new[] { "runSound", "coin", "jump" }) Assert.DoesNotContain(s, sounds);
        NoErrors();
    }
}
