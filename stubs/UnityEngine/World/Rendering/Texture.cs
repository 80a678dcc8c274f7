// Stand-in for Unity's UnityEngine.Texture, Texture2D, RenderTexture and their enums (engine not available here): called members only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
        Mirror = 2,
        MirrorOnce = 3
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
        ETC_RGB4 = 34,
        ETC2_RGBA8 = 47,
        ASTC_RGB_4x4 = 48
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Shadowmap = 3,
        RGB565 = 4,
        ARGB4444 = 5,
        ARGB1555 = 6,
        Default = 7,
        ARGB2101010 = 8,
        DefaultHDR = 9,
        ARGBFloat = 11,
        RGFloat = 12,
        RGHalf = 13,
        RFloat = 14,
        RHalf = 15,
        R8 = 16
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        private int m_width;
        private int m_height;
        private Color[] m_pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_width = Math.Max(0, width);
            m_height = Math.Max(0, height);
            format = textureFormat;
            m_pixels = new Color[m_width * m_height];
            name = string.Empty;
        }

        public TextureFormat format { get; private set; }

        public override int width
        {
            get { return m_width; }
            set { throw new InvalidOperationException("Texture2D width is read-only."); }
        }

        public override int height
        {
            get { return m_height; }
            set { throw new InvalidOperationException("Texture2D height is read-only."); }
        }


        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != m_pixels.Length)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            Array.Copy(colors, m_pixels, m_pixels.Length);
        }

        /// <summary>
        /// Both Apply overloads do nothing here, whereas Unity uploads the pixels set so far to the
        /// GPU and can rebuild the mipmaps.
        /// </summary>
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

    }

    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> s_temporaryPool = new List<RenderTexture>();

        public RenderTexture(int width, int height, int depth)
            : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
            name = string.Empty;
        }

        public static RenderTexture active { get; set; }

        internal static void ResetStatics()
        {
            active = null;
            lock (s_temporaryPool)
            {
                s_temporaryPool.Clear();
            }
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        /// <summary>
        /// This stub allocates nothing and always reports success, whereas Unity creates the GPU
        /// resource and can return false when that fails; Release is likewise empty.
        /// </summary>
        public bool Create()
        {
            return true;
        }

        public void Release()
        {
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            lock (s_temporaryPool)
            {
                for (int i = 0; i < s_temporaryPool.Count; i++)
                {
                    var candidate = s_temporaryPool[i];
                    if (candidate.width == width && candidate.height == height && candidate.depth == depthBuffer && candidate.format == format)
                    {
                        s_temporaryPool.RemoveAt(i);
                        return candidate;
                    }
                }
            }
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null)
            {
                return;
            }
            lock (s_temporaryPool)
            {
                if (!s_temporaryPool.Contains(temp))
                {
                    s_temporaryPool.Add(temp);
                }
            }
        }
    }
}
