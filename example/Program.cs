// The start: does Unity's part. It registers the scenes, loads scene 0, then plays the commands
// typed on standard input, one a line, at 60 frames a second.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Frame length in seconds; Wait turns a duration into a frame count by dividing by it, so
    /// every wait is a whole number of 1/60 s frames.
    /// </summary>
    public const float Step = 1f / 60;
    /// <summary>
    /// Indexed by Application.loadedLevel in Show, so its order must match the indices registered
    /// in Start, and every registered scene needs an entry here.
    /// </summary>
    static readonly string[] sceneNames = { "boot", "menu", "loading", "level 1", "level 2" };
    /// <summary>
    /// How many entries of Debug.errors Show has already printed; Show prints only the newer ones,
    /// and Start sets it back to zero.
    /// </summary>
    static int errorsShown;

    /// <summary>
    /// Resets the engine and clears the error count and recorded sounds so a new run reports
    /// nothing left over, then registers scenes 0 to 4 before loading scene 0, which must come
    /// last.
    /// </summary>
    public static void Start(string prefsFile)
    {
        Engine.Reset(prefsFile);
        errorsShown = 0;
        AudioSource.played.Clear();
        Engine.RegisterScene(0, Menu.Boot);
        Engine.RegisterScene(1, Menu.Scene);
        Engine.RegisterScene(2, Menu.Loading);
        Engine.RegisterScene(3, () => Level.Scene(1));
        Engine.RegisterScene(4, () => Level.Scene(2));
        Engine.LoadScene(0);
    }

    public static void Frames(int n)
    {
        // Stops early once something requests quit, so a quit during a long wait ends the frames
        // at once.
        for (int i = 0; i < n && !Application.quitRequested; i++) Engine.Frame(Step);
    }

    /// <summary>
    /// The 0.001 keeps float rounding from adding a frame: 0.5 s gives 30 minus 0.001, rounded up
    /// to 30 frames, and 0.51 s gives 30.6, rounded up to 31. Zero or a negative time gives no
    /// frames.
    /// </summary>
    public static void Wait(float seconds) { Frames(Mathf.CeilToInt(seconds / Step - 0.001f)); }

    // Runs one command; returns what it prints.
    public static string Run(string line)
    {
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops runs of spaces,
        // so "  wait   0.5" gives ["wait", "0.5"].
        var w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return "";
        string arg = w.Length > 1 ? w[1] : "";
        switch (w[0])
        {
            case "wait": Wait(Number(arg)); break;
            // Input commands run one frame so scripts can read the input during it.
            case "press": Input.Press(arg); Frames(1); break;
            case "hold": Input.Hold(arg, true); Frames(1); break;
            case "release": Input.Hold(arg, false); Frames(1); break;
            case "tilt": Input.acceleration = new Vector3(Number(arg), 0, 0); Frames(1); break;
            case "axis": Input.SetAxis("Horizontal", Number(arg)); Frames(1); break;
            // Takes two numbers, x then y, as a screen point with y from the top, the form
            // GUI.Button tests.
            case "click": GUI.click = new Vector2(Number(arg), Number(w[2])); Frames(1); break;
            case "tap": return Tap(arg);
            case "swipe": Swipe(arg); break;
            // The number is truncated to a scene index, so 2.9 loads scene 2.
            case "load": Engine.LoadScene((int)Number(arg)); break;
            case "show": return Show();
            default: return "unknown command: " + w[0] + "\n";
        }
        return "";
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse with a dot whatever the machine's locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // Cameras that take touches, with the screen point where they show the object.
    static Vector3? ScreenPoint(GameObject go)
    {
        // Aims at the centre of the collider's bounds when there is one, otherwise at the object's
        // position.
        var col = go.GetComponent<Collider>();
        var p = col != null ? col.bounds.center : go.transform.position;
        // Enabled TouchUI cameras are tried in Engine.Objects order; the first whose viewport
        // holds the point in front of it (z > 0) gives the screen point.
        foreach (var ui in Engine.Objects.Select(g => g.GetComponent<TouchUI>()).Where(t => t != null && t.enabled))
        {
            var v = ui.camera.WorldToViewportPoint(p);
            if (v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1 && v.z > 0) return ui.camera.WorldToScreenPoint(p);
        }
        return null;
    }

    static string Tap(string name)
    {
        // Takes the first object with exactly this name.
        var go = Engine.Objects.FirstOrDefault(g => g.name == name);
        var p = go == null ? null : ScreenPoint(go);
        if (p == null) return "not on screen: " + name + "\n";
        // The pointer is held down for one frame and released on the next, so a mouse-down frame
        // comes before a mouse-up frame.
        Input.SetMouse(true, p.Value);
        Frames(1);
        Input.SetMouse(false, p.Value);
        Frames(1);
        return "";
    }

    static void Swipe(string dir)
    {
        // Any word other than left, right or up swipes down.
        var d = dir == "left" ? Vector3.left : dir == "right" ? Vector3.right : dir == "up" ? Vector3.up : Vector3.down;
        var from = new Vector3(Screen.width * 0.5f, Screen.height * 0.15f, 0);
        // Six held frames step 6% of screen height each from a start at mid width, 15% up: at
        // height 720 that is 0, 43.2 and so on up to 216 px. The release is at 30%, the same point
        // as the last step.
        for (int i = 0; i <= 5; i++) { Input.SetMouse(true, from + d * (Screen.height * 0.06f * i)); Frames(1); }
        Input.SetMouse(false, from + d * (Screen.height * 0.3f));
        Frames(1);
    }

    static bool InView(Renderer r)
    {
        // The renderer must report itself visible, and its position must lie inside the viewport
        // of some enabled camera, in front of it and nearer than its far clip plane.
        if (r == null || !r.isVisible) return false;
        var p = r.transform.position;
        return Engine.Objects.Select(g => g.GetComponent<Camera>()).Any(c =>
        {
            if (c == null || !c.enabled) return false;
            var v = c.WorldToViewportPoint(p);
            return v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1 && v.z > 0 && v.z < c.farClipPlane;
        });
    }

    // What the screen holds.
    public static string Show()
    {
        var s = new StringBuilder();
        int scene = Application.loadedLevel;
        s.AppendFormat(CultureInfo.InvariantCulture, "== scene {0} ({1}), time {2:0.00}s\n", scene, sceneNames[scene], Time.time);
        // A text is listed only when it is non-empty, not fully transparent and in view; newlines
        // become spaces so each report stays one line.
        var texts = Engine.Objects.Select(g => g.GetComponent<TextMesh>()).Where(t => t != null && t.text != "" && t.color.a > 0 && InView(t.renderer));
        s.Append("texts: ").Append(string.Join(" | ", texts.Select(t => t.name + "=" + t.text.Replace("\n", " ")))).Append('\n');
        // ScreenPoint is the same test Tap uses, so these names are reachable by a touch camera.
        var taps = Engine.Objects.Where(g => g.GetComponent<Collider>() is Collider c && c.enabled && !c.isTrigger && InView(g.GetComponent<Renderer>()) && ScreenPoint(g) != null);
        s.Append("tappable: ").Append(string.Join(" ", taps.Select(g => g.name + "[" + Look(g.GetComponent<Renderer>()) + "]"))).Append('\n');
        var worn = Engine.Objects.Where(g => g.GetComponent<Unlock>() != null && InView(g.GetComponent<Renderer>()));
        if (worn.Any()) s.Append("worn: ").Append(string.Join(" ", worn.Select(g => g.name))).Append('\n');
        if (GUI.drawn.Count > 0) s.Append("gui buttons: ").Append(string.Join(" | ", GUI.drawn)).Append('\n');
        s.Append("sounds: ").Append(string.Join(" ", AudioSource.played)).Append('\n');
        // Cleared after each report, so each Show lists only the sounds since the previous one.
        AudioSource.played.Clear();
        var banner = BannerView.last;
        s.Append("banner: ").Append(banner == null ? "none" : (banner.shown ? "shown" : "hidden") + ", loads " + banner.loads).Append('\n');
        // Lives shows the run's count plus the "Lives" value stored in prefs. When there is no
        // run, the banked line appears only if a CoinCounter exists.
        if (GameStats.info != null && CharControl.info != null)
            s.AppendFormat(CultureInfo.InvariantCulture,
                "run: x {0:0.0} y {1:0.0} z {2:0.0}, coins {3}, treasures {4}, keys {5}, lives {6}+{7} stored, energy {8:0.00}, multi x{9}, time {10:0.00}, distance {11:0}{12}{13}\n",
                CharControl.info.transform.position.x, CharControl.info.transform.position.y, CharControl.info.transform.position.z,
                GameStats.info.coins, GameStats.info.treasures, GameStats.info.keys, GameStats.info.lives, PlayerPrefs.GetInt("Lives"),
                CharControl.info.energy, GameStats.info.multi, GameStats.info.time, GameStats.info.distance,
                GameStats.info.playerDead ? ", dead" : "", GameManager.info != null && GameManager.info.pause ? ", paused" : "");
        else if (CoinCounter.info != null)
            s.Append("banked coins: ").Append(CoinCounter.info.coins).Append(", keys: ").Append(PlayerPrefs.GetInt("Keys"))
                .Append(", lives: ").Append(PlayerPrefs.GetInt("Lives")).Append('\n');
        // Prints only the first line of each new error, dropping the stack trace.
        foreach (var e in Debug.errors.Skip(errorsShown)) s.Append("error: ").Append(e.Split('\n')[0]).Append('\n');
        errorsShown = Debug.errors.Count;
        return s.ToString();
    }

    static string Look(Renderer r)
    {
        var m = r.material;
        // Falls back to the material's name, with the " (Instance)" suffix of a copied material
        // removed.
        return m.mainTexture != null ? m.mainTexture.name : m.name.Replace(" (Instance)", "");
    }

    public static void Main(string[] args)
    {
        // Logs no longer go to standard error, but errors are still recorded and printed by Show.
        Debug.echo = false;
        Start(Path.Combine(Directory.GetCurrentDirectory(), "game.prefs"));
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // The loop also ends at the end of input or when the game requests quit; a final
            // report and a prefs save follow in every case.
            if (line.Trim() == "quit") break;
            Console.Write(Run(line));
        }
        Console.Write(Show());
        PlayerPrefs.Save();
    }
}
