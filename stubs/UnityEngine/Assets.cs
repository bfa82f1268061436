// Stand-in for the Unity engine (not Unity's code): assets and plain rendering, audio and device
// stand-ins. Textures hold real pixels (PNG/JPG through StbImageSharp / StbImageWriteSharp);
// cameras, materials, shaders and audio only keep what is set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Textures keep real pixel arrays and encode and decode PNG and JPG, but cameras only do ray
    /// math, Blit only copies pixels, physics hits box colliders alone, and shaders, materials and
    /// audio only hold what is set; unlike Unity, nothing is drawn or played.
    /// </summary>
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, BGRA32 = 14 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, DefaultHDR = 9 }
    public enum SpriteMeshType { FullRect, Tight }

    public class TextAsset : Object
    {
        public string text { get; }
        public byte[] bytes { get; }
        public TextAsset(string text) { this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] b) { bytes = b; text = System.Text.Encoding.UTF8.GetString(b); }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public int anisoLevel { get; set; }
    }

    public class Texture2D : Texture
    {
        internal Color32[] pixels;
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height; this.format = format;
            pixels = new Color32[width * height];
        }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }
        internal override Object CloneAsset() { var t = (Texture2D)base.CloneAsset(); t.pixels = (Color32[])pixels.Clone(); return t; }

        /// <summary>
        /// Out-of-range coordinates are always clamped here, while Unity clamps or repeats them by
        /// the texture's wrap mode, which this stub does not have.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color[] GetPixels() => pixels.Select(p => (Color)p).ToArray();
        public Color[] GetPixels(int x, int y, int w, int h)
        {
            var r = new Color[w * h];
            for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j);
            return r;
        }
        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        public void SetPixels(Color[] c) { for (int i = 0; i < pixels.Length && i < c.Length; i++) pixels[i] = c[i]; }
        public void SetPixels(int x, int y, int w, int h, Color[] c) { for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, c[j * w + i]); }
        public void SetPixels32(Color32[] c) { for (int i = 0; i < pixels.Length && i < c.Length; i++) pixels[i] = c[i]; }
        public void Apply() { }
        public void Apply(bool mip) { }
        public void Apply(bool mip, bool nonReadable) { }
        public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, false);
        public void ReadPixels(Rect source, int destX, int destY, bool mip)
        {
            var src = RenderTexture.active?.image ?? ScreenCapture.CaptureScreenshotAsTexture();
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                    SetPixel(destX + i, destY + j, src != null ? src.GetPixel((int)source.x + i, (int)source.y + j) : Color.black);
        }

        /// <summary>Decodes PNG or JPG bytes; rows are flipped so y = 0 is the bottom, as in Unity.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                var img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                width = img.Width; height = img.Height;
                pixels = new Color32[width * height];
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        int s = ((height - 1 - y) * width + x) * 4;
                        pixels[y * width + x] = new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]);
                    }
                return true;
            }
            catch (Exception) { return false; }
        }
        /// <summary>
        /// markNonReadable is ignored, so the pixels stay readable; in Unity, passing true drops
        /// the readable copy and later pixel reads throw.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable) => LoadImage(data);
        internal byte[] Rgba()
        {
            var b = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var p = pixels[y * width + x]; int d = ((height - 1 - y) * width + x) * 4;
                    b[d] = p.r; b[d + 1] = p.g; b[d + 2] = p.b; b[d + 3] = p.a;
                }
            return b;
        }
        public byte[] EncodeToPNG()
        {
            using var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(Rgba(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }
        public byte[] EncodeToJPG() => EncodeToJPG(75);
        public byte[] EncodeToJPG(int quality)
        {
            using var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WriteJpg(Rgba(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, quality);
            return ms.ToArray();
        }
    }


    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        internal Texture2D image;
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        /// <summary>
        /// Unity's three-argument constructor uses RenderTextureFormat.Default, while here format
        /// keeps its zero value, ARGB32, unless the four-argument form sets it.
        /// </summary>
        public RenderTexture(int w, int h, int depth) { width = w; height = h; this.depth = depth; image = new Texture2D(w, h); }
        public RenderTexture(int w, int h, int depth, RenderTextureFormat f) : this(w, h, depth) { format = f; }
        /// <summary>
        /// Each GetTemporary call allocates a new texture, whereas Unity hands out textures from a
        /// pool.
        /// </summary>
        public static RenderTexture GetTemporary(int w, int h) => new RenderTexture(w, h, 0);
        public static RenderTexture GetTemporary(int w, int h, int d) => new RenderTexture(w, h, d);
        public static RenderTexture GetTemporary(int w, int h, int d, RenderTextureFormat f) => new RenderTexture(w, h, d, f);
        public bool Create() => true;
        public void MarkRestoreExpected() { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0));
        /// <summary>
        /// The pivot is stored as passed, and bounds ignore it and assume 100 pixels per unit;
        /// Unity reports pivot in pixels and offsets the bounds by it and by the pixels-per-unit
        /// given.
        /// </summary>
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t, rect = r, pivot = pivot, name = t?.name ?? "" };
        /// <summary>
        /// pixelsPerUnit and the later arguments are ignored here, unlike Unity.
        /// </summary>
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float ppu) => Create(t, r, pivot);
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float ppu, uint extrude, SpriteMeshType mt) => Create(t, r, pivot);
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, float> globals = new Dictionary<string, float>();
        /// <summary>
        /// Any name gives a new shader here, while Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static void SetGlobalFloat(string name, float v) => globals[name] = v;
    }

    /// <summary>Keeps the shader and the values set on it.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Material(Shader s) { shader = s; name = s?.name ?? ""; }
        public Material(Material m) { shader = m.shader; name = m.name; foreach (var p in m.props) props[p.Key] = p.Value; }
        internal override Object CloneAsset() => new Material(this);
        public void SetFloat(string n, float v) => props[n] = v;
        /// <summary>
        /// A numeric ID is stored under its decimal string, apart from any name, so a value set by
        /// ID is not read back by name; in Unity an ID from Shader.PropertyToID and its name reach
        /// the same property.
        /// </summary>
        public void SetFloat(int id, float v) => props[id.ToString()] = v;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) && v is float f ? f : 0f;
        public void SetInt(string n, int v) => props[n] = (float)v;
        public int GetInt(string n) => (int)GetFloat(n);
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : Color.white;
        public void SetTexture(string n, Texture t) => props[n] = t;
        public void SetTexture(int id, Texture t) => props[id.ToString()] = t;
        public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? v as Texture : null;
        public void SetTextureScale(string n, Vector2 v) => props[n + "_ST_scl"] = v;
        public string[] shaderKeywords { get => props.Keys.Where(k => k.StartsWith("kw:")).Select(k => k.Substring(3)).ToArray(); set { foreach (var k in props.Keys.Where(k => k.StartsWith("kw:")).ToList()) props.Remove(k); foreach (var k in value) props["kw:" + k] = true; } }
    }

    /// <summary>Holds vertex data; nothing draws it.</summary>
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
        public int vertexCount => vertices.Length;
        public Bounds bounds { get; set; }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; normals = new Vector3[0]; colors = new Color[0]; }
        public void SetTriangles(int[] t, int sub) => triangles = t;
        public void SetTriangles(List<int> t, int sub) => triangles = t.ToArray();
        /// <summary>
        /// Every normal is set to up, while Unity computes normals from the triangles.
        /// </summary>
        public void RecalculateNormals() { normals = Enumerable.Repeat(Vector3.up, vertices.Length).ToArray(); }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material[] sharedMaterials { get; set; } = new Material[0];
        public Material sharedMaterial { get => sharedMaterials.FirstOrDefault(); set => sharedMaterials = new[] { value }; }
        /// <summary>
        /// The getter returns the shared material, while Unity's material getter gives this
        /// renderer its own copy on first use.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }


    /// <summary>A pinhole camera: keeps what is set and converts screen points to rays; renders nothing.</summary>
    public sealed class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera" && c.isActiveAndEnabled);
        /// <summary>
        /// Unity's current is the camera rendering at that moment and is null outside rendering;
        /// here it is always main.
        /// </summary>
        public static Camera current => main;
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float aspect => (float)pixelWidth / pixelHeight;
        public int pixelWidth => targetTexture?.width ?? Screen.width;
        public int pixelHeight => targetTexture?.height ?? Screen.height;
        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic)
            {
                var o = new Vector3((p.x / pixelWidth - 0.5f) * 2f * orthographicSize * aspect, (p.y / pixelHeight - 0.5f) * 2f * orthographicSize, 0);
                return new Ray(transform.TransformPoint(o), transform.forward);
            }
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var dir = new Vector3((p.x / pixelWidth * 2f - 1f) * t * aspect, (p.y / pixelHeight * 2f - 1f) * t, 1f);
            return new Ray(transform.position, transform.rotation * dir);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            if (orthographic)
                return new Vector3((l.x / (2f * orthographicSize * aspect) + 0.5f) * pixelWidth, (l.y / (2f * orthographicSize) + 0.5f) * pixelHeight, l.z);
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (Mathf.Abs(l.z) < 1e-6f) return new Vector3(0, 0, l.z);
            return new Vector3((l.x / (l.z * t * aspect) + 1f) * 0.5f * pixelWidth, (l.y / (l.z * t) + 1f) * 0.5f * pixelHeight, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) { var r = ScreenPointToRay(p); return orthographic ? r.origin + r.direction * p.z : r.GetPoint(p.z); }
    }


    public static class Graphics
    {
        /// <summary>Copies the source pixels into the destination (no shader runs on the stand-in).</summary>
        public static void Blit(Texture src, RenderTexture dest) => Copy(src, dest);
        /// <summary>
        /// Material, pass, scale and offset are ignored, so pixels are only copied by
        /// nearest-neighbour sampling.
        /// </summary>
        public static void Blit(Texture src, RenderTexture dest, Material m) => Copy(src, dest);
        public static void Blit(Texture src, RenderTexture dest, Material m, int pass) => Copy(src, dest);
        public static void Blit(Texture src, RenderTexture dest, Vector2 scale, Vector2 offset) => Copy(src, dest);
        static void Copy(Texture src, RenderTexture dest)
        {
            var from = src is RenderTexture r ? r.image : src as Texture2D;
            if (from == null || dest == null) return;
            var to = dest.image;
            for (int y = 0; y < to.height; y++)
                for (int x = 0; x < to.width; x++)
                    to.SetPixel(x, y, from.GetPixel(x * from.width / Math.Max(1, to.width), y * from.height / Math.Max(1, to.height)));
        }
    }



    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public static AudioClip Create(string name, int samples, int channels, int freq, bool stream) => new AudioClip { name = name, length = (float)samples / freq };
    }

    /// <summary>Plays nothing; keeps what is set and whether it plays.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Base colliders never report a hit, so only BoxCollider takes part in raycasts here.
        /// </summary>
        internal virtual bool Raycast(Ray ray, out float dist) { dist = 0; return false; }
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
    }
    /// <summary>An axis-aligned box in the object's local space, hit by Physics rays.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override bool Raycast(Ray ray, out float dist)
        {
            var o = transform.InverseTransformPoint(ray.origin) - center;
            var d = transform.InverseTransformDirection(ray.direction);
            var s = transform.lossyScale;
            d = new Vector3(s.x != 0 ? d.x / s.x : 0, s.y != 0 ? d.y / s.y : 0, s.z != 0 ? d.z / s.z : 0);
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float h = size[i] / 2f;
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < -h || o[i] > h) { dist = 0; return false; } continue; }
                float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            dist = tmin >= 0 ? tmin : tmax;
            if (tmax < Math.Max(tmin, 0)) return false;
            dist = (transform.TransformPoint(o + center + d * dist) - ray.origin).magnitude;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
    }
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }
    public static class Physics
    {
        /// <summary>
        /// A mask of -1 includes the Ignore Raycast layer, which Unity's default mask leaves out.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray, float.PositiveInfinity, -1);
        public static RaycastHit[] RaycastAll(Ray ray, float max) => RaycastAll(ray, max, -1);
        public static RaycastHit[] RaycastAll(Ray ray, float max, int mask)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && ((1 << c.gameObject.layer) & mask) != 0 && c.Raycast(ray, out var d) && d <= max)
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 o, Vector3 d, float max) => RaycastAll(new Ray(o, d), max, -1);
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hit, float max) => Raycast(ray, out hit, max, -1);
        public static bool Raycast(Ray ray, out RaycastHit hit, float max, int mask)
        {
            var all = RaycastAll(ray, max, mask);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }
    }
}
