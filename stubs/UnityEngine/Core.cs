// Stand-in for the Unity engine's object model and player loop: objects, components, transforms,
// scenes, messages, coroutines, time, input, prefs. Plain C#, no drawing; the host drives frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
    /// <summary>
    /// These values are plain positions in a shorter list. Unity's KeyCode has its own numbers
    /// (Backspace is 8), so only the names carry over, and those are what Input matches against.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, LeftArrow, RightArrow, UpArrow, DownArrow, Menu,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0
    }

    public class Object
    {
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }
        public static void Destroy(Object obj) { Engine.Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            // Marks the root of the given object as kept, even when the object is a child; Unity
            // keeps only root objects this way and warns otherwise.
            if (go != null) go.transform.root.gameObject.persistent = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent, asset, activeFlag = true;
        /// <summary>
        /// Any string is accepted as a tag here; Unity rejects tags that are not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            Engine.Register(this);
            foreach (var t in types) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && !asset && activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }
        public bool CompareTag(string t) { return tag == t; }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            Engine.InitSerialized(c, 0);
            components.Add(c);
            if (activeInHierarchy && !Engine.building) Engine.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public Component GetComponentInChildren(Type type)
        {
            return Hierarchy(false).SelectMany(g => g.components).FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }
        public T GetComponentInChildren<T>() where T : class { return GetComponentInChildren(typeof(T)) as T; }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return Hierarchy(includeInactive).SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }
        public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }

        // This object and its descendants, depth first; inactive ones only when asked (the root always).
        internal IEnumerable<GameObject> Hierarchy(bool includeInactive)
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                if (includeInactive || child.gameObject.activeSelf)
                    foreach (var g in child.gameObject.Hierarchy(includeInactive)) yield return g;
        }

        public void SendMessage(string method) { Engine.Send(this, method, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object arg) { Engine.Send(this, method, arg, true, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { Engine.Send(this, method, null, false, options); }
        public void SendMessage(string method, object arg, SendMessageOptions options) { Engine.Send(this, method, arg, true, options); }
        public void BroadcastMessage(string method) { Engine.Broadcast(this, method, null, false, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string method, object arg) { Engine.Broadcast(this, method, arg, true, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string method, SendMessageOptions options) { Engine.Broadcast(this, method, null, false, options); }
        public void BroadcastMessage(string method, object arg, SendMessageOptions options) { Engine.Broadcast(this, method, arg, true, options); }

        public static GameObject Find(string name)
        {
            // Matches the whole name exactly, with no path lookup; Unity also accepts names with
            // "/" separators as paths through the hierarchy.
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
    }

    public class Component : Object
    {
        GameObject owner;
        internal bool awakened;
        internal void Attach(GameObject go) { owner = go; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public bool CompareTag(string t) { return owner.tag == t; }

        // Engine hooks for the built-in components.
        protected internal virtual void EngineAwake() { }
        protected internal virtual void EngineFrame() { }
        protected internal virtual void EngineCloned() { }
        protected internal virtual void EngineActive(bool active) { }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
        public Component GetComponent(string type) { return owner.GetComponent(type); }
        public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
        public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
        public T GetComponentInChildren<T>() where T : class { return owner.GetComponentInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return owner.GetComponentsInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }

        public void SendMessage(string method) { owner.SendMessage(method); }
        public void SendMessage(string method, object arg) { owner.SendMessage(method, arg); }
        public void SendMessage(string method, SendMessageOptions options) { owner.SendMessage(method, options); }
        public void SendMessage(string method, object arg, SendMessageOptions options) { owner.SendMessage(method, arg, options); }
        public void BroadcastMessage(string method) { owner.BroadcastMessage(method); }
        public void BroadcastMessage(string method, object arg) { owner.BroadcastMessage(method, arg); }
        public void BroadcastMessage(string method, SendMessageOptions options) { owner.BroadcastMessage(method, options); }
        public void BroadcastMessage(string method, object arg, SendMessageOptions options) { owner.BroadcastMessage(method, arg, options); }

        public Renderer renderer { get { return owner.renderer; } }
        public Collider collider { get { return owner.collider; } }
        public AudioSource audio { get { return owner.audio; } }
        public Animation animation { get { return owner.animation; } }
        public Camera camera { get { return owner.camera; } }
        public Rigidbody rigidbody { get { return owner.rigidbody; } }
        public ParticleSystem particleSystem { get { return owner.particleSystem; } }
        public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }
        public GUIText guiText { get { return owner.GetComponent<GUIText>(); } }
        public ConstantForce constantForce { get { return owner.GetComponent<ConstantForce>(); } }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (awakened && !destroyed && gameObject.activeInHierarchy)
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Advance();
            return co;
        }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
        public void StopAllCoroutines()
        {
            foreach (var co in coroutines) co.stopped = true;
            coroutines.Clear();
        }
        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return Application.loadedLevel == level && !Engine.LoadPending; } }
        /// <summary>
        /// Progress here is only 0 or 1; Unity reports partial progress while loading.
        /// </summary>
        public float progress { get { return isDone ? 1 : 0; } }
        internal int level;
    }

    // A running coroutine: a stack of iterators, so that a yielded iterator runs nested.
    public class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool stopped, done;
        int resumeFrame;
        float resumeTime;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal bool Ready
        {
            get { return Time.frameCount >= resumeFrame && Time.time >= resumeTime && (waitFor == null || waitFor.done || waitFor.stopped); }
        }

        internal void Advance()
        {
            waitFor = null;
            while (!stopped)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(); return; }
                if (stopped) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); return; }
                    continue;
                }
                object y = top.Current;
                resumeFrame = Time.frameCount + 1;
                resumeTime = 0;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                // Every other yielded value, including WaitForEndOfFrame and WaitForFixedUpdate,
                // resumes on the next frame; Unity resumes WaitForEndOfFrame later in the same
                // frame and WaitForFixedUpdate after the physics step.
                if (y is WaitForSeconds w) resumeTime = Time.time + w.seconds;
                else if (y is Coroutine c) waitFor = c;
                return;
            }
        }

        void Finish() { done = true; owner.coroutines.Remove(this); }
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime, realtimeSinceStartup;
        public static float timeScale = 1, fixedDeltaTime = 0.02f;
        public static int frameCount;
        /// <summary>
        /// Equals time here; in Unity it is the time of the last fixed step, which can lag behind.
        /// </summary>
        public static float fixedTime { get { return time; } }
        public static float timeSinceLevelLoad { get { return time - Engine.levelLoadTime; } }
    }

    public static class Debug
    {
        // Errors the engine caught (a script's exception, a message nobody answered); the host shows them.
        public static readonly List<string> errors = new List<string>();
        public static bool echo = true;
        public static void Log(object message) { if (echo) Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Log(message); }
        public static void LogError(object message) { errors.Add(message + ""); Log(message); }
        public static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
        /// <summary>
        /// The debug line methods draw nothing here.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 b) { }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static int levelCount { get { return Engine.scenes.Count; } }
        /// <summary>
        /// Always false here, while in Unity it is true inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isLoadingLevel { get { return Engine.LoadPending; } }
        public static int targetFrameRate = -1;
        public static bool quitRequested { get; internal set; }
        public static void LoadLevel(int index) { Engine.pendingLoad = index; }
        public static AsyncOperation LoadLevelAsync(int index) { Engine.pendingLoad = index; return new AsyncOperation { level = index }; }
        public static void Quit() { quitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size in this stub; Unity gives the real window or display size. Swipe and GUI
        /// points are computed from these values.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool mouseHeld, mouseWasHeld;
        public static Vector3 acceleration;
        public static Vector3 mousePosition;

        // Host side: a key or button pressed (down for one frame), held or released; axes; the pointer.
        public static void Press(string name) { down.Add(name); }
        public static void Hold(string name, bool on)
        {
            if (on && held.Add(name)) down.Add(name);
            if (!on && held.Remove(name)) up.Add(name);
        }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetMouse(bool pressed, Vector3 position) { mouseHeld = pressed; mousePosition = position; }
        internal static void EndFrame() { down.Clear(); up.Clear(); mouseWasHeld = mouseHeld; }
        internal static void Clear()
        {
            held.Clear(); down.Clear(); up.Clear(); axes.Clear();
            mouseHeld = mouseWasHeld = false; acceleration = Vector3.zero; mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key.ToString()); }
        public static bool GetButton(string name) { return held.Contains(name); }
        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static bool GetButtonUp(string name) { return up.Contains(name); }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
        /// <summary>
        /// The same as GetAxis here; in Unity GetAxis smooths keyboard input, and only GetAxisRaw
        /// returns the unsmoothed value.
        /// </summary>
        public static float GetAxisRaw(string name) { return GetAxis(name); }
        /// <summary>
        /// Only button 0 exists here; Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseWasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseWasHeld; }
        /// <summary>
        /// Always zero here, so code that reads touches never sees one; input reaches scripts only
        /// through the mouse methods.
        /// </summary>
        public static int touchCount { get { return 0; } }
    }

    // Saved settings, kept in a file (one "type key value" line each, tab separated) whose path the host sets.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        public static void Open(string file)
        {
            path = file;
            values.Clear();
            if (file == null || !File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file))
            {
                var p = line.Split('\t');
                if (p.Length < 3) continue;
                var v = string.Join("\t", p.Skip(2));
                values[p[1]] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                    : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v.Replace("\\n", "\n");
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        /// <summary>
        /// Each Set and Delete call here rewrites the whole file at once, while Unity writes prefs
        /// to disk on Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { values[key] = value; Save(); }
        public static void SetString(string key, string value) { values[key] = value; Save(); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
        public static void Save()
        {
            if (path == null) return;
            File.WriteAllLines(path, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + kv.Key + "\t"
                + Convert.ToString(kv.Value, CultureInfo.InvariantCulture).Replace("\n", "\\n")));
        }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static FogMode fogMode;
        public static float fogDensity, fogStartDistance, fogEndDistance;
        public static Color fogColor, ambientLight;
        public static Material skybox;
    }

    public static class QualitySettings { public static int vSyncCount; }

    public static class Gizmos { public static void DrawIcon(Vector3 center, string name) { } }

    // Immediate-mode buttons: each drawn button is listed for the host; it is pressed when the
    // host's click of this frame lands inside it (screen points, y from the top).
    public static class GUI
    {
        public static readonly List<string> drawn = new List<string>();
        public static Vector2? click;
        /// <summary>
        /// Draws nothing here. It returns true on every call while a click that lies inside the
        /// rect is set, so overlapping buttons are all pressed by one click; Unity reports one
        /// press, on release.
        /// </summary>
        public static bool Button(Rect rect, string text)
        {
            drawn.Add(text + " @" + (int)rect.x + "," + (int)rect.y);
            return click.HasValue && rect.Contains(click.Value);
        }
    }
}
