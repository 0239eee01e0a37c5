// Scenes 0 (boot), 1 (menu) and 2 (loading screen), as the scripts expect them.
using System;
using System.Linq;
using UnityEngine;
using static Build;

static class Menu
{
    // The lasting objects, each on its own object, then on to the menu. The menu loads before Music's first
    // switch ends (0.5 s), so the menu's switch does not fade out against that switch's fade-in.
    public static void Boot()
    {
        Obj("Config").Add<Config>(c =>
        {
            c.player.prefab = Engine.AsAsset(Level.PlayerPrefab());
            // Config gets one level style per LevelMode value, each pairing materials named by
            // index. With three modes that is "sky0"/"ocean0" through "sky2"/"ocean2", so the
            // material names have to follow the enum's count.
            c.levelStyles = new LevelStyle[Enum.GetValues(typeof(LevelMode)).Length];
            for (int i = 0; i < c.levelStyles.Length; i++)
                c.levelStyles[i] = new LevelStyle { skybox = Mat("sky" + i), oceanMaterial = Mat("ocean" + i) };
        });
        Obj("LoadBuffer").Add<LoadBuffer>();
        Obj("UnlockManager").Add<UnlockManager>(u =>
        {
            // Prices rise by 50 with position in the list: Hat 100, Hook 150, Leg 200. Each image
            // is the texture named after the enum value, e.g. "Hook".
            u.unlocks = new[] { Unlocks.Hat, Unlocks.Hook, Unlocks.Leg }.Select((t, i) =>
                new UnlockDefenition { type = t, image = Tex(t.ToString()), price = 100 + 50 * i }).ToArray();
            // Same pattern starting from 50: Keys 50, Lives 100, Nothing 150. The texture is again
            // named after the value.
            u.consumables = new[] { Consumables.Keys, Consumables.Lives, Consumables.Nothing }.Select((t, i) =>
                new ConsumableDefenition { type = t, image = Tex(t.ToString()), price = 50 * i + 50 }).ToArray();
        });
        var music = Obj("Music");
        music.Add<AudioSource>();
        // Enum.GetNames returns the names in the order of their values, so with a gapless
        // MenuStates starting at 0 each clip's index equals its state's numeric value. Each clip
        // is loaded as "music " plus the state name.
        music.Add<Music>(m => m.musicClips = Enum.GetNames(typeof(MenuStates)).Select(n => Sound("music " + n, 60)).ToArray());
        Obj("MenuSounds").Add<MenuSounds>(s =>
        {
            s.buttonSound = Snd("button"); s.switchSound = Snd("switch"); s.getMoney = Snd("get money"); s.payMoney = Snd("pay money");
            s.openTreasure = Snd("open treasure"); s.fail = Snd("fail"); s.collectable = Snd("collectable"); s.diamond = Snd("diamond");
        });
        var ad = Obj("AdMobBanner");
        // The GUIText is added inside the setup to the same object, so the banner's text field
        // refers to that object's own component.
        ad.Add<AdMobBanner>(a => { a.showAds = true; a.text = ad.Add<GUIText>(); });
        // The switch to scene 1 waits only 0.25 s, half of Music's 0.5 s first switch, which keeps
        // the menu's arrival inside that fade.
        Obj("LoadScene").Add<LoadScene>(l => { l.index = 1; l.delay = 0.25f; });
    }

    /// <summary>
    /// Scene assigns this, and every Screen call then writes into its screens array. MainMenu must
    /// therefore be created before the first screen is built, or Screen fails on a null reference.
    /// </summary>
    static MainMenu mainMenu;

