// Stand-in for Unity's Material and Shader: a material keeps its shader and the properties set on it;
// Shader.Find gives the named shader (one object a name) and the global shader values are stored.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
        internal static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();
        internal static readonly Dictionary<string, Color> globalColors = new Dictionary<string, Color>();

        /// <summary>
        /// Any name gives a shader in this stub, created on first use. Unity's Shader.Find returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!byName.TryGetValue(name, out s) || s == null)
            {
                s = new Shader();
                s.name = name;
                byName[name] = s;
            }
            return s;
        }

        public static void SetGlobalFloat(string propertyName, float value)
        {
            globalFloats[propertyName] = value;
        }

        public static void SetGlobalColor(string propertyName, Color color)
        {
            globalColors[propertyName] = color;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        internal readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();
        internal readonly Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>A material compiled from shader source: the shader is named as in its Shader "..." line.</summary>
        public Material(string contents)
        {
            Match m = Regex.Match(contents ?? "", "Shader\\s+\"([^\"]*)\"");
            shader = new Shader();
            shader.name = m.Success ? m.Groups[1].Value : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            textures = new Dictionary<string, Texture>(source.textures);
            textureOffsets = new Dictionary<string, Vector2>(source.textureOffsets);
            matrices = new Dictionary<string, Matrix4x4>(source.matrices);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            textures[propertyName] = texture;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            textureOffsets[propertyName] = offset;
        }

        public void SetMatrix(string propertyName, Matrix4x4 matrix)
        {
            matrices[propertyName] = matrix;
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }
    }
}
