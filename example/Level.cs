// The player prefab and the level scenes 3 (level 1, mode Level) and 4 (level 2, mode Endless).
//
// Level 1: the player runs along +x from x=0; ground top at y=0, z -6..6. Lanes: main z=0, right z=-3
// (Input "Horizontal" +1: about 0.45 s of strafing), left z=+3 ("Horizontal" -1). No input runs the
// main lane safely to the end; each lane obstacle is reached by strafing at the x given.
//   x        lane          what
//   0        main          PlayerStart (rotation 0,90,0); PlayerStartDebug at x=100
//   30-50    main          9 coins (tag Magnetic)
//   55       main          BigCoin (20)
//   65       right         Deadly rock (before the checkpoint: death goes straight to the dead screen)
//   70-85    main          Treasure x4 (the 4th is over the cap of 3)
//   95       main          Magnet
//   100-114  z=+-2.5       8 coins beside the lane, reached only by the magnet's pull
//   120/125  main          Live / Key
//   130      main          Diamond (50, slow motion)
//   135      main          ItemSawner holding a coin
//   145      all           Checkpoint
//   160      right         Explosive barrel (breaks with an explosion, kills)
//   160      left          breakable Barrel with a SurpriseItem of 5 coins (roll or power slide through it)
//   168      left          Crate (BreakableTypes.Crate: needs destructionLevel 1, else it stops and kills)
//   180      all           ObstacleTrigger (OtherTrigger) -> Saw, Guillotine, Skeleton, Octopus, Mast, Barrels
//   186      z=8           ActivateBarrel barrels on a deck off the course (RigidBodyStop, ProjectorRigid)
//   188      right         Saw (blade sweeps z -4..-2: always on the right lane)
//   194      left          Guillotine (blade up at y=4; its down clip holds it 0.9 s after the trigger, then
//                          Execute plays `blade` and drops it to the lane by about x 190; the clip's end, 0.9 s
//                          later, switches its collider off for holdTime, 3 s, then it rises: a strafe to
//                          the left lane after the trigger dies at its face, x 192.75)
//   200      right         Skeleton (appears 0.5 s after the trigger)
//   200      z=-9          Octopus in the water (harmless)
//   204      left          Mast (StartAnim: hidden until the trigger, then deadly)
//   225      right         Cannon (its trigger off for its 0.5 s fuse and 0.5 s more): waits 0.5 s, ejects from (227,1,0) onto the main lane, lands near x=241
//   225      left          SpringBoard: 1 s tension, launches along the left lane, lands near x=237
//   256-258  main          JumpPad (AutoJump + JumpPad) launching over the gap, lands near x=269
//   257-267  left          Balance beam over the gap (ride at speed 6; thrown off without steering)
//   260-265  all           Gap with water (Splash) below: the right lane falls in
//   270-290  main          8 coins
//   280      main          Boost pad
//   300      all           PlayerEnd, LevelEnd trigger (end point x=305)
// Level 2 (Endless): StartGround chunk x -20..130 (never pooled), StartZone coins x 20-50, TutZone tips
// at x 60 and 100 (first play only), sound triggers on at 40 / off at 120 (source at 80, z=-8);
// chunks A (130..170) and B (170..210) placed, C and D pooled at z=-100; each chunk's trigger at its
// x+20 removes the rearmost chunk and places one from the pool after the farthest. Each chunk (offsets from
// its x): coins at 4-14 (variation Coins, with a ResetRepeter that hides the chunk's skeleton again) or a
// BigCoin at 10 (variation BigCoin); the trigger at 20 also shows the skeleton at 30 on the right lane; a
// side barrel at 30 on the left lane (70%) with a Parrot (SwitchAnim: flaps on its own in some showings).
using System;
using System.Linq;
using UnityEngine;

static class Level
{
    const float R = -3, L = 3;

