// Stand-in for Unity's Resources: Resources/<path>.txt is built when it is a prefab list (first line
// "#prefab"), a data file (.txt, .csv, .bytes) is a TextAsset, or a Texture2D when that type is asked
// (the texture's text form: see Texture.cs), and any other path (missing art) is a blank placeholder
// named after it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly string[] dataExtensions = { ".txt", ".csv", ".bytes" };

        internal static void ClearCache()
        {
            cache.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            Object found;
            if (cache.TryGetValue(key, out found) && found)
            {
                return found;
            }
            found = LoadNew(path, type);
            cache[key] = found;
            return found;
        }

        private static Object LoadNew(string path, Type type)
        {
            string baseName = Path.Combine(EngineHost.ContentRoot, "Resources", path);
            string name = Path.GetFileName(path);
            string file = null;
            foreach (string ext in dataExtensions)
            {
                if (File.Exists(baseName + ext))
                {
                    file = baseName + ext;
                    break;
                }
            }
            bool prefab = file != null && file.EndsWith(".txt") && SceneList.IsPrefabList(file);
            if (file != null && !prefab && (type == typeof(Object) || type == typeof(TextAsset)))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            if (type == typeof(TextAsset))
            {
                return null;
            }
            if (file != null && !prefab && type == typeof(Texture2D))
            {
                return Texture2D.Read(name, File.ReadAllLines(file));
            }
            GameObject go = null;
            if (prefab)
            {
                List<GameObject> roots = SceneList.BuildAsset(file);
                go = roots.Count > 0 ? roots[0] : null;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return (go ?? SceneList.Blank(name, true)).GetComponent(type);
            }
            if (go != null || type == typeof(Object) || type == typeof(GameObject))
            {
                return go ?? SceneList.Blank(name, true);
            }
            if (type == typeof(Mesh) && name == "Cube")
            {
                return Mesh.CreateCube();
            }
            Object blank = (Object)Activator.CreateInstance(type);
            blank.name = name;
            return blank;
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return EngineHost.FindAll(type, true);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded and the operation is finished at once, while Unity frees
            // unreferenced assets and completes the operation later.
            return new AsyncOperation { isDone = true };
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset(byte[] data)
        {
            this.data = data;
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); }
        }
    }
}
