// Stand-in for the Unity engine API: Texture, Texture2D, RenderTexture and their enums (pixels kept in a Color[] buffer). Plain .NET code, not Unity.

namespace UnityEngine
{
    /// <summary>
    /// Texture holds the size, wrap mode and a flat pixel buffer shared by Texture2D and
    /// RenderTexture. The buffer is rebuilt blank whenever its length no longer equals width times
    /// height. Texture2D reads and writes it through Index, which maps coordinates outside the
    /// texture by the wrap mode, and clamps colours by format. ReadPixels copies from
    /// RenderTexture.active, and CopyScaledFrom samples the nearest pixels.
    /// </summary>
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2,
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
        Mirror = 2,
        MirrorOnce = 3,
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        R16 = 9,
        DXT1 = 10,
        DXT5 = 12,
        RGBA4444 = 13,
        BGRA32 = 14,
        RHalf = 15,
        RGHalf = 16,
        RGBAHalf = 17,
        RFloat = 18,
        RGFloat = 19,
        RGBAFloat = 20,
    }

    public class Texture : Object
    {
        internal int texWidth;
        internal int texHeight;
        internal Color[] pixels; // made on first use, row by row from the bottom

        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;

        internal Texture() { }

        public virtual int width { get { return texWidth; } set { throw new System.NotSupportedException("Texture.width can't be set"); } }
        public virtual int height { get { return texHeight; } set { throw new System.NotSupportedException("Texture.height can't be set"); } }

        internal Color[] Pixels
        {
            get
            {
                if (pixels == null || pixels.Length != texWidth * texHeight) pixels = new Color[texWidth * texHeight];
                return pixels;
            }
        }

        // Index of (x, y) after the wrap mode is applied, as GetPixel/SetPixel do for coordinates outside the texture.
        internal int Index(int x, int y)
        {
            return Wrap(y, texHeight) * texWidth + Wrap(x, texWidth);
        }

        int Wrap(int v, int size)
        {
            if (size <= 0) return 0;
            switch (wrapMode)
            {
                case TextureWrapMode.Clamp:
                    return v < 0 ? 0 : (v >= size ? size - 1 : v);
                case TextureWrapMode.Mirror:
                {
                    int period = size * 2;
                    int m = ((v % period) + period) % period;
                    return m < size ? m : period - 1 - m;
                }
                case TextureWrapMode.MirrorOnce:
                {
                    int a = v < 0 ? -v - 1 : v;
                    return a >= size ? size - 1 : a;
                }
                default:
                    return ((v % size) + size) % size;
            }
        }

        // Nearest-pixel copy of another texture's pixels, scaled to this size (used by Blit).
        internal void CopyScaledFrom(Texture src)
        {
            if (src == null || texWidth <= 0 || texHeight <= 0 || src.texWidth <= 0 || src.texHeight <= 0) return;
            Color[] from = src.Pixels;
            Color[] to = Pixels;
            for (int y = 0; y < texHeight; y++)
            {
                int sy = y * src.texHeight / texHeight;
                for (int x = 0; x < texWidth; x++)
                {
                    int sx = x * src.texWidth / texWidth;
                    to[y * texWidth + x] = from[sy * src.texWidth + sx];
                }
            }
        }
    }

    public class Texture2D : Texture
    {
        TextureFormat textureFormat;

        // Placeholder for Resources: a blank 100x100 texture.
        internal Texture2D() : this(100, 100) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mipChain argument is ignored: this stub keeps a single level, where Unity builds a
        /// mipmap chain when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width < 0 || height < 0) throw new System.ArgumentException("Texture2D size must not be negative");
            texWidth = width;
            texHeight = height;
            this.textureFormat = textureFormat;
        }

        public TextureFormat format { get { return textureFormat; } }

        public Color GetPixel(int x, int y)
        {
            if (texWidth == 0 || texHeight == 0) return new Color(0, 0, 0, 0);
            return Pixels[Index(x, y)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (texWidth == 0 || texHeight == 0) return;
            Pixels[Index(x, y)] = Limit(color);
        }

        public Color[] GetPixels()
        {
            return (Color[])Pixels.Clone();
        }

        /// <summary>
        /// An array longer than width*height throws here, despite the message, whereas Unity
        /// rejects only arrays shorter than that.
        /// </summary>
        public void SetPixels(Color[] colors)
        {
            if (colors == null) throw new System.ArgumentNullException("colors");
            if (colors.Length != texWidth * texHeight)
                throw new System.ArgumentException("Array size must be at least width*height");
            Color[] p = Pixels;
            for (int i = 0; i < p.Length; i++) p[i] = Limit(colors[i]);
        }

        // Uploading to a GPU has nothing to do here; the buffer already holds the pixels.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // Copies a block of the active RenderTexture (or of the screen, which this stand-in never draws: black) to (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            RenderTexture from = RenderTexture.active;
            int sx0 = (int)source.x, sy0 = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int j = 0; j < h; j++)
            {
                int dy = destY + j;
                if (dy < 0 || dy >= texHeight) continue;
                for (int i = 0; i < w; i++)
                {
                    int dx = destX + i;
                    if (dx < 0 || dx >= texWidth) continue;
                    Color c = new Color(0, 0, 0, 1);
                    if (from != null)
                    {
                        int sx = sx0 + i, sy = sy0 + j;
                        if (sx >= 0 && sy >= 0 && sx < from.texWidth && sy < from.texHeight)
                            c = from.Pixels[sy * from.texWidth + sx];
                    }
                    Pixels[dy * texWidth + dx] = Limit(c);
                }
            }
        }

        // Formats without alpha keep alpha at 1; 8-bit formats clamp to 0..1.
        Color Limit(Color c)
        {
            switch (textureFormat)
            {
                case TextureFormat.RGBAHalf:
                case TextureFormat.RGBAFloat:
                case TextureFormat.RHalf:
                case TextureFormat.RGHalf:
                case TextureFormat.RFloat:
                case TextureFormat.RGFloat:
                    return c;
            }
            Color r = new Color(Mathf.Clamp01(c.r), Mathf.Clamp01(c.g), Mathf.Clamp01(c.b), Mathf.Clamp01(c.a));
            if (textureFormat == TextureFormat.RGB24 || textureFormat == TextureFormat.RGB565 || textureFormat == TextureFormat.DXT1)
                r = new Color(r.r, r.g, r.b, 1f);
            return r;
        }
    }

    public class RenderTexture : Texture
    {
        public int depth;

        public static RenderTexture active { get; set; }

        // Placeholder for Resources.
        internal RenderTexture() : this(256, 256, 0) { }

        public RenderTexture(int width, int height, int depth)
        {
            texWidth = width;
            texHeight = height;
            this.depth = depth;
        }

        public override int width { get { return texWidth; } set { texWidth = value; pixels = null; } }
        public override int height { get { return texHeight; } set { texHeight = value; pixels = null; } }

        // Frees the pixel buffer; it comes back blank on next use.
        public void Release()
        {
            pixels = null;
        }

        /// <summary>
        /// This always builds a new texture; Unity may instead hand back a pooled one, released
        /// earlier, with matching settings.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            RenderTexture rt = new RenderTexture(width, height, depthBuffer);
            rt.name = "TempBuffer " + width + "x" + height;
            return rt;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null) return;
            if (active == temp) active = null;
            temp.Release();
        }

        internal void Fill(Color c)
        {
            Color[] p = Pixels;
            for (int i = 0; i < p.Length; i++) p[i] = c;
        }
    }
}
