// Stand-in for Unity's AssetBundle: a bundle opened from a file that exists (else null); each asset
// loaded from it is the object of that name when the file is a prefab list (the anchors a model's code
// finds by name, as in Resources), else a blank placeholder named after the asset (the same one on
// each load), as the missing art would be.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal string path;
        private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private bool unloaded;

        public static AssetBundle CreateFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            AssetBundle bundle = new AssetBundle();
            bundle.path = path;
            bundle.name = Path.GetFileNameWithoutExtension(path);
            return bundle;
        }

        public Object Load(string name)
        {
            if (unloaded)
            {
                return null;
            }
            Object asset;
            if (!loaded.TryGetValue(name, out asset) || asset == null)
            {
                asset = (SceneList.IsPrefabList(path) ? SceneList.BuildAsset(path) : new List<GameObject>()).Find(o => o.name == name) ?? SceneList.Blank(name, true);
                loaded[name] = asset;
            }
            return asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            unloaded = true;
            loaded.Clear();
        }
    }
}
