// Stand-in for Unity's Texture, Texture2D, RenderTexture and RenderTextureFormat: sizes, formats and
// pixels kept in memory (a blank texture has none and reads as clear); drawing does nothing.
// A Texture2D that has a text file in Resources/ (Resources.Load with the type Texture2D, as a list's
// field of that type names it) is read from it: lines starting with "#" are comments, the first
// words are its width and height, then its texels as "r,g,b" (or "r,g,b,a"), separated by spaces or
// line breaks, row by row from v = 0 upward, each row from u = 0, as Unity orders pixels.
using System;
using System.Linq;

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

        /// <summary>A texture from its text file (see the file's top).</summary>
        internal static Texture2D Read(string name, string[] lines)
        {
            string[] words = lines.Where(l => !l.TrimStart().StartsWith("#")).SelectMany(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).ToArray();
            Texture2D texture = new Texture2D();
            texture.name = name;
            texture.texWidth = int.Parse(words[0]);
            texture.texHeight = int.Parse(words[1]);
            texture.pixels = words.Skip(2).Select(w => (Color)SceneList.ParseValue(w, typeof(Color), null)).ToArray();
            return texture;
        }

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