    public static GameObject PlayerPrefab()
    {
        var p = Build.Obj("Player", tag: "Player");
        var cc = p.Add<CharacterController>();
        cc.height = 2; cc.radius = 0.5f; cc.center = new Vector3(0, 1, 0);
        p.Add<AudioSource>(a => a.loop = true);
        var pivot = Build.Obj("BalancePivot", p.transform, tag: "PlayerB");
        var pb = pivot.Box(1, 2, 1, true);
        pb.center = new Vector3(0, 1, 0); pb.enabled = false;
        var body = Build.Obj("Body", pivot.transform);
        body.Add<SkinnedMeshRenderer>().sharedMaterial = Build.Mat("Body");
        var magPoint = Build.Obj("MagnetPoint", body.transform, 0, 1.2f);
        foreach (var (u, x, y) in new[] { (Unlocks.Hat, 0f, 2f), (Unlocks.Hook, 0.5f, 1f), (Unlocks.Leg, 0.2f, 0.3f) })
        {
            var c = Build.Obj(u.ToString(), body.transform, x, y);
            c.Visual();
            c.Add<Unlock>(k => { k.type = u; k.liveUpdate = true; });
        }
        Transform Limit(string n, float z) { var t = Build.Obj(n, p.transform).transform; t.localRotation = Quaternion.Euler(0, 0, z); return t; }
        var rig = Build.Obj("CamRig", p.transform);
        rig.Add<CamOffset>();
        Transform Cam(string n, float x) { var t = Build.Obj(n, rig.transform, x, 3.5f, -7).transform; t.localRotation = Quaternion.Euler(15, 0, 0); return t; }
        var mag = Build.Obj("Magnet", p.transform, 0, 1);
        var sphere = mag.Add<SphereCollider>();
        sphere.radius = 3; sphere.isTrigger = true; sphere.enabled = false;
        var glow = Build.Obj("MagnetGlow", mag.transform);
        glow.Visual();
        mag.Add<CoinMagnet>(m => { m.glow = glow.transform; m.attachPoint = magPoint.transform; });
        var shadow = Build.Obj("Shadow", p.transform, 0, 0.05f);
        shadow.Visual();
        shadow.Add<PlayerShadow>(s => { s.player = p.transform; s.offset = s.offsetGrounded = new Vector3(0, 0.05f, 0); });
        p.Add<CharControl>(c =>
        {
            c.meshRenderer = body.GetComponent<SkinnedMeshRenderer>();
            c.balancePivot = pivot.transform;
            c.lLimit = Limit("LLimit", 45); c.rLimit = Limit("RLimit", -45);
            c.camA = Cam("CamA", 1); c.camB = Cam("CamB", -1);
        });
        var anim = p.Add<Animation>();
        var ac = p.Add<AnimControl>(a =>
        {
            a.anim = anim; a.condition = Unlocks.Leg;
            a.runMode = a.sprintMode = a.fallingMode = a.balanceMode = WrapMode.Loop;
            a.jumpMode = a.slideMode = a.pSlideMode = a.onSpringBoardMode = a.endMode = WrapMode.ClampForever;
            a.rollMode = WrapMode.Once;
        });
        var loops = new[] { "run", "sprint", "runWoodLeg", "sprintWoodLeg", "falling", "balance", "balanceL", "balanceR" };
        foreach (var f in typeof(AnimControl).GetFields().Where(f => f.FieldType == typeof(AnimationClip)))
        {
            var clip = Clip(f.Name, f.Name == "roll" ? 0.56f : 0.5f,
                loops.Contains(f.Name) ? WrapMode.Loop : f.Name == "roll" ? WrapMode.Once : WrapMode.ClampForever);
            f.SetValue(ac, clip);
            anim.AddClip(clip, clip.name);
        }
        anim.clip = ac.run;
        return p;
    }

    public static void Scene(int levelNumber)
    {
        bool endless = levelNumber == 2;
        var (gm, cam) = Common(endless);
        if (endless) Endless(gm, cam); else Course();
    }

