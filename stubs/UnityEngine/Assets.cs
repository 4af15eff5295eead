// Stand-in for Unity's assets: TextAsset, Resources and AssetBundle read text assets from the Assets
// folder (Application.dataPath); a prefab path gives the prefab the host registered for it, else a blank
// lenient object named after the file; art (Sprite, Texture2D, AudioClip, Material, Shader, Font) is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes, string name) { data = bytes; this.name = name; }
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
        public long dataSize => data.Length;
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public int width { get; set; } = 2;
        public int height { get; set; } = 2;
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum SpriteMeshType { FullRect, Tight }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[Math.Max(0, width * height)]; }
        /// <summary>
        /// The format and mipChain arguments are ignored, and format always reports RGBA32, unlike
        /// Unity, where the texture keeps the format it was created with.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public TextureFormat format => TextureFormat.RGBA32;
        /// <summary>
        /// Both are 4x4 textures of default pixels with every channel zero, so whiteTexture is not
        /// white as it is in Unity.
        /// </summary>
        public static Texture2D whiteTexture => new Texture2D(4, 4);
        public static Texture2D blackTexture => new Texture2D(4, 4);
        /// <summary>
        /// Coordinates outside the texture give a zero colour here, whereas Unity clamps or repeats
        /// them by the wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => x >= 0 && y >= 0 && x < width && y < height ? pixels[y * width + x] : default;
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] c) { pixels = (Color[])c.Clone(); }
        public Color32[] GetPixels32() => pixels.Select(p => (Color32)p).ToArray();
        public void SetPixels32(Color32[] c) { pixels = c.Select(p => (Color)p).ToArray(); }
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
        public bool Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; return true; }
        /// <summary>
        /// Leaves the pixels unchanged, unlike Unity, which copies them from the active render
        /// target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        /// <summary>Blank art: the bytes are kept as they are and the size is not decoded.</summary>
        public bool LoadImage(byte[] data) { encoded = data; return data != null && data.Length > 0; }
        internal byte[] encoded;
        /// <summary>Loaded bytes as they are; else the pixels as an 8-bit RGBA PNG (rows from the top, as the file stores them).</summary>
        public byte[] EncodeToPNG()
        {
            if (encoded != null) return encoded;
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++) { Color32 c = pixels[y * width + x]; raw.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4); }
            }
            var idat = new MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(idat, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new byte[13];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(ihdr, width);
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            var n = new byte[4];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(n, data.Length);
            png.Write(n, 0, 4);
            png.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(n, ~crc);
            png.Write(n, 0, 4);
        }
        /// <summary>
        /// Gives PNG bytes and ignores quality, unlike Unity, which encodes a JPEG.
        /// </summary>
        public byte[] EncodeToJPG(int quality = 75) => EncodeToPNG();
    }

    public class RenderTexture : Texture
    {
        RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
        public bool Create() => true;
        public void Release() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        /// <summary>
        /// Centred on the origin whatever the pivot, whereas Unity's sprite bounds shift with the
        /// pivot.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) => Create(texture, rect, pivot, pixelsPerUnit);
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        /// <summary>
        /// Frequency and channels are fixed for every clip, unlike Unity, which reports the clip's
        /// own, so the default one-second clip has 44100 samples.
        /// </summary>
        public int samples => (int)(length * frequency);
        public int frequency => 44100;
        public int channels => 2;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader, unlike Unity, which returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    /// <summary>Named by a `using static` in DropdownServer; the program uses none of its members.</summary>
    public sealed class GraphicsBuffer { }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; foreach (var kv in source.props) props[kv.Key] = kv.Value; }
        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public int renderQueue { get; set; }
        T Get<T>(string n, T def) => props.TryGetValue(n, out var v) && v is T t ? t : def;
        /// <summary>
        /// True only for names set on this material or copied from its source, unlike Unity, which
        /// asks the shader.
        /// </summary>
        public bool HasProperty(string n) => props.ContainsKey(n);
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => Get(n, Color.white);
        public void SetFloat(string n, float f) => props[n] = f;
        public float GetFloat(string n) => Get(n, 0f);
        public void SetInt(string n, int i) => props[n] = (float)i;
        public int GetInt(string n) => (int)Get(n, 0f);
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public Vector4 GetVector(string n) => Get(n, Vector4.zero);
        public void SetTexture(string n, Texture t) => props[n] = t;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        public void SetTextureOffset(string n, Vector2 v) => props[n + "_ST_offset"] = v;
        public void SetTextureScale(string n, Vector2 v) => props[n + "_ST_scale"] = v;
        public void EnableKeyword(string k) => props["kw:" + k] = true;
        public void DisableKeyword(string k) => props.Remove("kw:" + k);
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class Mesh : Object { public Vector3[] vertices { get; set; } = new Vector3[0]; }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type) => AssetStore.Load("Resources/" + path, type, true);
        /// <summary>
        /// Always empty, unlike Unity, which returns every asset of the type in the folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load<T>(path) };
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = Load(path) };
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
        public static void UnloadAsset(Object asset) { }
    }

    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }
    public class AssetBundleRequest : ResourceRequest { public Object[] allAssets => new[] { asset }; }

    /// <summary>A bundle reads its assets from the Assets folder by their asset paths ("Assets/Res/...").</summary>
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        /// <summary>
        /// Reads no file and never fails, so a missing file gives a bundle here, where Unity gives
        /// null.
        /// </summary>
        public static AssetBundle LoadFromFile(string path)
        {
            var ab = new AssetBundle { name = Path.GetFileName(path) };
            loaded.Add(ab);
            return ab;
        }
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset = 0) => LoadFromFile(path);
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
        public static AssetBundle LoadFromMemory(byte[] binary) => LoadFromFile("memory");
        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() => loaded.ToArray();
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (var ab in loaded.ToArray()) ab.Unload(unloadAllObjects); }
        public void Unload(bool unloadAllLoadedObjects) => loaded.Remove(this);
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        /// <summary>
        /// Every bundle reads the same Assets folder, whichever file it came from.
        /// </summary>
        public Object LoadAsset(string name, Type type) => AssetStore.Load(name, type, false);
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => new AssetBundleRequest { asset = LoadAsset<T>(name) };
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest { asset = LoadAsset(name, type) };
        public T[] LoadAllAssets<T>() where T : Object => new T[0];
        public string[] GetAllAssetNames() => new string[0];
        public string[] GetAllScenePaths() => new string[0];
        /// <summary>
        /// Always true, unlike Unity, which checks the bundle's contents.
        /// </summary>
        public bool Contains(string name) => true;
    }

    static class AssetStore
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static readonly string[] textExtensions = { "", ".txt", ".json", ".bytes", ".xml", ".csv", ".lua", ".html", ".md" };

        static string Key(string path)
        {
            path = path.Replace('\\', '/');
            if (path.StartsWith("Assets/", StringComparison.OrdinalIgnoreCase)) path = path.Substring(7);
            return path;
        }

        /// <summary>Reads an asset: text from a file under the Assets folder, a registered or blank prefab, or blank art.</summary>
        internal static Object Load(string path, Type type, bool resources)
        {
            var key = Key(path);
            var name = Path.GetFileNameWithoutExtension(key);
            if (type == typeof(GameObject) || type == typeof(Object) && key.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase))
            {
                if (prefabs.TryGetValue(key, out var p) || prefabs.TryGetValue(StripExtension(key), out p)) return p;
                // Through a bundle, a prefab that is not registered still yields a blank object,
                // unlike Unity's LoadAsset, which returns null.
                return resources ? null : Asset(name);
            }
            if (typeof(TextAsset).IsAssignableFrom(type) || type == typeof(Object))
            {
                foreach (var ext in textExtensions)
                {
                    var file = Path.Combine(Application.dataPath, key + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file), name);
                }
                if (type != typeof(Object)) return null;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = (GameObject)Load(path, typeof(GameObject), resources);
                return go?.GetComponent(type);
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || type == typeof(Object)) return null;
            // Any art type gets a new blank object named after the file even when nothing is at
            // the path, where Unity returns null.
            var art = (Object)Activator.CreateInstance(type, true);
            art.name = name;
            return art;
        }

        static string StripExtension(string key) => Path.ChangeExtension(key, null).Replace('\\', '/');

        /// <summary>A blank lenient object that stays out of the scene (a prefab asset).</summary>
        internal static GameObject Asset(string name)
        {
            var go = new GameObject(name, true, true) { lenient = true };
            return go;
        }
    }
}
