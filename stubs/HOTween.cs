// Stand-in for the HOTween tweening library: linear tweens of Vector3, float and Color members.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseInCubic, EaseOutCubic, EaseInOutCubic,
        EaseOutBack, EaseInOutSine
    }

    public class Tweener
    {
        readonly FieldInfo field;
        readonly PropertyInfo property;
        readonly object from;

        public object target { get; private set; }
        public string propertyName { get; private set; }
        public object endValue { get; private set; }
        public float duration { get; private set; }
        public float elapsed { get; private set; }
        public bool isComplete { get; private set; }
        public bool destroyed { get; private set; }

        internal Tweener(object target, float duration, string propertyName, object endValue)
        {
            if (target == null) throw new ArgumentNullException("target");
            var type = target.GetType();
            field = type.GetField(propertyName, BindingFlags.Public | BindingFlags.Instance);
            if (field == null)
            {
                property = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
                if (property == null || !property.CanRead || !property.CanWrite)
                    throw new ArgumentException("No public read-write field or property " + propertyName + " on " + type.Name);
            }
            var valueType = field != null ? field.FieldType : property.PropertyType;
            // Only Vector3, float and Color members can be tweened here, and others throw; the
            // real HOTween also tweens other types.
            if (valueType != typeof(Vector3) && valueType != typeof(float) && valueType != typeof(Color))
                throw new ArgumentException("Cannot tween " + propertyName + " of type " + valueType.Name);
            this.target = target;
            this.duration = duration;
            this.propertyName = propertyName;
            this.endValue = valueType == typeof(float) ? Convert.ToSingle(endValue) : endValue;
            from = Get();
        }

        object Get() { return field != null ? field.GetValue(target) : property.GetValue(target, null); }

        void Set(object v)
        {
            if (field != null) field.SetValue(target, v); else property.SetValue(target, v, null);
        }

        static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        object ValueAt(float t)
        {
            if (t >= 1f) return endValue;
            if (from is float)
                return Lerp((float)from, (float)endValue, t);
            if (from is Vector3)
            {
                Vector3 a = (Vector3)from, b = (Vector3)endValue;
                return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
            }
            Color c = (Color)from, d = (Color)endValue;
            return new Color(Lerp(c.r, d.r, t), Lerp(c.g, d.g, t), Lerp(c.b, d.b, t), Lerp(c.a, d.a, t));
        }

        internal bool TargetGone()
        {
            var o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        // Returns false once the tween is over.
        internal bool Step(float dt)
        {
            if (destroyed) return false;
            if (TargetGone()) { destroyed = true; return false; }
            elapsed += dt;
            // Progress here is always linear in elapsed time, whatever ease the real library would
            // apply; a duration of zero or less jumps straight to the end value.
            float t = duration > 0f ? elapsed / duration : 1f;
            Set(ValueAt(t));
            if (t >= 1f) { isComplete = true; destroyed = true; return false; }
            return true;
        }

        public void Kill() { destroyed = true; }
    }

    public static class HOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static bool overwrite;

        /// <summary>
        /// Does nothing in this stub, while the real call sets up the library's manager object.
        /// </summary>
        public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowEditorCallbacks) {}

        // The argument of the real library only controls its warnings; calling this turns the manager on.
        public static void EnableOverwriteManager(bool logWarnings = true) { overwrite = true; }

        public static Tweener To(object target, float duration, string propertyName, object endValue)
        {
            var tw = new Tweener(target, duration, propertyName, endValue);
            if (overwrite)
                foreach (var old in tweens)
                    if (ReferenceEquals(old.target, target) && old.propertyName == propertyName) old.Kill();
            tweens.Add(tw);
            // Re-subscribing keeps exactly one handler, also after the host's Engine.Reset cleared the event.
            UnityEngine.Engine.Tick -= Tick;
            UnityEngine.Engine.Tick += Tick;
            return tw;
        }

        static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray()) t.Step(dt);
            tweens.RemoveAll(t => t.destroyed);
        }
    }
}