    // What both levels share: the named markers, the managers, both cameras with the HUD, sound and particles.
    static (GameObject, GameObject) Common(bool endless)
    {
        float end = endless ? 1000 : 300;
        Build.Obj("PreloadCam", null, -10, 5, -10).Add<Camera>().enabled = false;
        foreach (var (n, x) in new[] { ("PlayerStart", 0f), ("PlayerStartDebug", 100f) })
            Build.Obj(n, null, x).transform.rotation = Quaternion.Euler(0, 90, 0);
        Build.Obj("PlayerEnd", null, end);
        Build.Obj("Ocean", null, 150, -1.5f).Visual();
        Build.Obj("CamStart", null, -6, 3, -6).transform.rotation = Quaternion.Euler(10, 45, 0);
        Build.Obj("CamEnd", null, end + 5, 2.5f, -7);
        Build.Obj("GameStats").Add<GameStats>();
        Build.Obj("LevelSettings").Add<LevelSettings>(s =>
        {
            s.rules.mode = endless ? GameTypes.Endless : GameTypes.Level;
            s.levelMode = endless ? LevelMode.Evening : LevelMode.Day;
        });
        var gm = Build.Obj("GameManager");
        gm.Add<GameManager>().lights = Enum.GetNames(typeof(LevelMode)).Select(n => Build.Obj("Light" + n, gm.transform)).ToArray();
        gm.Add<quit>();

        var cam = Build.Camera("Main Camera", null, -6, 3, -6, "MainCamera");
        cam.Add<TpCamera>(t => { t.angleSpeed = 5; t.shakeAnim = Anim(cam, false, Clip("Shake", 0.6f)); });
        Hud(gm, cam.GetComponent<Camera>());

        var sfx = Build.Obj("SoundFx").Add<SoundFx>();
        foreach (var f in typeof(SoundFx).GetFields().Where(f => f.FieldType == typeof(SoundClip))) f.SetValue(sfx, Build.Snd(f.Name));
        sfx.springBoard = new[] { Build.Snd("springTension"), Build.Snd("springRelease") };
        sfx.breakSounds = Enum.GetNames(typeof(BreakableTypes)).Select(n => Build.Snd("break" + n)).ToArray();
        sfx.ambient = Build.Obj("Ambient", sfx.transform).Add<AudioSource>(a => { a.clip = Build.Sound("ambient", 10); a.loop = true; });

        var fx = Build.Obj("ParticleFx").Add<ParticleFx>();
        Transform Ps(string n) { var g = Build.Obj(n, fx.transform); g.Add<ParticleSystem>(); return g.transform; }
        fx.trashEmitters = Enum.GetNames(typeof(BreakableTypes)).Select(n => Ps("Trash" + n)).ToArray();
        fx.emit = new[] { 30, 20, 15, 25, 20, 10, 30 };
        fx.barrelTrashEmitter = Ps("BarrelTrash");
        fx.explosion = Ps("Explosion");
        fx.greenSmoke = Ps("GreenSmoke");
        fx.slideTrail = Ps("SlideTrail");
        fx.smokeTrail = Build.Obj("SmokeTrail", fx.transform).Add<ParticleEmitter>();
        var splash = Build.Obj("PlayerWaterSplash");
        splash.Add<ParticleEmitter>();
        splash.Add<WaterSplash>();
        fx.playerWaterSplash = Engine.AsAsset(splash);

        Build.Obj("Sky", null, 0, 20, 60).Add<Attache>(a => { a.target = cam.transform; a.lockY = true; });
        Anim(Build.Obj("Flag", null, 2, 0, 7), true, Clip("wave", 1, WrapMode.Loop)).gameObject.Add<AnimSpeed>().speed = 1.5f;
        Anim(Build.Obj("Palm", null, 20, 0, -7), true, Clip("sway", 2, WrapMode.Loop)).gameObject.Add<animControl>().random = true;
        return (gm, cam);
    }

