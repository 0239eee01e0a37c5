// Stand-in for the Unity player loop: scene loading, waking, the per-frame calls, messages,
// Instantiate and Destroy. The host registers the scenes' builders and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static bool building;
        internal static int? pendingLoad;
        internal static float levelLoadTime;
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static event Action Tick;

        internal static bool LoadPending { get { return pendingLoad.HasValue; } }

        // Host side ------------------------------------------------------------------------------

        // A fresh engine: every object gone (kept ones too), time and input cleared, prefs read from the file.
        public static void Reset(string prefsFile)
        {
            foreach (var go in objects.ToArray()) DestroyNow(go);
            objects.Clear(); scenes.Clear(); pendingDestroy.Clear(); pendingLoad = null; Tick = null;
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1; Time.frameCount = 0;
            Input.Clear(); GUI.click = null; GUI.drawn.Clear(); Debug.errors.Clear();
            Application.loadedLevel = 0; Application.quitRequested = false;
            PlayerPrefs.Open(prefsFile);
        }

        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        public static void LoadScene(int index) { pendingLoad = index; DoLoad(); }

        // Marks a built hierarchy as an asset (a prefab): it is kept out of the scene and never runs.
        public static GameObject AsAsset(GameObject go)
        {
            foreach (var g in go.Hierarchy(true)) { g.asset = true; objects.Remove(g); }
            return go;
        }

        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => g.activeInHierarchy); } }

        // One frame of dt seconds of real time.
        public static void Frame(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.realtimeSinceStartup += dt;
            // Time.deltaTime here is dt times timeScale with no upper bound, whereas Unity caps it
            // at Time.maximumDeltaTime after a long frame.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            GUI.drawn.Clear();

            foreach (var mb in Behaviours().Where(b => !b.started).ToList())
                if (Alive(mb) && !mb.started) { mb.started = true; Call(mb, "Start"); }
            // FixedUpdate runs exactly once per frame whenever timeScale is above zero. Unity
            // instead steps it on a fixed timestep, so a frame may get zero, one or several
            // FixedUpdate calls, depending on how much scaled time has passed.
            if (Time.timeScale > 0) CallAll("FixedUpdate");
            Physics.CheckTriggers();
            CallAll("Update");
            foreach (var mb in Behaviours().ToList())
                foreach (var co in mb.coroutines.ToList())
                    if (!co.stopped && mb.gameObject.activeInHierarchy && co.Ready) co.Advance();
            Tick?.Invoke();
            foreach (var go in objects.ToList())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToList())
                        if (!c.destroyed && (!(c is Behaviour b) || b.enabled)) Guard(c.EngineFrame);
            CallAll("LateUpdate");
            CallAll("OnGUI");
            GUI.click = null;
            DoDestroys();
            Input.EndFrame();
            if (pendingLoad.HasValue) DoLoad();
        }

        // Scenes ------------------------------------------------------------------------------------

        static void DoLoad()
        {
            int index = pendingLoad.Value;
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.persistent).ToList()) DestroyNow(go);
            Application.loadedLevel = index;
            levelLoadTime = Time.time;
            var before = new HashSet<GameObject>(objects);
            building = true;
            try { scenes[index](); }
            finally { building = false; }
            foreach (var go in objects.Where(g => !before.Contains(g)).ToList())
                if (go.activeInHierarchy) WakeObject(go);
            DoDestroys();
            pendingLoad = null;
            foreach (var mb in Behaviours().ToList())
                if (mb.gameObject.activeInHierarchy) Send(mb, "OnLevelWasLoaded", index, true);
        }

        // Life cycle --------------------------------------------------------------------------------

        internal static void Register(GameObject go) { objects.Add(go); }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(g => g.components).OfType<MonoBehaviour>();
        }

        static bool Alive(Behaviour b)
        {
            return !b.destroyed && b.awakened && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void CallAll(string method)
        {
            foreach (var mb in Behaviours().ToList())
                if (mb.started && Alive(mb)) Call(mb, method);
        }

        static void WakeObject(GameObject go)
        {
            foreach (var c in go.components.ToList()) if (!c.awakened && !c.destroyed) Wake(c);
        }

        internal static void Wake(Component c)
        {
            c.awakened = true;
            Guard(c.EngineAwake);
            if (c is MonoBehaviour) Call(c, "Awake");
            if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (building) return;
            foreach (var g in go.Hierarchy(false).ToList())
                foreach (var c in g.components.ToList())
                {
                    if (c.destroyed || !g.activeInHierarchy) continue;
                    if (!c.awakened) Wake(c);
                    else if (c is MonoBehaviour mb) { if (mb.enabled) Call(mb, "OnEnable"); }
                    else c.EngineActive(true);
                }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var g in go.Hierarchy(false).ToList())
                foreach (var c in g.components.ToList())
                    if (c is MonoBehaviour mb && !mb.destroyed)
                    {
                        mb.StopAllCoroutines();
                        if (mb.awakened && mb.enabled) Call(mb, "OnDisable");
                    }
                    else if (!c.destroyed && c.awakened) c.EngineActive(false);
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        // Calls a method of the engine's by name on one behaviour; a coroutine starts when it returns one.
        internal static bool Call(Component c, string method) { return Send(c, method, null, false); }

        static MethodInfo Find(Type type, string name, bool hasArg)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name + hasArg), out m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
            {
                var found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).ToList();
                m = found.FirstOrDefault(x => x.GetParameters().Length == (hasArg ? 1 : 0)) ?? found.FirstOrDefault();
            }
            methods[(type, name + hasArg)] = m;
            return m;
        }

        static bool Send(Component c, string method, object arg, bool hasArg)
        {
            var m = Find(c.GetType(), method, hasArg);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null
                : new[] { hasArg ? arg : ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null };
            try
            {
                var result = m.Invoke(c, args);
                if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
            }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        internal static void Send(GameObject go, string method, object arg, bool hasArg, SendMessageOptions options)
        {
            bool answered = false;
            if (go.activeInHierarchy)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.destroyed) answered |= Send(mb, method, arg, hasArg);
            if (!answered && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver on " + go.name);
        }

        internal static void Broadcast(GameObject go, string method, object arg, bool hasArg, SendMessageOptions options)
        {
            bool answered = false;
            foreach (var g in go.Hierarchy(false).ToList())
                if (g.activeInHierarchy)
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                        if (!mb.destroyed) answered |= Send(mb, method, arg, hasArg);
            if (!answered && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + method + " has no receiver on " + go.name);
        }

        // Destroy -----------------------------------------------------------------------------------

        internal static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void DoDestroys()
        {
            var due = pendingDestroy.Where(p => p.Value <= Time.time).ToList();
            foreach (var p in due) { pendingDestroy.Remove(p); DestroyNow(p.Key); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            // Destroying a Transform here destroys its whole GameObject. Unity refuses to destroy
            // a Transform component, logs an error and leaves the object in place.
            if (obj is Transform tr) obj = tr.gameObject;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (var g in go.Hierarchy(true).Reverse().ToList())
                {
                    foreach (var c in g.components.ToList()) DestroyComponent(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awakened && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.awakened) Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // Serialized defaults, as a scene load gives them ---------------------------------------

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                        yield return f;
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && t.GetConstructor(Type.EmptyTypes) != null;
        }

        internal static void InitSerialized(object o, int depth)
        {
            if (depth > 6) return;
            foreach (var f in SerializedFields(o.GetType()))
            {
                var v = f.GetValue(o);
                if (v == null)
                {
                    if (f.FieldType.IsArray) v = Array.CreateInstance(f.FieldType.GetElementType(), 0);
                    else if (f.FieldType == typeof(string)) v = "";
                    else if (IsSerializableClass(f.FieldType)) v = Activator.CreateInstance(f.FieldType);
                    else continue;
                    f.SetValue(o, v);
                }
                if (IsSerializableClass(v.GetType())) InitSerialized(v, depth + 1);
            }
        }

        // Instantiate ----------------------------------------------------------------------------------

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            // Only a GameObject or a Component can be cloned here; any other Object fails at this
            // cast. Unity's Instantiate also copies other Objects, such as ScriptableObject
            // assets.
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyObject(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
            foreach (var c in map.Values.OfType<Component>()) c.EngineCloned();
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (!building && copy.activeInHierarchy) foreach (var g in copy.Hierarchy(false).ToList()) if (g.activeInHierarchy) WakeObject(g);
            return map[original];
        }

        static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeFlag = src.activeFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) { parent.children.Add(go.transform); SetParentField(go.transform, parent); }
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children) CopyObject(child.gameObject, go.transform, map);
            return go;
        }

        static readonly FieldInfo parentField = typeof(Transform).GetField("parentTransform", BindingFlags.Instance | BindingFlags.NonPublic);
        static void SetParentField(Transform t, Transform p) { parentField.SetValue(t, p); }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            IEnumerable<FieldInfo> fields;
            if (from is MonoBehaviour) fields = SerializedFields(from.GetType());
            else
            {
                var list = new List<FieldInfo>();
                for (var t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                fields = list;
            }
            foreach (var f in fields)
                if (!f.IsInitOnly) f.SetValue(to, CopyValue(f.GetValue(from), map, from is MonoBehaviour, 0));
            if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, bool deep, int depth)
        {
            if (v == null) return null;
            if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, deep, depth), i);
                return na;
            }
            if (deep && depth < 6 && IsSerializableClass(v.GetType()))
            {
                var nv = Activator.CreateInstance(v.GetType());
                foreach (var f in SerializedFields(v.GetType())) f.SetValue(nv, CopyValue(f.GetValue(v), map, deep, depth + 1));
                return nv;
            }
            return v;
        }
    }
}
