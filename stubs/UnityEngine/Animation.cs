// Stand-in for Unity's legacy animation: Animation, AnimationState, AnimationClip, AnimationEvent and their enums.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; } = WrapMode.Default;

        public AnimationClip() {}
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }

        // Curves move a transform's localPosition.x, .y or .z (the only properties animated here).
        internal readonly List<KeyValuePair<string, AnimationCurve>> curves = new List<KeyValuePair<string, AnimationCurve>>();
        public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
        {
            curves.Add(new KeyValuePair<string, AnimationCurve>(relativePath + "|" + propertyName, curve));
        }

        // Each event sends its message to the animated object when a playing state's time passes it.
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
        /// <summary>
        /// Interpolates in a straight line between keys; Unity's curves follow each key's tangents,
        /// so only two-key curves made by Linear match it.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    public class AnimationState
    {
        internal Animation owner;
        internal bool playing;

        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public WrapMode wrapMode { get; set; } = WrapMode.Default;
        public int layer { get; set; }
        public float weight { get; set; } = 1f;


        public float length { get { return clip != null ? clip.length : 0f; } }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        public bool enabled
        {
            get { return playing; }
            set { playing = value; }
        }

        internal WrapMode EffectiveWrapMode()
        {
            if (wrapMode != WrapMode.Default) return wrapMode;
            if (clip != null && clip.wrapMode != WrapMode.Default) return clip.wrapMode;
            if (owner != null && owner.wrapMode != WrapMode.Default) return owner.wrapMode;
            return WrapMode.Once;
        }

        internal void Advance(float dt)
        {
            float from = time;
            time += dt * speed;
            if (clip != null)
                foreach (var e in clip.events)
                    if (from < e.time && e.time <= time) owner.gameObject.SendMessage(e.functionName);
            float len = length;
            switch (EffectiveWrapMode())
            {
                case WrapMode.Loop:
                case WrapMode.PingPong:   // played as a plain loop
                    if (len <= 0f) time = 0f;
                    else if (time >= len || time < 0f) time = ((time % len) + len) % len;
                    break;
                case WrapMode.ClampForever:
                    if (time > len) time = len;
                    if (time < 0f) time = 0f;
                    break;
                default:   // Once, Clamp
                    if ((speed >= 0f && time >= len) || (speed < 0f && time <= 0f)) { playing = false; time = 0f; }
                    break;
            }
        }

        internal AnimationState CopyFor(Animation newOwner)
        {
            var s = (AnimationState)MemberwiseClone();
            s.owner = newOwner;
            return s;
        }
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        List<AnimationState> order = new List<AnimationState>();
        AnimationClip defaultClip;

        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; } = WrapMode.Default;


        public AnimationClip clip
        {
            get { return defaultClip; }
            set { defaultClip = value; if (value != null) AddClip(value, value.name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null || newName == null) return;
            clips[newName] = clip;
            AnimationState s;
            if (states.TryGetValue(newName, out s)) s.clip = clip;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationClip c;
            return name != null && clips.TryGetValue(name, out c) ? c : null;
        }

        public AnimationState this[string name]
        {
            get
            {
                if (name == null) return null;
                AnimationState s;
                if (!states.TryGetValue(name, out s))
                {
                    // An unknown name gets a new state with no clip here, where Unity's indexer
                    // gives null.
                    s = new AnimationState { owner = this, name = name, clip = GetClip(name) };
                    states[name] = s;
                    order.Add(s);
                }
                return s;
            }
        }

        // A state exists for a name that has a clip or was already looked up with the indexer.
        AnimationState Find(string name)
        {
            if (name == null) return null;
            return states.ContainsKey(name) || clips.ContainsKey(name) ? this[name] : null;
        }

        public bool isPlaying
        {
            get { foreach (var s in order) if (s.playing) return true; return false; }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s;
            return name != null && states.TryGetValue(name, out s) && s.playing;
        }

        public bool Play() { return Play(PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode) { return defaultClip != null && Play(defaultClip.name, mode); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            var s = Find(animation);
            if (s == null) return false;
            foreach (var o in order)
                if (o != s && o.playing && (mode == PlayMode.StopAll || o.layer == s.layer)) StopState(o);
            s.weight = 1f;
            s.playing = true;
            return true;
        }

        public void CrossFade(string animation) { Play(animation, PlayMode.StopSameLayer); }
        /// <summary>
        /// The fade length is ignored: the state starts at once at full weight and stops the others
        /// on its layer, where Unity fades between them over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
        {
            var s = Find(animation);
            if (s == null) return;
            // The weight is set at once with no fade, and EngineFrame never uses it.
            s.weight = targetWeight;
            if (targetWeight <= 0f) { if (s.playing) StopState(s); }
            else s.playing = true;
        }

        // Stopping a state also rewinds it.
        static void StopState(AnimationState s) { s.playing = false; s.time = 0f; }

        public void Stop() { foreach (var s in order) StopState(s); }

        public void Stop(string name)
        {
            AnimationState s;
            if (name != null && states.TryGetValue(name, out s)) StopState(s);
        }

        public void Rewind() { foreach (var s in order) s.time = 0f; }

        public void Rewind(string name)
        {
            AnimationState s;
            if (name != null && states.TryGetValue(name, out s)) s.time = 0f;
        }

        /// <summary>
        /// Does nothing here, while Unity applies the current pose of every state at once.
        /// </summary>
        public void Sample() {}

        protected internal override void EngineAwake()
        {
            base.EngineAwake();
            if (playAutomatically && defaultClip != null) Play();
        }

        // Deactivating stops every state; each activation plays the default clip when playAutomatically is set.
        protected internal override void EngineActive(bool active)
        {
            if (!active) Stop();
            else if (playAutomatically && defaultClip != null) Play();
        }

        protected internal override void EngineFrame()
        {
            base.EngineFrame();
            float dt = Time.deltaTime;
            foreach (var s in order.ToArray()) if (s.playing) s.Advance(dt);
            // Each playing state writes its curves in list order, so a later state overwrites an
            // earlier one on the same property; Unity mixes them by weight.
            foreach (var s in order)
                if (s.playing && s.clip != null)
                    foreach (var c in s.clip.curves)
                    {
                        var parts = c.Key.Split('|');
                        var t = parts[0] == "" ? transform : transform.Find(parts[0]);
                        if (t == null || !parts[1].StartsWith("localPosition.")) continue;
                        var p = t.localPosition;
                        p["xyz".IndexOf(parts[1][14])] = c.Value.Evaluate(s.time);
                        t.localPosition = p;
                    }
        }

        protected internal override void EngineCloned()
        {
            base.EngineCloned();
            clips = new Dictionary<string, AnimationClip>(clips);
            var oldOrder = order;
            states = new Dictionary<string, AnimationState>();
            order = new List<AnimationState>();
            foreach (var s in oldOrder)
            {
                var c = s.CopyFor(this);
                states[c.name] = c;
                order.Add(c);
            }
        }
    }
}