    static void Hud(GameObject gm, Camera main)
    {
        var hc = Build.Camera("HudCam", null, 0, 1000, 0, touch: true);
        var cam = hc.GetComponent<Camera>();
        cam.orthographic = true; cam.orthographicSize = 3;
        hc.Add<TouchControl>();
        var ui = Build.Obj("Hud", hc.transform, 0, 0, 5).transform;
        Transform Pic(string n, Transform parent, float x, float y, float z = 0) { var g = Build.Obj(n, parent, x, y, z); g.Visual(); return g.transform; }
        Transform Icon(string n, Transform parent, float x, float y, AnimationClip clip = null)
        {
            var t = Pic(n, parent, x, y);
            Anim(t.gameObject, false, clip ?? Clip(n + "Pop", 0.5f));
            return t;
        }
        TextMesh Txt(string n, Transform parent, float x, float y) { return Build.Text(n, parent, x, y); }
        TextMesh Shadowed(string n, Transform parent)
        {
            var t = Txt(n + "Text", parent, 0, 0);
            var s = Txt(n + "Shadow", parent, 0.03f, -0.03f);
            t.gameObject.Add<TextShadow>().shadow = s;
            return t;
        }

        var hud = hc.Add<HudControl>();
        hud.MainCam = main; hud.GuiCam = cam;
        hud.fadePlane = Pic("Fade", ui, 0, 0, -1);
        hud.fadeOnPause = 0.5f;
        hud.updateEnergyBar = true;
        var bar = Pic("EnergyBar", ui, -3.5f, -2.6f);
        hud.energyBar = Pic("Energy", bar, 0, 0);
        hud.energyLimit = Pic("EnergyLimit", bar, 0, 0);
        hud.ouch = Icon("Ouch", ui, 0, 4);
        hud.bonus = Icon("Bonus", ui, 0, 4);
        hud.text = Shadowed("Bonus", hud.bonus);
        hud.textShadow = hud.bonus.Find("BonusShadow").GetComponent<TextMesh>();
        hud.bonusB = Icon("BonusB", ui, 0, 4.5f);
        hud.textB = Shadowed("BonusB", hud.bonusB);
        hud.textShadowB = hud.bonusB.Find("BonusBShadow").GetComponent<TextMesh>();
        hud.coinsText = Txt("Coins", ui, -4.5f, 2.6f);
        hud.DistanceText = Txt("Distance", ui, -4.5f, 2.1f);
        hud.timeText = Txt("Time", ui, 0, 2.6f);
        hud.timeRemainingText = Txt("TimeLeft", ui, 0, 2.1f);
        hud.multiText = Txt("Multi", ui, -4.5f, 1.5f);
        hud.multi = hud.multiText.transform;
        Anim(hud.multi.gameObject, false, Clip("MultiPop", 0.5f));
        hud.balance = Pic("BalanceMarker", Pic("BalanceBar", ui, 0, -2), 0, 0);
        hud.magnet = Icon("MagnetIcon", ui, 4.6f, 1.5f);
        hud.magnetRenderer = hud.magnet.renderer;
        hud.key = Icon("KeyIcon", ui, 4.6f, 0.9f);
        hud.keyRenderer = hud.key.renderer;
        hud.heart = Icon("HeartIcon", ui, 4.6f, 0.3f);
        hud.heartRenderer = hud.heart.renderer;
        hud.keyIcon = Pic("KeysIcon", ui, -4.8f, 0.9f).renderer;
        hud.keyCounter = Txt("Keys", ui, -4.3f, 0.9f);
        hud.trasures = new[] { 1, 2, 3 }.Select(i => Icon("Treasure" + i, ui, 1.8f + 0.6f * i, 2.5f)).ToArray();
        hud.diamond = Icon("DiamondIcon", ui, 4.6f, -0.3f);
        hud.diamondRenderer = hud.diamond.renderer;
        hud.checkpoint = Icon("CheckpointSign", ui, 0, 4, MoveY("CheckpointIn", "", 0, 4, 0.3f, 1.5f, 1.7f, 1.5f, 2, 4));
        hud.midPoint = Build.Obj("MidPoint", ui, 0, 0.5f).transform;
        Btn("Pause", ui, 4.5f, 2.5f, gm, "PauseUI");

        hud.pause = Build.Obj("PausePanel", ui, 0, 5).transform;
        Build.Text("Paused", hud.pause, 0, 2, "Paused");
        foreach (var (n, x, y, f) in new[] { ("Resume", -2f, 0.5f, "Resume"), ("Restart", 2f, 0.5f, "Restart"), ("Menu", -2f, -1f, "Menu"), ("Quit", 2f, -1f, "Quit") })
            Btn(n, hud.pause, x, y, gm, f);

        hud.dead = Build.Obj("DeadPanel", ui, 0, 8).transform;
        Anim(hud.dead.gameObject, false, MoveY("DeadIn", "", 0, 8, 0.5f, 0));
        hud.scoreText = Txt("Score", hud.dead, -1, 1);
        hud.bestScoreText = Txt("BestScore", hud.dead, 1, 1);
        Btn("DeadRestart", hud.dead, -2, -2, gm, "Restart");
        Btn("DeadMenu", hud.dead, 2, -2, gm, "Menu");

        hud.useLives = Build.Obj("UseLivesPanel", ui).transform;
        hud.useLivesAnim = Anim(hud.useLives.gameObject, false, Clip("LivesIn", 0.4f, WrapMode.Once));
        hud.useLivesText = Txt("LivesLeft", hud.useLives, 0, 1);
        Btn("UseLife", hud.useLives, -2, -0.5f, gm, "UseLive");
        Btn("DontUse", hud.useLives, 2, -0.5f, gm, "DontUseLive");

        hud.tutorial = Build.Obj("TutPanel", ui, 0, 5).transform;
        hud.tutText = Txt("TutText", hud.tutorial, 0, 1.5f);
        hud.tutImage = Pic("TutImage", hud.tutorial, 0, 0.5f);
        hud.tutCheckbox = Btn("TutCheck", hud.tutorial, -3.4f, -1, hc, "SetTutToggle").GetComponent<Renderer>();
        Btn("TutOk", hud.tutorial, 0, -1, hc, "TutConfirm");
        Btn("TutSkip", hud.tutorial, 3.4f, -1, gm, "EndTut").Click<SendClickFunction>(s => { s.target = hc; s._function = "TutConfirm"; });

        var coin = Build.Obj("GuiCoin");
        coin.Visual();
        hc.Add<GuiCoins>(g =>
        {
            g.coinPrefab = Engine.AsAsset(coin).transform; g.target = hud.coinsText.transform;
            g.number = Txt("FloatNumber", hud.coinsText.transform, 0, -0.4f).gameObject.Add<FloatingNumber>();
        });
        Anim(Pic("HitMarker", ui, 0, 4).gameObject, false, Clip("Hit", 0.5f)).gameObject.Add<gl>();
    }

