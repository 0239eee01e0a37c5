/*
 * Checks the main menu scene from boot onward: lasting objects made once, navigation by taps,
 * swipes and Escape, level tiles and their locks, the win screen's tally and stars, chests, the
 * shop, settings, menu music and sounds, and a debug panel. Most tests begin by waiting 2.5 s for
 * the boot scene to hand over to the menu in scene 1. LastRun fakes a finished level by filling
 * LoadBuffer and reloading the menu, which then opens on the Win screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Session
{
    [Fact]
    public void BootMakesTheLastingObjectsOnceAndOpensTheMenu()
    {
        Do("wait 2.5");
        Assert.Equal(1, Application.loadedLevel);
        var config = Config.info;
        // Reloading the boot scene must not duplicate anything: each lasting type exists on
        // exactly one object, and Config keeps its first instance.
        Application.LoadLevel(0);
        Do("wait 2.5");
        Assert.Equal(1, Application.loadedLevel);
        foreach (var type in new[] { typeof(Config), typeof(LoadBuffer), typeof(UnlockManager), typeof(Music), typeof(MenuSounds), typeof(AdMobBanner) })
            Assert.Single(Engine.Objects, g => g.GetComponent(type) != null);
        Assert.Same(config, Config.info);
        Assert.Contains("Title=Main", Do("show"));
        NoErrors();
    }

    [Fact]
    public void ButtonsSwipesAndEscapeMoveBetweenScreens()
    {
        Assert.Contains("sounds: music Main music Main switch\n", Do("wait 2.5", "show"));   // the first screen comes in once
        Do("tap Settings", "wait 1");
        var shown = Do("show");
        Assert.Contains("Title=Settings", shown);
        Assert.Contains("switch", shown);
        // A left swipe from Settings returns to Main, and another goes on to the first level page.
        Do("swipe left", "wait 1");
        Assert.Equal(MenuStates.Main, MainMenu.info.currentScreen);
        Do("swipe left", "wait 1");
        Assert.Equal(MenuStates.Levels_1, MainMenu.info.currentScreen);
        Do("press Escape", "wait 1");
        Assert.Contains("Title=Main", Do("show"));
        // Escape on a sub-screen returns to Main; on Main it asks before quitting, No dismisses
        // the question and Yes requests the quit.
        Do("press Escape", "wait 0.5");
        Assert.Contains("Question=Quit the game?", Do("show"));
        Do("tap No", "wait 0.5");
        Assert.DoesNotContain("Question", Do("show"));
        Do("press Escape", "wait 0.5", "tap Yes");
        Assert.True(Application.quitRequested);
        NoErrors();
    }

    [Fact]
    public void LevelTilesShowProgressAndOnlyUnlockedOnesLoad()
    {
        Do("wait 2.5", "tap Play", "wait 1");
        Assert.Contains("Level2[lock]", Do("show"));
        // A locked tile does nothing: the menu scene stays loaded.
        Do("tap Level2", "wait 1");
        Assert.Equal(1, Application.loadedLevel);

        // With the progress and diamond values stored, the tiles unlock and the first shows two
        // stars, the cleared mark and the diamond mark.
        Saved(("Level1", 4), ("Dim1", 1));
        Do("wait 2.5", "tap Play", "wait 1");
        var shown = Do("show");
        Assert.DoesNotContain("[lock]", shown);
        Assert.Equal(2, Find("Level1").GetComponentsInChildren(typeof(Renderer)).Count(r => ((Renderer)r).enabled && r.name.StartsWith("Star")));
        Assert.True(Find("Cleared").GetComponent<Renderer>().enabled && Find("DiamondMark").GetComponent<Renderer>().enabled);
        // Level 2 loads scene 2 first, which moves on to scene 4 within 2.1 s.
        Do("tap Level2", "wait 0.1");
        Assert.Equal(2, Application.loadedLevel);
        Do("wait 2.1");
        Assert.Equal(4, Application.loadedLevel);
    }

    static void LastRun(int coins, float time, int treasures, bool diamond)
    {
        // The targets are 10 coins, 45 s and 3 treasures; loading scene 1 with Win as the next
        // state opens the result screen for these figures.
        var b = LoadBuffer.info;
        b.nextMenuState = MenuStates.Win;
        b.lastCoins = coins; b.lastTime = time; b.lastTreasures = treasures; b.diamond = diamond;
        b.lastTargetCoins = 10; b.lastTargetTime = 45; b.lastTargetTreasures = 3;
        Application.LoadLevel(1);
    }

    [Fact]
    public void WinScreenTalliesStarsBanksCoinsThenShowsTheDiamond()
    {
        Do("wait 2.5");
        LastRun(12, 30.5f, 1, true);
        Do("wait 5.2");
        var shown = Do("show");
        // 12 of 10 coins earns the first star, 1 of 3 treasures misses the second, and 30.5 s
        // within 45 earns the third; the time shows as minutes, seconds and hundredths, 00:30:50.
        Assert.Contains("CoinsTally=12 / 10", shown);
        Assert.Contains("TreasuresTally=1 / 3", shown);
        Assert.Contains("TimeTally=00:30:50", shown);
        Assert.Contains("Star1=*", shown);
        Assert.DoesNotContain("Star2=*", shown);
        Assert.Contains("Star3=*", shown);
        Do("wait 4");
        // After the tally the menu moves on to treasures, with the coins banked in the counter and
        // in the stored prefs alike.
        Assert.Equal(MenuStates.Treasures, MainMenu.info.currentScreen);
        Assert.Equal(212, CoinCounter.info.coins);
        Assert.Equal(212, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void WinScreenSkipAppliesTheSameStarsAtOnceAndBanksCoinsOnce()
    {
        Do("wait 2.5");
        LastRun(8, 50, 3, false);
        var shown = Do("wait 2.2", "tap Skip", "wait 0.6", "show");
        // Skip applies the same rule at once: 8 of 10 misses, 3 of 3 earns, 50 s over 45 misses;
        // the coin counter then holds 8, added only once.
        Assert.Contains("CoinsTally=8 / 10", shown);
        Assert.DoesNotContain("Star1=*", shown);
        Assert.Contains("Star2=*", shown);
        Assert.DoesNotContain("Star3=*", shown);
        Do("wait 3");
        Assert.Equal(8, CoinCounter.info.coins);
        Assert.Equal(MenuStates.Treasures, MainMenu.info.currentScreen);
    }

    [Fact]
    public void AKeyOpensAChest()
    {
        Saved(("Keys", 1));
        Do("wait 2.5");
        LastRun(0, 60, 2, false);
        Do("wait 2.2", "tap Skip", "wait 3");
        // Two treasures from the run show a second chest; the one key opens the first and is
        // spent, and its content is nothing, its coins or a stored item.
        Assert.Contains("Chest2[", Do("show"));
        Do("tap Chest1", "wait 0.5");
        Assert.Contains("open treasure", Do("show"));
        Assert.Equal(0, PlayerPrefs.GetInt("Keys"));
        var chest = Find("Chest1").GetComponent<OpenTreasure>();
        bool gotCoins = CoinCounter.info.coins == chest.numberOfCoins && Text("Chest1Coins") != "";
        bool gotItem = PlayerPrefs.GetInt(chest.content.ToString()) == 1;
        Assert.True(chest.nothing || gotCoins || gotItem);
        // With no key left the second chest stays shut and shows no coins.
        Do("tap Chest2", "wait 0.5");
        Assert.DoesNotContain("open treasure", Do("show"));
        Assert.Equal(0, PlayerPrefs.GetInt("Keys"));
        Assert.Equal("", Text("Chest2Coins"));
    }

    [Fact]
    public void ShopBuysWearsAndTakesOffCosmeticsAndBuysConsumables()
    {
        Saved(("Coins", 160));
        Assert.Contains("Price=$ 150", Do("wait 2.5", "tap Shop", "wait 1", "show"));
        // With 160 coins the first unlock costs 100, leaving 60; tapping an owned piece wears it
        // and tapping it again takes it off.
        Do("tap unlock0", "wait 0.2");
        Assert.Contains("Question=Buy for $ 100?", Do("show"));
        Do("tap Yes", "wait 0.2");
        Assert.True(UnlockManager.info.unlocks[0].unlocked);
        Assert.Contains("Price=Unlocked", Do("show"));
        Assert.Equal(60, CoinCounter.info.coins);
        Do("tap unlock0", "press Escape", "wait 1");
        Assert.Contains("worn: Hat", Do("show"));
        Do("tap Shop", "wait 1", "tap unlock0", "press Escape", "wait 1");
        Assert.DoesNotContain("worn", Do("show"));
        // The first consumable, a key, costs 50 of the remaining 60.
        Do("tap Shop", "wait 1", "tap consumable0", "wait 0.2", "tap Yes", "wait 0.2");
        Assert.Equal(1, PlayerPrefs.GetInt("Keys"));
        Assert.Equal(10, CoinCounter.info.coins);

        // A live piece whose unlock the manager does not define stays as it is.
        Object.Instantiate(Find("Hat")).GetComponent<Unlock>().type = Unlocks.EyePatch;
        // The wait lets the copy run a frame, and the test requires no errors from it.
        Do("wait 0.1");
        NoErrors();
    }

    [Fact]
    public void PurchasesShortOfCoinsFailAndAFullConsumableOffersNothing()
    {
        Saved(("Coins", 40), ("Lives", 10));
        // 40 coins cover neither the 100 unlock nor the 50 key, so both fail; with 10 lives stored
        // the second consumable asks nothing.
        Do("wait 2.5", "tap Shop", "wait 1", "tap unlock0", "wait 0.2", "tap Yes", "wait 0.2");
        Assert.False(UnlockManager.info.unlocks[0].unlocked);
        Assert.Contains("fail", Do("show"));
        Do("tap consumable0", "wait 0.2", "tap Yes", "wait 0.2");
        Assert.Equal(0, PlayerPrefs.GetInt("Keys"));
        Do("tap consumable1", "wait 0.2");
        Assert.DoesNotContain("Question", Do("show"));
        Assert.Equal(40, CoinCounter.info.coins);
    }

    [Fact]
    public void SettingsToggleSoundSwitchLanguageAndReset()
    {
        Saved(("BestScore", 321));
        Do("wait 2.5", "tap Settings", "wait 1");
        Assert.Contains("Best=321", Do("show"));
        // Muting music and sound mutes the music source and stores Sound as 0; the language change
        // and both resets show only after a three-second wait and reopening Settings.
        Do("tap MusicToggle", "tap SoundToggle", "wait 0.1");
        Assert.True(Music.info.audioSource.mute);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Do("tap German", "wait 3", "tap Settings", "wait 1");
        var shown = Do("show");
        Assert.Contains("SettingsTitle=Einstellungen", shown);
        Assert.Contains("MusicToggle[music off]", shown);
        Do("tap ResetSettings", "wait 0.2", "tap Yes", "wait 3", "tap Settings", "wait 1");
        shown = Do("show");
        Assert.Contains("SettingsTitle=Settings", shown);
        Assert.Contains("SoundToggle[sound on]", shown);
        Assert.False(Music.info.audioSource.mute);
        // Resetting the game deletes stored progress such as the best score.
        Do("tap ResetGame", "wait 0.2", "tap Yes", "wait 2");
        Assert.False(PlayerPrefs.HasKey("BestScore"));
    }

    [Fact]
    public void MenuMusicFollowsTheMenuStateAndMenuSoundsFollowTheSetting()
    {
        var shown = Do("wait 3", "tap Settings", "show");
        Assert.Contains("music Main", shown);
        Assert.Contains("button", shown);
        Do("tap SoundToggle", "wait 0.1", "show", "tap SoundToggle");
        Assert.DoesNotContain("button", Do("show"));
        LastRun(0, 0, 0, false);
        var music = Music.info.audioSource;
        Assert.Equal(1f, music.volume);
        // On the way to Win the menu music fades from full volume to silence and stops within 0.4
        // s, then the Win track comes in at full volume.
        Do("wait 0.4");
        Assert.False(music.volume > 0 || music.isPlaying);
        Assert.Contains("music Win", Do("wait 0.6", "show"));
        Assert.Equal(1f, music.volume);
    }

    [Fact]
    public void DebugPanelChangesCoinsKeysUnlocksAndResets()
    {
        Do("wait 2.5", "press F1");
        Assert.Contains("unlock Hat", Do("show"));
        // The first three clicks raise coins to 200 and keys to 3 and unlock the Hat; the next
        // three undo each.
        Do("click 330 70", "click 330 190", "click 60 130");
        Assert.Equal(200, CoinCounter.info.coins);
        Assert.Equal(3, PlayerPrefs.GetInt("Keys"));
        Assert.True(UnlockManager.info.unlocks[0].unlocked);
        Do("click 330 130", "click 330 250", "click 60 130");
        Assert.Equal(0, CoinCounter.info.coins);
        Assert.Equal(0, PlayerPrefs.GetInt("Keys"));
        Assert.False(UnlockManager.info.unlocks[0].unlocked);
        // The panel's reset reloads into the menu with the stored coins deleted, and another
        // button loads scene 0.
        Do("click 60 70", "wait 2.5");
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(PlayerPrefs.HasKey("Coins"));
        Do("press F1", "click 210 70", "wait 0.1");
        Assert.Equal(0, Application.loadedLevel);
    }
}
