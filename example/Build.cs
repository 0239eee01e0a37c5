// Helpers the scene builders share: objects, components, and blank placeholders for the art.
using System;
using UnityEngine;

static class Build
{
    /// <summary>
    /// Position is set as localPosition after parenting, so x, y, z are relative to the parent, or
    /// world coordinates when there is none.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        if (tag != null) go.tag = tag;
        return go;
    }

    public static T Add<T>(this GameObject go) where T : Component { return (T)go.AddComponent(typeof(T)); }

    /// <summary>
    /// In Unity a MonoBehaviour's Awake runs inside AddComponent on an active object, so it sees
    /// the fields before setup fills them.
    /// </summary>
    public static T Add<T>(this GameObject go, Action<T> setup) where T : Component
    {
        var c = go.Add<T>();
        setup(c);
        return c;
    }

    public static AnimationClip Clip(string name, float length = 1) { return new AnimationClip(name, length); }

    // An Animation holding the clips; the first is its default clip.
    public static Animation Anim(this GameObject go, params AnimationClip[] clips)
    {
        var a = go.Add<Animation>();
        foreach (var c in clips) a.AddClip(c, c.name);
        // Guarded so a call with no clips leaves the default clip unset.
        if (clips.Length > 0) a.clip = clips[0];
        return a;
    }

    public static AudioClip Sound(string name, float length = 0.5f) { return new AudioClip(name, length); }
    public static SoundClip Snd(string name) { return new SoundClip { clip = Sound(name) }; }
    public static Texture2D Tex(string name) { return new Texture2D(64, 64) { name = name }; }
    public static Material Mat(string name) { return new Material { name = name }; }

    public static MeshRenderer Visual(this GameObject go)
    {
        var r = go.Add<MeshRenderer>();
        // Each renderer gets its own material named after its object, so placeholders can be told
        // apart.
        r.sharedMaterial = Mat(go.name);
        return r;
    }

    public static TextMesh Text(string name, Transform parent, float x, float y, string text = "", float z = 0)
    {
        var go = Obj(name, parent, x, y, z);
        go.Visual();
        var t = go.Add<TextMesh>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The box stays centred on the object's origin; callers shift center themselves when it should
    /// stand on the ground.
    /// </summary>
    public static BoxCollider Box(this GameObject go, float sx = 1, float sy = 1, float sz = 1, bool trigger = false)
    {
        var b = go.Add<BoxCollider>();
        b.size = new Vector3(sx, sy, sz);
        b.isTrigger = trigger;
        return b;
    }

    // A visible, tappable SpriteButton with a label.
    public static SpriteButton Button(string name, Transform parent, float x, float y, string label = null)
    {
        var go = Obj(name, parent, x, y);
        go.Visual();
        // This box is what TouchUI's raycast must hit for the button to react.
        go.Box(3, 1.2f, 0.2f);
        var b = go.Add<SpriteButton>();
        // The label falls back to the button's name and sits 0.1 toward -z, in front of the button
        // for a camera looking along +z.
        b.text = Text(name + "Label", go.transform, 0, 0, label ?? name, -0.1f);
        return b;
    }

    /// <summary>
    /// The handler is added to the button's own object, next to the SpriteButton.
    /// </summary>
    public static T Click<T>(this SpriteButton b, Action<T> setup) where T : Component { return b.gameObject.Add(setup); }

    public static GameObject Camera(string name, Transform parent, float x, float y, float z, string tag = null, bool touch = false)
    {
        var go = Obj(name, parent, x, y, z, tag);
        go.Add<Camera>();
        // TouchUI raycasts through the Camera on this same object, so it is added only after the
        // Camera.
        if (touch) go.Add<TouchUI>();
        return go;
    }
}