    static void Course()
    {
        Solid("Ground", 120, -0.5f, 0, 280, 1, 12);
        Solid("GroundEnd", 297.5f, -0.5f, 0, 65, 1, 12);
        for (int i = 0; i < 9; i++) Pickup(ItemType.Coin, 30 + 2.5f * i, 0);
        Pickup(ItemType.BigCoin, 55, 0, 20);
        Solid("Rock", 65, 1, R, 2, 2, 2, "Deadly");
        for (int i = 0; i < 4; i++) Pickup(ItemType.Treasure, 70 + 5 * i, 0);
        Pickup(ItemType.Magnet, 95, 0);
        for (int i = 0; i < 8; i++) Pickup(ItemType.Coin, 100 + 2 * i, i % 2 == 0 ? 2.5f : -2.5f);
        Pickup(ItemType.Live, 120, 0);
        Pickup(ItemType.Key, 125, 0);
        Pickup(ItemType.Diamond, 130, 0, 50).slowMotion = true;
        var sawner = Build.Obj("ItemSawner", null, 135, 1);
        var held = Pickup(ItemType.Coin, 0, 0, parent: sawner.transform);
        held.transform.localPosition = Vector3.zero;
        sawner.Add<ItemSawner>(s => { s.item = held; s.itemTransform = held.transform; });

        var cp = Build.Obj("Checkpoint", null, 145);
        cp.Box(2, 3, 12, true).center = new Vector3(0, 1.5f, 0);
        cp.Add<Checkpoint>();
        Build.Obj("CheckpointFlag", cp.transform, 0, 3, 6).Visual().gameObject.Add<Billboard>();

        Breakable(Solid("Explosive", 160, 1, R, 2, 2, 2, "Explosive"), BreakableTypes.Barrel);
        Breakable(Solid("Barrel", 160, 1, L, 2, 2, 2), BreakableTypes.Barrel).gameObject.Add<SurpriseItem>(s => { s.content = ItemType.Coin; s.qty = 5; });
        Breakable(Solid("Crate", 168, 1, L, 2, 2, 2), BreakableTypes.Crate);

        Solid("Deck", 187, -0.5f, 8.5f, 8, 1, 3);
        var barrels = Build.Obj("Barrels", null, 184, 0, 8);
        var bodies = new[] { 0, 1, 2 }.Select(i =>
        {
            var b = Solid("DeckBarrel" + i, 1.2f * i, 0.5f, 0, 1, 1, 1, parent: barrels.transform);
            b.Add<RigidBodyStop>();
            return b.Add<Rigidbody>();
        }).ToArray();
        barrels.Add<ActivateBarrel>().barrels = bodies;
        var proj = Build.Obj("BarrelShadow", null, 184, 2, 8);
        proj.Add<ProjectorRigid>(r => { r.target = bodies[0].transform; r.shadow = proj.Add<Projector>(); });

        var saw = Build.Obj("Saw", null, 188);
        var from = Build.Obj("SawFrom", saw.transform, 0, 1, -4);
        var blade = Solid("SawBlade", 0, 1, -4, 1.5f, 1.6f, 1.6f, "Deadly", saw.transform);
        saw.Add<Saw>(s => { s.from = from.transform; s.to = Build.Obj("SawTo", saw.transform, 0, 1, -2).transform; s.blade = blade.transform; });

        var guillotine = Build.Obj("Guillotine", null, 194, 0, L);
        var gBlade = Solid("Blade", 0, 4, 0, 1.5f, 1, 2, "Deadly", guillotine.transform);
        var down = MoveY("GuillotineDown", "Blade", 0, 4, 0.9f, 4, 1.2f, 1, 2.25f, 1);
        down.AddEvent(new AnimationEvent { time = 0.9f, functionName = "Execute" });
        down.AddEvent(new AnimationEvent { time = 2.25f, functionName = "Reset" });
        var up = MoveY("GuillotineUp", "Blade", 0, 1, 0.5f, 4);
        Anim(guillotine, false, down, up);
        guillotine.Add<Guillotine>(g => { g.downAnim = down; g.upAnim = up; g.blade = gBlade.GetComponent<Collider>(); });

        var skeleton = Skeleton(200, null);

        var octopus = Build.Obj("Octopus", null, 200, -1, -9);
        octopus.Add<SkinnedMeshRenderer>(r => r.sharedMaterial = Build.Mat("Octopus"));
        Anim(octopus, false, Clip("attack", 2));
        octopus.Add<Octopuss>(o => o.meshRenderer = octopus.GetComponent<SkinnedMeshRenderer>());

        var mast = Solid("Mast", 204, 1, L, 2, 2, 2, "Deadly");
        Anim(mast, false, Clip("fall", 1));
        mast.Add<StartAnim>(s => { s.hideMesh = mast.GetComponent<Renderer>(); s.hideCollider = mast.GetComponent<Collider>(); });

        Zone("ObstacleTrigger", 180, 0, 2, 12).Add<OtherTrigger>().receivers = new[] { saw, guillotine, skeleton, octopus, mast, barrels };

        var cannon = Zone("Cannon", 225, R, 2, 2);
        cannon.Visual();
        cannon.Add<Cannon>(c =>
        {
            c.power = new Vector2(8, 14);
            c.ejectPoint = Build.Obj("EjectPoint", cannon.transform, 2, 1, -R).transform;
            c.anim = Anim(cannon, false, Clip("fire", 0.5f));
        });

        var board = Zone("SpringBoard", 225, L, 2, 2);
        board.Visual();
        var clips = new[] { "tension", "release", "tensionLow", "releaseLow" }.Select(n => Clip(n, 0.5f)).ToArray();
        board.Add<SpringBoard>(s =>
        {
            s.anim = Anim(board, false, clips);
            s.tensionAnim = clips[0]; s.releaseAnim = clips[1]; s.tensionLowAnim = clips[2]; s.releaseLowAnim = clips[3];
            s.attachPoint = Build.Obj("Attach", board.transform, 0.5f, 0.3f).transform;
        });

        var pad = Zone("JumpPad", 257, 0, 2, 3, 0.5f);
        pad.Visual();
        pad.Add<AutoJump>(a => { a.power = new Vector2(8, 14); a.sound = JumpSounds.JumpPad; a.pauseCam = true; });
        pad.Add<JumpPad>(j => { j.scroll = true; j.animClip = Clip("padDown", 0.3f); j.anim = Anim(pad, false, j.animClip); });

        var beam = Zone("Beam", 262, L, 10, 2);
        Build.Obj("BeamPlank", beam.transform, 0, -0.1f).Visual();
        beam.Add<Balance>(b =>
        {
            b.start = Build.Obj("BeamStart", null, 257, 0, L).transform;
            b.end = Build.Obj("BeamEnd", null, 269, 0, L).transform;
            b.slider = Build.Obj("BeamSlider", null, 257, 0, L).transform;
            b.speed = 6;
        });

        var water = Build.Obj("Water", null, 262.5f, -1.2f);
        water.Visual();
        water.Box(5, 2, 12, true);
        water.Add<Splash>();
        water.Add<UVScroll>().scroll = true;

        for (int i = 0; i < 8; i++) Pickup(ItemType.Coin, 270 + 2.5f * i, 0);
        Zone("Boost", 280, 0, 2, 3, 0.5f).Add<Boost>();

        var end = Build.Obj("LevelEnd", null, 300);
        end.Box(2, 3, 12, true).center = new Vector3(0, 1.5f, 0);
        var endPoint = Build.Obj("EndPoint", end.transform, 5);
        endPoint.transform.rotation = Quaternion.Euler(0, 180, 0);
        end.Add<LevelEnd>(e =>
        {
            e.anim = Anim(end, false, Clip("open", 1));
            e.water = Build.Obj("EndWater", end.transform, 0, 1).Add<ParticleEmitter>();
            e.endPoint = endPoint.transform;
        });
    }

