/*
 * Checks game rules against a running level: each test starts play, sets state directly on the
 * shared singletons or drives the game through typed commands, then asserts on the outcome. Star
 * results, lives, treasure collection, spawn distance windows, energy-gated moves and the
 * late-jump grace period after leaving an edge are each pinned to exact numbers.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the level tests rest on, checked in a running level.
public class RuleTests : LevelSession
{
    static int Stars(float time, int coins, int treasures)
    {
        // Writes the stats straight into the shared instance, so each call replaces the previous
        // values before the result is computed.
        var s = GameStats.info;
        s.time = time; s.coins = coins; s.treasures = treasures;
        return GameManager.info.GetResult();
    }

    [Fact]
    public void StarsComeFromTimeCoinsAndTreasuresEachTargetIncluded()
    {
        Play();
        // Each target met exactly earns one star: 45 seconds, 60 coins and 3 treasures give 3, and
        // missing each by the smallest step gives 0.
        Assert.Equal(3, Stars(45, 60, 3));
        Assert.Equal(3, LoadBuffer.info.lastStars);
        Assert.Equal(0, Stars(45.01f, 59, 2));
        // Any one target alone gives 1 star, whether it is time, coins or treasures.
        Assert.Equal(1, Stars(10, 0, 0));
        Assert.Equal(1, Stars(60, 61, 0));
        Assert.Equal(1, Stars(60, 0, 3));
    }

    [Fact]
    public void LevelLivesAreSpentBeforeStoredOnes()
    {
        Saved(("Lives", 2));
        Play();
        GameStats.info.lives = 1;
        // With one level life and two stored, the first use takes the level life and leaves the
        // stored count at 2; only the next use lowers it to 1.
        GameManager.info.UseLive();
        Assert.Equal(0, GameStats.info.lives);
        Assert.Equal(2, PlayerPrefs.GetInt("Lives"));
        GameManager.info.UseLive();
        Assert.Equal(0, GameStats.info.lives);
        Assert.Equal(1, PlayerPrefs.GetInt("Lives"));
    }

    [Fact]
    public void AFourthTreasureGivesNothingNotEvenEnergy()
    {
        Play();
        var s = GameStats.info;
        s.treasures = 2;
        P.energy = 0.5f;
        Item.Collect(ItemType.Treasure, Vector3.zero, 10);
        Assert.Equal(3, s.treasures);
        // The third treasure adds one unit of energy, taking 0.5 to 1.5.
        Assert.Equal(1.5f, P.energy);
        P.energy = 0.5f;
        Item.Collect(ItemType.Treasure, Vector3.zero, 10);
        Assert.Equal(3, s.treasures);
        Assert.Equal(0.5f, P.energy);
        // Once three are held, collecting again changes neither the count nor the energy.
        Assert.Equal(1, HudControl.info.activeTreasures);
    }

    [Fact]
    public void ItemsAndChunksAppearOnlyInsideTheirDistanceWindows()
    {
        Do("wait 2.5", "tap Endless", "wait 3");
        Assert.Equal(4, Application.loadedLevel);
        var item = Find("Coin").GetComponent<Item>();
        var chunk = Find("ChunkA").GetComponent<Chunk>();
        // Pairs a setter with a check for the item and for the chunk, so the same distance cases
        // run on both.
        var rules = new (Action<bool, int> set, Func<int[], int[], float, bool> at)[]
        {
            ((a, c) => { item.always = a; item.chance = c; },
             (mins, maxs, d) => { item.minDistance = mins; item.maxDistance = maxs; GameStats.info.distance = d; return item.ValidateItem(); }),
            ((a, c) => { chunk.always = a; chunk.chance = c; },
             (mins, maxs, d) => { chunk.minDistance = mins; chunk.maxDistance = maxs; GameStats.info.distance = d; return ChunkManager.info.ValidateChunk(chunk); }),
        };
        int[] ten = { 10 }, twenty = { 20 };
        foreach (var (set, at) in rules)
        {
            set(false, 100);
            Assert.False(at(ten, twenty, 10));
            Assert.True(at(ten, twenty, 15));
            // Both ends of a 10 to 20 window fail and only a distance between them passes.
            Assert.False(at(ten, twenty, 20));
            Assert.False(at(new[] { 10, 50 }, new[] { 20, 0 }, 30));
            // A maximum of 0 leaves that window open upward, so 5000 passes the second window
            // while 30 falls in neither.
            Assert.True(at(new[] { 10, 50 }, new[] { 20, 0 }, 5000));
            Assert.True(at(new int[0], new int[0], 5));
            set(true, 100);
            // The 300 repeats test the random chance: 100 always passes, even outside the window,
            // and 0 never does.
            Assert.All(Enumerable.Range(0, 300), _ => Assert.True(at(ten, twenty, 5)));
            set(true, 0);
            Assert.All(Enumerable.Range(0, 300), _ => Assert.False(at(ten, twenty, 15)));
        }
    }

    [Fact]
    public void PowerSlideAndDoubleJumpNeedEnergyAndTheSecondJumpAGap()
    {
        Play();
        P.energy = 0.2f;
        // With 0.2 energy a second slide press gives only a plain slide.
        Do("press Slide", "press Slide", "wait 0.1");
        Assert.True(P.states.sliding);
        Assert.False(P.states.powerSliding);
        Do("wait 1.5", "press Jump", "press Jump", "wait 0.1");
        Assert.True(P.states.jumped);
        // A second press right after the first jump is not enough for a double jump.
        Assert.False(P.states.jumpedTwice);
        Do("wait 0.1");
        P.energy = 0.2f;
        Do("press Jump", "wait 0.05");
        Assert.True(P.transform.position.y > 0.5f);
        Assert.False(P.states.jumpedTwice);
    }

    [Fact]
    public void AJumpJustAfterRunningOffAnEdgeStillCountsButNotLater()
    {
        foreach (var (delay, jumps) in new[] { (0.1f, true), (0.25f, false) })
        {
            Saved();
            Play();
            RunTo(248);
            Lane(1);                                  // the right lane's ground ends at the gap, x 260
            // Steps until the player leaves the ground, at most 200 steps, so the delay counts
            // from the moment of falling.
            for (int i = 0; i < 200 && P.controller.isGrounded; i++) Do("wait 0.01");
            Do("wait " + delay, "press Jump");
            Assert.False(GameStats.info.playerDead);
            Assert.Equal(jumps, P.states.jumped);
            RunTo(270);
            // Surviving the gap matches whether the late jump was accepted: 0.1 seconds after the
            // edge still jumps, 0.25 does not.
            Assert.Equal(jumps, !GameStats.info.playerDead);
        }
    }
}
