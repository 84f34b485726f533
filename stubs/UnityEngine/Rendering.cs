// Stand-in for Unity's rendering types: they keep the values the game sets and draw nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { public int width { get; set; } = 1; public int height { get; set; } = 1; }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    /// <summary>A texture that keeps its size; what it reads from the screen is blank, as nothing is drawn.</summary>
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int w, int h) { width = w; height = h; }
        public Texture2D(int w, int h, TextureFormat format, bool mipChain) { width = w; height = h; }
        /// <summary>
        /// Copies no pixels, unlike Unity, which reads the given screen region into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int x, int y) { }
        public void ReadPixels(Rect source, int x, int y, bool recalculateMipMaps) { }
        public void Apply() { }
        public bool Reinitialize(int w, int h) { width = w; height = h; return true; }
        /// <summary>
        /// This always gives a black image of the texture's size, whereas Unity encodes the
        /// texture's own pixels.
        /// </summary>
        public byte[] EncodeToPNG() => Png.Blank(width, height);
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// This writes a black image straight away, whereas Unity saves the rendered frame once
        /// rendering is done.
        /// </summary>
        public static void CaptureScreenshot(string filename) => System.IO.File.WriteAllBytes(filename, Png.Blank(Screen.width, Screen.height));
    }

    /// <summary>A black RGB image in the PNG format.</summary>
    static class Png
    {
        internal static byte[] Blank(int w, int h)
        {
            var raw = new byte[(w * 3 + 1) * h];
            var zipped = new System.IO.MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(zipped, System.IO.Compression.CompressionLevel.Fastest, true)) z.Write(raw, 0, raw.Length);
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", BigEndian(w).Concat(BigEndian(h)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", zipped.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        static void Chunk(System.IO.Stream s, string type, byte[] data)
        {
            var typed = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(BigEndian(data.Length));
            s.Write(typed);
            s.Write(BigEndian((int)Crc(typed)));
        }
        static uint Crc(byte[] b)
        {
            uint c = 0xFFFFFFFF;
            foreach (var x in b)
            {
                c ^= x;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point in the rectangle's plane, from the screen's centre.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // This ignores rect and cam and always returns true, whereas Unity projects the point
            // onto the rectangle's plane and can return false.
            localPoint = screenPoint - new Vector2(Screen.width / 2f, Screen.height / 2f);
            return true;
        }
    }
    public class RenderTexture : Texture { }
    public class Sprite : Object { public Texture2D texture { get; set; } }
    /// <summary>
    /// This never returns null, whereas Unity gives null for a shader name it cannot find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string n) => new Shader { name = n }; }
    public class Mesh : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material() { }
        public Material(Material m) { name = m.name; color = m.color; }
        public Material(Shader s) { }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Shader shader { get; set; }
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetInt(string n, int v) => props[n] = v;
        public void SetColor(string n, Color v) => props[n] = v;
        public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : Color.white;
        public void SetTexture(string n, Texture v) => props[n] = v;
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public void EnableKeyword(string k) => props["kw:" + k] = true;
        public void DisableKeyword(string k) => props.Remove("kw:" + k);
        public bool IsKeywordEnabled(string k) => props.ContainsKey("kw:" + k);
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material material0;
        /// <summary>
        /// Here material and sharedMaterial are the same object, whereas in Unity reading material
        /// makes a copy for this renderer alone.
        /// </summary>
        public Material material { get => material0 ??= new Material { name = name }; set => material0 = value; }
        public Material sharedMaterial { get => material; set => material = value; }
        Material[] materials0;
        public Material[] materials { get => materials0 ??= new[] { material }; set => materials0 = value; }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public int shadowCastingMode { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        public Mesh sharedMesh { get; set; }
        public void SetBlendShapeWeight(int i, float w) => weights[i] = w;
        public float GetBlendShapeWeight(int i) => weights.TryGetValue(i, out var w) ? w : 0;
    }
    public class MeshFilter : Component { public Mesh mesh { get; set; } public Mesh sharedMesh { get; set; } }

    public enum LightType { Spot, Directional, Point, Area }
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1;
        public float range { get; set; } = 10;
        public float spotAngle { get; set; } = 30;
        public Color color { get; set; } = Color.white;
        public LightType type { get; set; } = LightType.Point;
    }

    public static class Graphics
    {
        public static void Blit(Texture src, RenderTexture dest, Material mat) { }
    }
}