    static void Endless(GameObject gm, GameObject cam)
    {
        gm.Add<Achievements>();
        var ground = MakeChunk("StartGround", -20, 0, 150, 0, null).transform;
        var source = Build.Obj("Waterfall", ground, 100, 1, -8);
        source.Add<AudioSource>(a => { a.clip = Build.Sound("waterfall", 4); a.loop = true; a.playOnAwake = false; });
        source.Add<AudioEnabler>(a => { a.on = Zone("SoundOn", 40, 0, 2, 12).Add<AudioTrigger>(); a.off = Zone("SoundOff", 120, 0, 2, 12).Add<AudioTrigger>(); });
        var startZone = Build.Obj("StartZone");
        for (int i = 0; i < 7; i++) Pickup(ItemType.Coin, 20 + 5 * i, 0, parent: startZone.transform);
        var tutZone = Build.Obj("TutZone");
        foreach (var (x, id, text) in new[] { (60f, 1, "Swipe up to jump"), (100f, 2, "Swipe down to slide") })
            Zone("Tip" + id, x, 0, 2, 12, parent: tutZone.transform).Add<TutorialTip>(t => { t.id = id; t.text = text; });
        foreach (var (n, x, z) in new[] { ("ChunkA", 130f, 0f), ("ChunkB", 170f, 0f), ("ChunkC", 0f, -100f), ("ChunkD", 0f, -100f) })
            MakeChunk(n, x, z, 40, 100, cam);
        cam.Add<ChunkManager>(m => { m.startZone = startZone; m.tutZone = tutZone; });
    }

