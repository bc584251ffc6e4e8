// Stand-in for Unity's AssetBundle, AssetBundleManifest and their async requests.
// Any file is a bundle. Its assets are blank placeholders named as asked (one object per name and
// type, until Unload), since the repository has no bundle content; a bundle may be empty or plain text:
// the names of its assets, one a line, and the prefab content that a placeholder cannot guess (PrefabContent).
// The manifest: asking a bundle for the asset "AssetBundleManifest" reads the bundle file as plain
// text, one bundle a line, either "name" or "name: dep1 dep2" (its direct dependencies, separated by
// spaces); blank lines and lines starting with '#' are skipped. As in Unity, a bundle file can be loaded
// only once until it is unloaded, and loading a missing file gives null. Each bundle loaded is reported on
// the console ("[AssetBundle] ui/loginui"); the clones of a bundle's main prefab (named as the bundle) report being shown or hidden.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        internal static readonly HashSet<string> open = new HashSet<string>();
        readonly string path;
        readonly byte[] data;
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        internal AssetBundle(string path, byte[] data)
        {
            this.path = path;
            this.data = data;
            name = Path.GetFileName(path);
        }

        public static AssetBundle LoadFromFile(string path)
        {
            string full = Path.GetFullPath(path);
            if (!File.Exists(full))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            if (!open.Add(full))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            string persistent = Application.persistentDataPath + "/";
            Console.Out.WriteLine("[AssetBundle] " + (full.StartsWith(persistent) ? full.Substring(persistent.Length) : full));
            return new AssetBundle(full, File.ReadAllBytes(full));
        }

        // Loaded at once; like Unity's request it reports done from the next frame on.
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
        }

        public Object mainAsset { get { return LoadAsset(Path.GetFileNameWithoutExtension(path), typeof(GameObject)); } }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            if (type == typeof(AssetBundleManifest)) return new AssetBundleManifest(Encoding.UTF8.GetString(data)) { name = name };
            string key = type.FullName + ":" + name;
            Object asset;
            if (!assets.TryGetValue(key, out asset) || !asset)
            {
                asset = Placeholders.Asset(type, name);
                assets[key] = asset;
                if (asset is GameObject prefab)
                {
                    if (name.ToLowerInvariant() == this.name) prefab.screen = name;
                    PrefabContent.Build(prefab, Encoding.UTF8.GetString(data).Split('\n'), n => LoadAsset<GameObject>(n));
                }
            }
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return new AssetBundleRequest { asset = LoadAsset(name, typeof(T)) };
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            open.Remove(path);
            if (unloadAllLoadedObjects)
                foreach (Object asset in assets.Values)
                    if (asset) asset.DestroyNow();
            assets.Clear();
            destroyed = true;
        }
    }

    public sealed class AssetBundleManifest : Object
    {
        readonly List<string> bundles = new List<string>();
        readonly Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>();

        internal AssetBundleManifest(string text)
        {
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int colon = line.IndexOf(':');
                string bundle = (colon < 0 ? line : line.Substring(0, colon)).Trim();
                bundles.Add(bundle);
                dependencies[bundle] = colon < 0 ? new string[0]
                    : line.Substring(colon + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public string[] GetAllAssetBundles() { return bundles.ToArray(); }

        // Direct and indirect dependencies, as Unity gives them.
        public string[] GetAllDependencies(string assetBundleName)
        {
            List<string> all = new List<string>();
            Queue<string> todo = new Queue<string>();
            todo.Enqueue(assetBundleName);
            while (todo.Count > 0)
            {
                string[] deps;
                if (!dependencies.TryGetValue(todo.Dequeue(), out deps)) continue;
                foreach (string d in deps)
                    if (d != assetBundleName && !all.Contains(d)) { all.Add(d); todo.Enqueue(d); }
            }
            return all.ToArray();
        }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }
}
