/*
 * Runs endless mode from the menu with scripted taps and waits, and checks it from outside:
 * tutorial tips that pause play and store their flags, chunks placed ahead of the player and reset
 * when placed again, best-score gates on alternate styles and the highscore banner, and a sound
 * that plays only between its triggers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndlessTests : Session
{
    /// <summary>
    /// Read on every use, so it follows the player of whichever run is live.
    /// </summary>
    static Transform Player { get { return CharControl.info.transform; } }

    [Fact]
    public void TutorialTipsThenChunksPlacedAheadAndDistanceAchievements()
    {
        Do("wait 2.5", "tap Endless", "wait 9");
        // During the tutorial every big coin present has its collider off.
        var bigCoins = Engine.Objects.Select(g => g.GetComponent<Item>()).Where(i => i != null && i.type == ItemType.BigCoin).ToList();
        Assert.NotEmpty(bigCoins);
        Assert.All(bigCoins, i => Assert.False(i.collider.enabled));
        Assert.Contains("TutText=Swipe up to jump", Do("show"));
        Assert.True(GameManager.info.pause);
        // Checking the box before OK is what stores tut_1; closing the tip resumes play.
        Do("tap TutCheck", "tap TutOk", "wait 1");
        Assert.False(GameManager.info.pause);
        Assert.Equal(1, PlayerPrefs.GetInt("tut_1"));
        Do("wait 4");
        Assert.Contains("TutText=Swipe down to slide", Do("show"));
        // Skip ends the whole tutorial at once: the played flag is stored and the tutorial zone
        // removed.
        Do("tap TutSkip", "wait 0.5");
        Assert.Equal(1, PlayerPrefs.GetInt("PlayedTutorial"));
        Assert.Null(Find("TutZone"));

        // Sampled each second: a chunk placed ahead with its Coins variation has its skeleton hidden again,
        // and the parrots flap on their own in some showings only.
        var seen = new System.Collections.Generic.HashSet<GameObject>();
        int resets = 0;
        var flaps = new System.Collections.Generic.HashSet<bool>();
        for (int i = 0; i < 45; i++)
        {
            Do("wait 1");
            // A skeleton more than 15 units ahead in a chunk whose Coins child is active must be
            // hidden; one found there after being seen visible counts as a reset, and any other
            // visible one is remembered as seen.
            foreach (var sk in Engine.Objects.Where(g => g.name == "Skeleton" && g.activeInHierarchy))
                if (sk.transform.position.x > Player.position.x + 15 && sk.transform.parent.Find("Coins").gameObject.activeSelf)
                {
                    Assert.False(sk.GetComponent<Renderer>().enabled);
                    if (seen.Contains(sk)) resets++;
                }
                else if (sk.GetComponent<Renderer>().enabled) seen.Add(sk);
            foreach (var parrot in Engine.Objects.Where(g => g.name == "Parrot" && g.activeInHierarchy))
                flaps.Add(parrot.GetComponent<Animation>().isPlaying);
        }
        Assert.True(resets > 0);
        // Two distinct values mean both a playing and a still parrot were sampled.
        Assert.Equal(2, flaps.Count);
        var chunks = Engine.Objects.Select(g => g.GetComponent<Chunk>()).Where(c => c != null && c.name != "StartGround").ToList();
        Assert.True(chunks.Max(c => c.transform.position.x) > Player.position.x + 20);
        Assert.True(chunks.Count(c => c.transform.position.z == 0) >= 2);
        var achievements = GameManager.info.GetComponent<Achievements>();
        Assert.True(achievements.feetOnFire);
        Assert.False(achievements.myFootHurts);
        NoErrors();
    }

    [Fact]
    public void ASecondPlaySkipsTheTutorialAndAnnouncesANewHighscore()
    {
        // A stored best of 2 is soon beaten, so the banner appears; the stored tutorial flag keeps
        // play unpaused.
        Saved(("PlayedTutorial", 1), ("BestScore", 2));
        Do("wait 2.5", "tap Endless", "wait 9");
        Assert.False(GameManager.info.pause);
        Assert.Null(Find("TutZone"));
        Assert.Contains("New Highscore!!!", Do("show"));
    }

    [Fact]
    public void AlternateStylesOnlyAfterABestScoreOf200()
    {
        Saved(("PlayedTutorial", 1), ("BestScore", 200));
        Do("wait 2.5", "tap Endless", "wait 3");
        Assert.True(LevelSettings.info.levelMode < LevelMode.Elements);
        bool seen = false;
        // Up to eight fresh runs at a best of 201, stopping at the first whose mode reaches
        // Elements; in each, the ocean material, with Unity's " (Instance)" suffix stripped, is
        // named after the mode's number.
        for (int i = 0; i < 8 && !seen; i++)
        {
            Saved(("PlayedTutorial", 1), ("BestScore", 201));
            Do("wait 2.5", "tap Endless", "wait 3");
            int mode = (int)LevelSettings.info.levelMode;
            seen = mode >= (int)LevelMode.Elements;
            Assert.Equal("ocean" + mode, Find("Ocean").GetComponent<Renderer>().material.name.Replace(" (Instance)", ""));
        }
        Assert.True(seen);
    }

    [Fact]
    public void ProximitySoundPlaysBetweenItsAudioTriggers()
    {
        Saved(("PlayedTutorial", 1));
        Do("wait 2.5", "tap Endless", "wait 4", "show");
        var waterfall = Find("Waterfall").GetComponent<AudioSource>();
        Assert.False(waterfall.isPlaying);
        Do("wait 4");
        Assert.Contains("waterfall", Do("show"));
        Assert.True(waterfall.isPlaying);
        Do("wait 8");
        // By x 125 the player has passed the second trigger, which stops the sound.
        Assert.True(Player.position.x > 125);
        Assert.False(waterfall.isPlaying);
    }
}
