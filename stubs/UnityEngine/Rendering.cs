// Stand-in for Unity's rendering types: renderers, materials, shaders, textures, meshes, text and particles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader with the given name; Unity's Shader.Find returns null when
        /// no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static void WarmupAllShaders() {}
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; } = new Vector2(0f, 0f);
        public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material() {}
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public bool HasProperty(string propertyName)
        {
            // _Color and _MainTex always count as present, and other names only after a Set call
            // has stored them; in Unity the answer depends on the properties the shader declares.
            return propertyName == "_Color" || propertyName == "_MainTex" || colors.ContainsKey(propertyName)
                || floats.ContainsKey(propertyName) || textures.ContainsKey(propertyName);
        }

        public Color GetColor(string propertyName)
        {
            if (propertyName == "_Color") return color;
            Color c;
            return colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }

        public void SetColor(string propertyName, Color value)
        {
            if (propertyName == "_Color") color = value; else colors[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float f;
            return floats.TryGetValue(propertyName, out f) ? f : 0f;
        }

        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

        public Texture GetTexture(string propertyName)
        {
            if (propertyName == "_MainTex") return mainTexture;
            Texture t;
            return textures.TryGetValue(propertyName, out t) ? t : null;
        }

        public void SetTexture(string propertyName, Texture value)
        {
            if (propertyName == "_MainTex") mainTexture = value; else textures[propertyName] = value;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material shared;
        bool instanced;   // true once `shared` is this renderer's own material (cloned on first get, or set)

        public Material sharedMaterial
        {
            get { return shared; }
            set { shared = value; instanced = false; }
        }

        public Material material
        {
            get
            {
                if (!instanced)
                {
                    var m = new Material(shared);
                    m.name = (shared != null ? shared.name : "Default") + " (Instance)";
                    shared = m;
                    instanced = true;
                }
                return shared;
            }
            set { shared = value; instanced = value != null; }
        }

        public Material[] materials
        {
            // Gives a one-element array holding the instanced material, and the setter keeps only
            // the first element; Unity's renderer keeps every material slot.
            get { return new Material[] { material }; }
            set { material = value != null && value.Length > 0 ? value[0] : null; }
        }

        public bool isVisible
        {
            // True whenever the renderer is enabled and its object is active; Unity's isVisible is
            // true only when some camera actually renders it.
            get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        protected internal override void EngineCloned()
        {
            base.EngineCloned();
            if (instanced && shared != null) shared = new Material(shared);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() {}
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Shelf packer: tallest first, rows left to right, a row per shelf. Returns the rect of each
        // input texture (same order) in 0..1 atlas space and resizes this texture to the atlas.
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize = 2048)
        {
            // Only the rects and this texture's size are computed and no pixels are copied, unlike
            // Unity's PackTextures, which fills the atlas with the textures' pixels.
            int n = textures == null ? 0 : textures.Length;
            var rects = new Rect[n];
            if (n == 0) return rects;
            padding = Math.Max(0, padding);
            var w = new int[n];
            var h = new int[n];
            long area = 0;
            int widest = 1;
            for (int i = 0; i < n; i++)
            {
                w[i] = textures[i] == null ? 1 : Math.Max(1, textures[i].width);
                h[i] = textures[i] == null ? 1 : Math.Max(1, textures[i].height);
                area += (long)(w[i] + padding) * (h[i] + padding);
                widest = Math.Max(widest, w[i]);
            }
            int atlasW = NextPow2(Math.Max(widest, (int)Math.Ceiling(Math.Sqrt(area))));
            var order = new int[n];
            for (int i = 0; i < n; i++) order[i] = i;
            Array.Sort(order, (a, b) => h[b] != h[a] ? h[b].CompareTo(h[a]) : a.CompareTo(b));
            var px = new int[n];
            var py = new int[n];
            int x = 0, y = 0, shelf = 0;
            foreach (int i in order)
            {
                if (x > 0 && x + w[i] > atlasW) { x = 0; y += shelf + padding; shelf = 0; }
                px[i] = x;
                py[i] = y;
                x += w[i] + padding;
                shelf = Math.Max(shelf, h[i]);
            }
            int atlasH = NextPow2(y + shelf);
            for (int i = 0; i < n; i++)
                rects[i] = new Rect((float)px[i] / atlasW, (float)py[i] / atlasH, (float)w[i] / atlasW, (float)h[i] / atlasH);
            // A too large atlas is scaled down as a whole; the 0..1 rects stay the same.
            int biggest = Math.Max(atlasW, atlasH);
            if (maximumAtlasSize > 0 && biggest > maximumAtlasSize)
            {
                atlasW = Math.Max(1, (int)((long)atlasW * maximumAtlasSize / biggest));
                atlasH = Math.Max(1, (int)((long)atlasH * maximumAtlasSize / biggest));
            }
            width = atlasW;
            height = atlasH;
            return rects;
        }

        static int NextPow2(int v)
        {
            int p = 1;
            while (p < v) p <<= 1;
            return p;
        }
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector2[] uvs = new Vector2[0];


        public Vector3[] vertices
        {
            get { return (Vector3[])verts.Clone(); }
            set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])uvs.Clone(); }
            set { uvs = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public int vertexCount { get { return verts.Length; } }

        internal Mesh Copy()
        {
            return new Mesh { name = name + " Instance", verts = (Vector3[])verts.Clone(), uvs = (Vector2[])uvs.Clone() };
        }
    }

    public class MeshFilter : Component
    {
        Mesh shared;
        bool instanced;


        public Mesh sharedMesh
        {
            get { return shared; }
            set { shared = value; instanced = false; }
        }

        public Mesh mesh
        {
            get
            {
                if (!instanced)
                {
                    shared = shared != null ? shared.Copy() : new Mesh();
                    instanced = true;
                }
                return shared;
            }
            set { shared = value; instanced = value != null; }
        }

        protected internal override void EngineCloned()
        {
            base.EngineCloned();
            if (instanced && shared != null) shared = shared.Copy();
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public float characterSize { get; set; } = 1f;
        public int fontSize { get; set; }
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Projector : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public int emitted;
        bool playing;

        public bool isPlaying { get { return playing; } }
        public void Emit(int count) { if (count > 0) emitted += count; }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class ParticleEmitter : Component
    {
        public int emitted;

        public bool emit { get; set; }
        public void Emit() { emitted++; }
        public void Emit(int count) { if (count > 0) emitted += count; }
    }
}