    // A screen of the menu: it sits off the camera (x ±50) until its transition clips bring it to x 0.
    static Transform Screen(MenuStates state, MenuStates? swipeLeft = null, MenuStates? swipeRight = null)
    {
        // The screen starts at x -50, the same spot the OutL clip ends at, so it begins hidden.
        var go = Obj(state + "Screen", null, -50);
        AnimationClip Slide(string n, float from, float to)
        {
            var c = Clip(state + n, 0.5f);
            c.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, from, 0.5f, to));
            return c;
        }
        // Each clip runs 0.5 s and changes only localPosition.x, linearly. InL goes -50 to 0, InR
        // 50 to 0, OutL 0 to -50, and OutR 0 to 50.
        AnimationClip inL = Slide("InL", -50, 0), inR = Slide("InR", 50, 0), outL = Slide("OutL", 0, -50), outR = Slide("OutR", 0, 50);
        go.Anim(inL, inR, outL, outR);
        go.Add<ScreenTransition>(s =>
        {
            s.inAnimL = inL; s.inAnimR = inR; s.outAnimL = outL; s.outAnimR = outR;
            // When no swipe target is given, the flag is false and the target field holds enum
            // value 0. Only the flag tells whether a swipe was actually given.
            s.canSwLeft = swipeLeft.HasValue; s.swipeLeft = swipeLeft ?? 0;
            s.canSwRight = swipeRight.HasValue; s.swipeRight = swipeRight ?? 0;
        });
        // The screen is stored under its state's numeric value; building two screens for one state
        // would overwrite the first.
        mainMenu.screens[(int)state] = go;
        Text("Title", go.transform, 0, 7, state.ToString());
        return go.transform;
    }

    /// <summary>
    /// The defaults are Left for this screen and Right for the target. Back and the Settings button
    /// pass the pair reversed.
    /// </summary>
    static SpriteButton Switch(Transform screen, string name, float x, float y, MenuStates to, Direction self = Direction.Left, Direction other = Direction.Right)
    {
        var b = Button(name, screen, x, y);
        b.Click<SwitchUI>(s => { s.nextUI = to; s.selfDir = self; s.otherDir = other; });
        return b;
    }

    /// <summary>
    /// The button name comes from the screen name, so "SettingsScreen" gives "SettingsBack". It
    /// always sits at (-14, -7), always leads to Main, and uses the reversed direction pair.
    /// </summary>
    static void Back(Transform screen) { Switch(screen, screen.name.Replace("Screen", "Back"), -14, -7, MenuStates.Main, Direction.Right, Direction.Left); }

    static void Confirm(Transform screen, string name, float x, float y, ConfirmDiags diag, ConfirmOptions yes)
    {
        // Only the yes option varies between callers; the no choice is always Chancel.
        Button(name, screen, x, y).Click<ShowConfirmBox>(c => { c.diag = diag; c.yes = yes; c.no = ConfirmOptions.Chancel; });
    }

    static Label Label(TextMesh t, params string[] byLanguage)
    {
        // The strings are stored by position. Every call in this file passes English first and
        // German second.
        return t.gameObject.Add<Label>(l => l.label = byLanguage);
    }

    // A tappable tile made by IconGrid from this prefab.
    static GameObject Icon(string name, Action<GameObject> setup)
    {
        var go = Obj(name);
        go.Visual();
        go.Box(4, 4, 0.2f);
        go.Add<SpriteButton>();
        // The setup runs before AsAsset, so whatever it adds becomes part of the returned prefab.
        setup(go);
        return Engine.AsAsset(go);
    }

    static Renderer Mark(Transform parent, string name, float x, float y, string text)
    {
        return Text(name, parent, x, y, text, -0.2f).renderer;
    }

    public static void Scene()
    {
        var cam = Build.Camera("MenuCam", null, 0, 0, -20, "MainCamera", touch: true);
        Obj("TouchControl").Add<TouchControl>();
        Obj("DeletePrefsGUI").Add<DeletePrefsGUI>();
        Obj("CoinCounter").Add<CoinCounter>(c => c.text = Text("Coins", null, 14, 9, "0"));

        var box = Obj("ConfirmBox", null, 0, 0, -5);
        var panel = Obj("ConfirmPanel", box.transform);
        box.Add<ConfirmBox>(c =>
        {
            c.panel = panel;
            c.text = Text("Question", panel.transform, 0, 2);
            c.yesButton = Button("Yes", panel.transform, -3, -1);
            c.noButton = Button("No", panel.transform, 3, -1);
            // Both answer buttons link back to the whole box object, not to the panel.
            c.yesButton.linked = c.noButton.linked = box;
            // The three questions are listed in the same order as the three dialogs this file
            // uses: Quit, ResetGame, ResetSettings.
            c.questions = new[] { "Quit the game?", "Reset the whole game?", "Reset the settings?" };
        });

        var menuObj = Obj("MainMenu");
        // The array gets one slot per MenuStates value, and the Screen calls below fill those
        // slots by state.
        mainMenu = menuObj.Add<MainMenu>(m => m.screens = new GameObject[Enum.GetValues(typeof(MenuStates)).Length]);
        menuObj.Add<ShowConfirmBox>(c => { c.diag = ConfirmDiags.Quit; c.yes = ConfirmOptions.QuitGame; c.no = ConfirmOptions.Chancel; });

        // From Main, a left swipe goes to Levels_1 and a right swipe to Settings. Settings and
        // Levels_1 each swipe back to Main.
        var main = Screen(MenuStates.Main, MenuStates.Levels_1, MenuStates.Settings);
        Switch(main, "Play", 0, 3, MenuStates.Levels_1);
        Switch(main, "Shop", 0, 1, MenuStates.Unlock);
        Switch(main, "Chests", 0, -1, MenuStates.Treasures);
        Switch(main, "Settings", 0, -3, MenuStates.Settings, Direction.Right, Direction.Left);
        Button("Endless", main, 8, 3).Click<StartLevel>(s => s.index = 2);
        // Quit does not open a dialog itself. It sends "Click" to menuObj, the object whose
        // ShowConfirmBox is set up for the Quit dialog.
        Button("Quit", main, 0, -5).Click<SendClickFunction>(s => { s.target = menuObj; s._function = "Click"; });
        var pirate = Obj("Pirate", main, -10, -2);
        AnimationClip run = Clip("menu run", 0.8f), legRun = Clip("menu run wood leg", 0.8f);
        pirate.Anim(run, legRun);
        pirate.Add<MenuPirateAnim>(p => { p.condition = Unlocks.Leg; p.defaultRun = run; p.woodLegRun = legRun; });
        foreach (var u in new[] { Unlocks.Hat, Unlocks.Hook, Unlocks.Leg })
        {
            // The worn parts stack by height: Hat at y 2, Hook at 1, Leg at 0.
            var part = Obj(u.ToString(), pirate.transform, 0, u == Unlocks.Hat ? 2 : u == Unlocks.Hook ? 1 : 0);
            part.Visual();
            part.Add<Unlock>(x => { x.type = u; x.liveUpdate = true; });
        }
        var coin = Obj("SpinningCoin", main, 10, -5);
        coin.Visual();
        coin.Add<Turn>(t => t.axis = Vector3.up);

        var win = Screen(MenuStates.Win);
        win.gameObject.Add<AudioSource>();
        var winScreen = win.gameObject.Add<WinScreen>();
        winScreen.winText = Text("WinText", win, 0, 5, "Level cleared!");
        var banner = Obj("WinBanner", win, 0, 4);
        banner.Visual();
        winScreen.winAnim = banner.Anim(Clip("win", 1));
        winScreen.stars = new Animation[3];
        for (int i = 0; i < 3; i++)
        {
            // Stars are named Star1 to Star3 and placed at x -4, 0 and 4. Each one's Animation
            // goes into the matching slot of the stars array.
            var star = Text("Star" + (i + 1), win, -4 + 4 * i, 2, "*");
            winScreen.stars[i] = star.gameObject.Anim(Clip("star", 0.5f));
        }
        Text("CoinsLabel", win, -6, 0, "Coins");
        winScreen.coinsText = Text("CoinsTally", win, 2, 0);
        Text("TreasuresLabel", win, -6, -1.5f, "Treasures");
        winScreen.tresText = Text("TreasuresTally", win, 2, -1.5f);
        Text("TimeLabel", win, -6, -3, "Time");
        winScreen.timeText = Text("TimeTally", win, 2, -3);
        winScreen.targetTimeText = Text("TargetTime", win, 7, -3);
        winScreen.tickSound = Sound("tick", 0.05f);
        winScreen.starSound = Sound("star");
        winScreen.skipButton = Button("Skip", win, 10, -7);
        // Skip is linked to the win screen's own object, which carries WinScreen.
        winScreen.skipButton.linked = win.gameObject;
        // This button leads to Main with Switch's default directions, unlike Back, which reverses
        // them.
        winScreen.backButton = Switch(win, "WinBack", -10, -7, MenuStates.Main);

        var diamond = Screen(MenuStates.Diamond);
        diamond.gameObject.Add<DiamondScreen>();
        Text("DiamondText", diamond, 0, 2, "You found the diamond! +200");

        var settings = Screen(MenuStates.Settings, MenuStates.Main);
        Label(Text("SettingsTitle", settings, 0, 5), "Settings", "Einstellungen");
        var musicButton = Button("MusicToggle", settings, -5, 3);
        Label(musicButton.text, "Music", "Musik");
        musicButton.Click<ToggleMusic>(t => { t.onTexture = Tex("music on"); t.offTexture = Tex("music off"); });
        var soundButton = Button("SoundToggle", settings, 5, 3);
        Label(soundButton.text, "Sound", "Ton");
        soundButton.Click<ToggleSound>(t => { t.onTexture = Tex("sound on"); t.offTexture = Tex("sound off"); });
        Button("English", settings, -5, 1).Click<SwitchLanguage>(s => s.language = Languages.English);
        Button("German", settings, 5, 1).Click<SwitchLanguage>(s => s.language = Languages.German);
        Label(Text("BestLabel", settings, -3, -1, "Best score"), "Best score", "Rekord");
        var best = Text("Best", settings, 3, -1);
        best.gameObject.Add<SetRecord>(r => r.tm = best);
        Confirm(settings, "ResetGame", -5, -3, ConfirmDiags.ResetGame, ConfirmOptions.ResetAll);
        Confirm(settings, "ResetSettings", 5, -3, ConfirmDiags.ResetSettings, ConfirmOptions.ResetSettings);
        Back(settings);

        var shop = Screen(MenuStates.Unlock);
        // This second camera sits at y -100, level with ShopList. ScrollView below moves this
        // camera, not MenuCam.
        var shopCam = Build.Camera("ShopCam", null, 0, -100, -20, touch: true);
        var list = Obj("ShopList", shop, 0, -100);
        list.Add<IconGrid>(g =>
        {
            g.fixedNumber = true; g.number = 3; g.h = 3; g.spacing = 6; g.offset = 3; g.iconScale = 1; g.rot = Vector3.zero;
            g.iconPrfab = Icon("UnlockIconPrefab", go => go.Add<UnlockIcon>(u =>
            {
                u.label = Text("Price", go.transform, 0, -2.5f, "", -0.2f);
                u.activeIcon = Mark(go.transform, "Worn", 0, 2.5f, "worn");
                u.lockedColor = Color.gray;
                u.lableLockedColor = Color.white; u.lableunlockedColor = Color.green; u.lableActiveColor = Color.yellow;
            }));
        });
        var consumables = Obj("ConsumableList", shop, 0, -107);
        consumables.Add<IconGrid>(g =>
        {
            g.fixedNumber = true; g.number = 2; g.h = 2; g.spacing = 6; g.offset = 0; g.iconScale = 1; g.rot = Vector3.zero;
            g.iconPrfab = Icon("ConsumableIconPrefab", go => go.Add<ConsumableIcon>(c => c.counter = Text("Count", go.transform, 0, -2.5f, "", -0.2f)));
        });
        shop.gameObject.Add<ScrollView>(s =>
        {
            s.touchUI = shopCam.GetComponent<TouchUI>(); s.cam = shopCam.transform; s.activeState = MenuStates.Unlock;
            s.upperArrow = Button("ScrollUp", shop, 14, 5); s.lowerArrow = Button("ScrollDown", shop, 14, -5);
            // The scroll range from -110 to -100 spans both lists: ShopList at y -100 and
            // ConsumableList at -107.
            s.minY = -110; s.maxY = -100;
        });
        Back(shop);

        var chests = Screen(MenuStates.Treasures);
        for (int i = 1; i <= 3; i++)
        {
            // With i from 1 to 3, the chests sit at x -3, 2 and 7. Their text and item marks are
            // children of each chest.
            var chest = Button("Chest" + i, chests, -8 + 5 * i, 0);
            chest.Click<OpenTreasure>(t =>
            {
                t.index = i;
                t.numberText = Text("Chest" + i + "Coins", chest.transform, 0, 2, "", -0.2f);
                t.image = Mark(chest.transform, "Chest" + i + "Item", 0, 3, "item");
                // Each puff is parented to the Treasures screen rather than to its chest.
                t.puff = Obj("Puff" + i, chests).transform;
                t.puff.gameObject.Add<ParticleSystem>();
            });
        }
        Back(chests);

        // Levels_1 has no left swipe; a right swipe returns to Main.
        var levels = Screen(MenuStates.Levels_1, null, MenuStates.Main);
        Obj("LevelGrid", levels).Add<IconGrid>(g =>
        {
            g.fixedNumber = true; g.number = 2; g.h = 2; g.spacing = 8; g.offset = 1; g.iconScale = 1; g.rot = Vector3.zero;
            g.iconPrfab = Icon("LevelIconPrefab", go => go.Add<LevelIcon>(l =>
            {
                l.stars = new[] { Mark(go.transform, "StarA", -1, 2.5f, "*"), Mark(go.transform, "StarB", 0, 2.5f, "*"), Mark(go.transform, "StarC", 1, 2.5f, "*") };
                l.clearIcon = Mark(go.transform, "Cleared", 0, -2.5f, "clear");
                l.diamondIcon = Mark(go.transform, "DiamondMark", 1.5f, -2.5f, "diamond");
                l.lockMaterial = Mat("lock");
            }));
        });
        Back(levels);
    }

    public static void Loading()
    {
        Build.Camera("LoadingCam", null, 0, 0, -10, "MainCamera");
        var spinner = Obj("Spinner");
        spinner.Visual();
        var wheel = Obj("Wheel", spinner.transform);
        // The spinner's LoadingScreen gets the child wheel's transform as other. The wheel must
        // exist first, which is why it is created before this call.
        spinner.Add<LoadingScreen>(l => l.other = wheel.transform);
        Text("LoadingText", null, 0, -3, "Loading...");
    }
}
