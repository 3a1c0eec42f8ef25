// Stand-in for the Unity engine (rendering: Renderer, SpriteRenderer, Material, Shader, Sprite, Texture, Texture2D,
// RenderTexture, Graphics, Camera, Canvas, CanvasRenderer, SortingLayer, TrailRenderer, QualitySettings,
// RenderSettings, ScreenCapture, fonts and text measuring, SortingGroup, PixelPerfectCamera).
// Plain: these hold what they are given and answer with it; no pixel is drawn. Texture2D keeps its pixels in an array
// and EncodeToPNG writes a real (uncompressed-filter, zlib-deflated) PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    /// <summary>Sorting layers by name; a name gets the next id the first time it is used (there are no project settings
    /// here), and a layer's value (its place in the order) is its id.</summary>
    public struct SortingLayer
    {
        private static readonly List<string> Names = new List<string> { "Default" };

        public static string IDToName(int id) { return id >= 0 && id < Names.Count ? Names[id] : null; }
        public static int GetLayerValueFromID(int id) { return id; }

        public static int NameToID(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            int index = Names.IndexOf(name);
            if (index < 0)
            {
                Names.Add(name);
                index = Names.Count - 1;
            }
            return index;
        }
    }

    public class Shader : Object
    {
        public Shader(string name) { this.name = name; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            foreach (KeyValuePair<string, object> pair in source._properties) _properties[pair.Key] = pair.Value;
        }

        public Shader shader { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public bool HasProperty(string name) { return _properties.ContainsKey(name); }

        public void SetColor(string name, Color value) { _properties[name] = value; }
        public Color GetColor(string name) { return Get(name, new Color(0f, 0f, 0f, 0f)); }
        public void SetFloat(string name, float value) { _properties[name] = value; }
        public void SetInt(string name, int value) { _properties[name] = (float)value; }
        public void SetTexture(string name, Texture value) { _properties[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }

        private T Get<T>(string name, T fallback)
        {
            object value;
            return _properties.TryGetValue(name, out value) && value is T ? (T)value : fallback;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        private Color[] _pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The format and mip chain are ignored and every texture holds Color values, unlike Unity,
        /// which stores pixels in the given format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            base.width = width;
            base.height = height;
            _pixels = new Color[width * height];
        }

        /// <summary>
        /// This stub always clamps, unlike Unity, which clamps or repeats by the texture's wrap
        /// mode.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are clamped to the edge, as with a clamped texture.
            x = Math.Clamp(x, 0, Math.Max(0, width - 1));
            y = Math.Clamp(y, 0, Math.Max(0, height - 1));
            return _pixels.Length == 0 ? new Color(0f, 0f, 0f, 0f) : _pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            _pixels[y * width + x] = color;
        }

        public Color[] GetPixels() { return (Color[])_pixels.Clone(); }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != _pixels.Length) throw new ArgumentException("SetPixels: array size does not match the texture");
            Array.Copy(colors, _pixels, colors.Length);
        }

        /// <summary>
        /// This stub does nothing here, unlike Unity, which uploads the pixels to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>An 8-bit RGBA PNG, rows from the top as PNG wants (the texture's row 0 is the bottom one).</summary>
        public byte[] EncodeToPNG()
        {
            byte[] raw = new byte[height * (width * 4 + 1)];
            int p = 0;
            for (int row = height - 1; row >= 0; row--)
            {
                raw[p++] = 0;
                for (int x = 0; x < width; x++)
                {
                    Color c = _pixels[row * width + x];
                    raw[p++] = ToByte(c.r);
                    raw[p++] = ToByte(c.g);
                    raw[p++] = ToByte(c.b);
                    raw[p++] = ToByte(c.a);
                }
            }

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                zlib.Write(raw, 0, raw.Length);
            }
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte ToByte(float value) { return (byte)Math.Clamp((int)Math.Round(value * 255f), 0, 255); }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, (uint)data.Length);
            stream.Write(length, 0, 4);
            byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            stream.Write(typeBytes, 0, 4);
            stream.Write(data, 0, data.Length);
            uint crc = Crc(Crc(0xFFFFFFFFu, typeBytes), data) ^ 0xFFFFFFFFu;
            byte[] crcBytes = new byte[4];
            WriteBigEndian(crcBytes, 0, crc);
            stream.Write(crcBytes, 0, 4);
        }

        private static uint Crc(uint crc, byte[] data)
        {
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            base.width = width;
            base.height = height;
        }
    }

    public static class Graphics
    {
        // Nothing is drawn here, so a blit does nothing.
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>Pivot in pixels from the rect's bottom-left corner.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Vector4 border { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, 0, default(Vector4));
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, Vector4 border)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.pixelsPerUnit = pixelsPerUnit;
            sprite.border = border;
            return sprite;
        }

        /// <summary>Local bounds in units: the rect around the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 size = new Vector2(rect.width, rect.height) / pixelsPerUnit;
                Vector2 center = (new Vector2(rect.width, rect.height) / 2f - pivot) / pixelsPerUnit;
                return new Bounds(new Vector3(center.x, center.y, 0f), new Vector3(size.x, size.y, 0f));
            }
        }

        public Vector2[] vertices
        {
            get
            {
                Bounds b = bounds;
                return new Vector2[]
                {
                    new Vector2(b.min.x, b.max.y), new Vector2(b.max.x, b.max.y),
                    new Vector2(b.min.x, b.min.y), new Vector2(b.max.x, b.min.y)
                };
            }
        }
    }

    public class Renderer : Component
    {
        private Material[] _materials = new Material[0];
        // The instance id of the renderer that owns copies of its materials (a clone has another id, so it makes its own).
        private int _instancedFor;

        public bool enabled { get; set; } = true;
        public bool receiveShadows { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(sortingLayerID); }
            set { sortingLayerID = SortingLayer.NameToID(value); }
        }

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { SetFirst(value); _instancedFor = 0; }
        }

        /// <summary>Like the engine, the first read gives this renderer its own copies of the shared materials.</summary>
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { SetFirst(value); _instancedFor = GetInstanceID(); }
        }

        public Material[] materials
        {
            get { Instance(); return (Material[])_materials.Clone(); }
            set { _materials = (Material[])value.Clone(); _instancedFor = GetInstanceID(); }
        }

        private void SetFirst(Material value)
        {
            if (_materials.Length == 0) _materials = new Material[1];
            _materials[0] = value;
        }

        private void Instance()
        {
            if (_instancedFor == GetInstanceID()) return;
            for (int i = 0; i < _materials.Length; i++)
            {
                if (_materials[i] != null) _materials[i] = new Material(_materials[i]);
            }
            _instancedFor = GetInstanceID();
        }

        /// <summary>
        /// This stub gives a zero-size box at the position, unlike Unity, which bounds the drawn
        /// geometry.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        // Like the engine, a new sprite renderer draws with the default sprite material.
        private static Material s_Default;
        private Vector2? _size;

        public SpriteRenderer() { sharedMaterial = s_Default ??= new Material(new Shader("Sprites/Default")) { name = "Sprites-Default" }; }

        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }

        /// <summary>The drawn size: the one set, or else the sprite's own size.</summary>
        public Vector2 size
        {
            get
            {
                if (_size.HasValue || sprite == null) return _size ?? Vector2.zero;
                return new Vector2(sprite.bounds.size.x, sprite.bounds.size.y);
            }
            set { _size = value; }
        }

        /// <summary>World bounds of the sprite under this transform's position and scale (rotation is not applied).</summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Bounds local = sprite.bounds;
                Vector3 scale = transform.lossyScale;
                Vector3 center = local.center;
                if (flipX) center.x = -center.x;
                Vector3 worldCenter = transform.position + new Vector3(center.x * scale.x, center.y * scale.y, 0f);
                Vector3 worldSize = new Vector3(Math.Abs(local.size.x * scale.x), Math.Abs(local.size.y * scale.y), 0f);
                return new Bounds(worldCenter, worldSize);
            }
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public void Clear() { }
    }

    public class Camera : Behaviour
    {
        private float? _aspect;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (!camera.enabled) continue;
                    if (camera.CompareTag("MainCamera")) return camera;
                    if (first == null) first = camera;
                }
                // With no enabled camera tagged MainCamera, this stub gives the first enabled
                // camera, unlike Unity, which gives null.
                return first;
            }
        }

        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        /// <summary>Width over height: the one set, or the viewport's on the screen.</summary>
        public float aspect
        {
            get
            {
                if (_aspect.HasValue) return _aspect.Value;
                float h = Screen.height * rect.height;
                return h == 0f ? 1f : Screen.width * rect.width / h;
            }
            set { _aspect = value; }
        }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(sortingLayerID); }
            set { sortingLayerID = SortingLayer.NameToID(value); }
        }
    }

    public class CanvasRenderer : Component
    {
        private float _alpha = 1f;
        public float GetAlpha() { return _alpha; }
        public void SetAlpha(float alpha) { _alpha = alpha; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    public static class ScreenCapture
    {
        /// <summary>Nothing is drawn, so the capture is an empty image of the screen's size written as PNG.</summary>
        public static void CaptureScreenshot(string filename)
        {
            Texture2D image = new Texture2D(Math.Max(1, Screen.width), Math.Max(1, Screen.height));
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
            File.WriteAllBytes(path, image.EncodeToPNG());
        }
    }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public int advance;
        public int minX;
        public int maxX;
        public int minY;
        public int maxY;
        public int glyphWidth { get { return maxX - minX; } }
        public int glyphHeight { get { return maxY - minY; } }
    }

    /// <summary>A font whose every glyph is half as wide as the font size (the measuring rule of this stand-in).</summary>
    public class Font : Object
    {
        internal const float GlyphWidthPerSize = 0.5f;

        public Font() { }
        public Font(string name) { this.name = name; }

        public int fontSize { get; set; } = 14;

        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { _lastSize = size > 0 ? size : fontSize; }
        private int _lastSize;

        public bool GetCharacterInfo(char ch, out CharacterInfo info) { return GetCharacterInfo(ch, out info, _lastSize > 0 ? _lastSize : fontSize, FontStyle.Normal); }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { return GetCharacterInfo(ch, out info, size, FontStyle.Normal); }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            if (size <= 0) size = fontSize;
            int advance = (int)Math.Round(size * GlyphWidthPerSize);
            info = new CharacterInfo { index = ch, size = size, style = style, advance = advance, minX = 0, maxX = advance, minY = 0, maxY = size };
            return !char.IsControl(ch);
        }
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }

    /// <summary>Measures text with a fixed glyph width of half the font size and lines one font size tall.</summary>
    public class TextGenerator
    {
        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            int longest = 0;
            foreach (string line in Lines(str))
            {
                longest = Math.Max(longest, line.Length);
            }
            return longest * Size(settings) * Font.GlyphWidthPerSize;
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            return Lines(str).Length * Size(settings);
        }

        private static int Size(TextGenerationSettings settings)
        {
            if (settings.fontSize > 0) return settings.fontSize;
            return settings.font != null ? settings.font.fontSize : 0;
        }

        private static string[] Lines(string str)
        {
            return string.IsNullOrEmpty(str) ? new string[0] : str.Split('\n');
        }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(sortingLayerID); }
            set { sortingLayerID = SortingLayer.NameToID(value); }
        }
    }
}

namespace UnityEngine.U2D
{
    public class PixelPerfectCamera : Behaviour
    {
        public int assetsPPU { get; set; } = 100;
        public int refResolutionX { get; set; } = 320;
        public int refResolutionY { get; set; } = 180;

        /// <summary>Whole-number zoom that fits the reference resolution into the screen.</summary>
        public int pixelRatio
        {
            get
            {
                if (refResolutionX <= 0 || refResolutionY <= 0) return 1;
                return Math.Max(1, Math.Min(Screen.width / refResolutionX, Screen.height / refResolutionY));
            }
        }
    }
}
