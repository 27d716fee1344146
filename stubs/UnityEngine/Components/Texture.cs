// Stand-in for Unity's Texture, Texture2D, RenderTexture and RenderTextureFormat: sizes, formats and
// pixels kept in memory (a blank texture has none and reads as clear); drawing does nothing.
using System;

namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        RGB565 = 4,
        ARGB4444 = 5,
        ARGB1555 = 6,
        Default = 7
    }

    public class Texture : Object
    {
        internal int texWidth;
        internal int texHeight;
    }

    public class Texture2D : Texture
    {
        internal Color[] pixels = new Color[0];

        /// <summary>Bilinear sample at uv (0..1, wrapping), texel centres at half steps.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            if (texWidth <= 0 || texHeight <= 0 || pixels.Length < texWidth * texHeight)
            {
                return new Color(0f, 0f, 0f, 0f);
            }
            float x = u * texWidth - 0.5f, y = v * texHeight - 0.5f;
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            Color bottom = Mix(Pixel(x0, y0), Pixel(x0 + 1, y0), fx);
            Color top = Mix(Pixel(x0, y0 + 1), Pixel(x0 + 1, y0 + 1), fx);
            return Mix(bottom, top, fy);
        }

        private static Color Mix(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        private Color Pixel(int x, int y)
        {
            x = ((x % texWidth) + texWidth) % texWidth;
            y = ((y % texHeight) + texHeight) % texHeight;
            return pixels[y * texWidth + x];
        }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format = RenderTextureFormat.Default;
        public bool useMipMap;

        public RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            texWidth = width;
            texHeight = height;
            this.depth = depth;
        }
    }
}