    // A chunk tagged Chunk: ground, back and front anchors; with a receiver, its middle trigger and its dressing.
    static GameObject MakeChunk(string name, float x, float z, float len, int chance, GameObject receiver)
    {
        var c = Build.Obj(name, null, x, 0, z, "Chunk");
        var t = c.transform;
        Solid("Ground", len / 2, -0.5f, 0, len, 1, 12, parent: t);
        c.Add<Chunk>(k =>
        {
            k.anchorsBack = new[] { Build.Obj("Back", t).transform };
            k.anchorsFront = new[] { Build.Obj("Front", t, len).transform };
            k.chance = chance; k.lowest = 0; k.chunkOffsets.randomPlacement = false;
        });
        if (receiver == null) return c;
        var skeleton = Skeleton(30, t);
        Zone("ChunkTrigger", len / 2, 0, 2, 12, parent: t).Add<OtherTrigger>().receivers = new[] { receiver, skeleton };
        var coins = Build.Obj("Coins", t);
        coins.Add<ResetRepeter>().receivers = new[] { skeleton };
        for (int i = 0; i < 5; i++) Pickup(ItemType.Coin, 4 + 2.5f * i, 0, parent: coins.transform);
        var big = Build.Obj("BigCoin", t);
        var window = Pickup(ItemType.BigCoin, 10, 0, 20, big.transform);
        window.always = false; window.minDistance = new[] { 300 }; window.maxDistance = new[] { 0 };
        var side = Build.Obj("SideBarrel", t);
        Breakable(Solid("Barrel", 30, 1, L, 2, 2, 2, parent: side.transform), BreakableTypes.Barrel);
        var parrot = Build.Obj("Parrot", side.transform, 30, 2.5f, L);
        parrot.Visual();
        parrot.Add<SwitchAnim>();
        Anim(parrot, true, Clip("flap", 1, WrapMode.Loop));
        Build.Obj("Dresser", t).Add<ChunkDresser>(d =>
        {
            d.variationsA = new[] { coins.transform, big.transform };
            d.subChunks = new[] { new SubChunk { variations = new[] { side.transform }, chance = 70, exclude = new int[0] } };
        });
        return c;
    }

    // A hidden skeleton on the right lane; an OtherTrigger shows it, Reset hides it again.
    static GameObject Skeleton(float x, Transform parent)
    {
        var walk = Clip("walk", 1, WrapMode.Loop);
        var skeleton = Solid("Skeleton", x, 1, R, 1.5f, 2, 1.5f, "Deadly", parent);
        skeleton.Add<Rigidbody>(); skeleton.Add<ConstantForce>();
        Anim(skeleton, false, walk);
        skeleton.Add<Skeleton>(s => { s.walkAnim = walk; s._renderer = skeleton.GetComponent<Renderer>(); s.smokeOffset = Vector3.up; });
        return skeleton;
    }

    static Item Pickup(ItemType type, float x, float z, int points = 10, Transform parent = null)
    {
        var g = Build.Obj(type.ToString(), parent, x, 1, z, type == ItemType.Coin || type == ItemType.BigCoin ? "Magnetic" : null);
        g.Box(1, 1, 1, true);
        var spin = Build.Obj("Spin", g.transform);
        spin.Visual();
        return g.Add<Item>(i => { i.type = type; i.objToSpin = spin.transform; i.points = points; });
    }

    static BreakStuff Breakable(GameObject g, BreakableTypes type) { return g.Add<BreakStuff>(b => b.breakableType = type); }

    static GameObject Solid(string n, float x, float y, float z, float sx, float sy, float sz, string tag = null, Transform parent = null)
    {
        var g = Build.Obj(n, parent, x, y, z, tag);
        g.Visual();
        g.Box(sx, sy, sz);
        return g;
    }

    // A trigger standing on the ground (its pivot at y=0), sx long and sz wide, on the lane at z.
    static GameObject Zone(string n, float x, float z, float sx, float sz, float sy = 3, Transform parent = null)
    {
        var g = Build.Obj(n, parent, x, 0, z);
        g.Box(sx, sy, sz, true).center = new Vector3(0, sy / 2, 0);
        return g;
    }

    static SpriteButton Btn(string name, Transform parent, float x, float y, GameObject target, string function)
    {
        var b = Build.Button(name, parent, x, y);
        b.Click<SendClickFunction>(s => { s.target = target; s._function = function; });
        return b;
    }

    static AnimationClip Clip(string name, float length, WrapMode mode = WrapMode.Default)
    {
        var c = Build.Clip(name, length);
        c.wrapMode = mode;
        return c;
    }

    // A clip moving the localPosition.y of the object at path through (time, value) pairs, holding the last.
    static AnimationClip MoveY(string name, string path, params float[] tv)
    {
        var keys = Enumerable.Range(0, tv.Length / 2).Select(i => new Keyframe(tv[2 * i], tv[2 * i + 1])).ToArray();
        var c = Clip(name, keys[keys.Length - 1].time, WrapMode.ClampForever);
        c.SetCurve(path, typeof(Transform), "localPosition.y", new AnimationCurve(keys));
        return c;
    }

    static Animation Anim(GameObject go, bool auto, params AnimationClip[] clips)
    {
        var a = go.Anim(clips);
        a.playAutomatically = auto;
        return a;
    }
}
