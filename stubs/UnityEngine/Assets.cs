// Stand-in for Unity's asset types (ScriptableObject, TextAsset, Sprite, AudioClip, Font, Material, Mesh)
// and Resources. Resources.Load reads the folder "Resources" beside the game's assembly: a file
// "<path>.*" is a TextAsset, a ScriptableObject type is an instance filled from "<path>.json" when that
// file exists, and any other asset the repository lacks is a blank placeholder named as asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        /// <summary>
        /// Only builds the object through its constructor, so no Awake or OnEnable runs here,
        /// unlike Unity, whose CreateInstance calls both on the new instance.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public byte[] bytes { get { return data; } }
        public string text { get { return Encoding.UTF8.GetString(data); } }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }
    public sealed class Font : Object { }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    // Holds the arrays it is given; the bounds and normals are computed from them.
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        /// <summary>
        /// Setting triangles here leaves bounds unchanged, whereas Unity recalculates the bounds
        /// when a triangle array is assigned, so code here must call RecalculateBounds itself.
        /// </summary>
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }

        public void Clear()
        {
            vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0];
            uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0];
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }

        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Reset() { loaded.Clear(); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset) return asset;
            string file = Path.Combine(Application.dataPath, "Resources", path);
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string dir = Path.GetDirectoryName(file), stem = Path.GetFileName(file);
                string found = Directory.Exists(dir) ? Array.Find(Directory.GetFiles(dir), f => Path.GetFileName(f) == stem || Path.GetFileNameWithoutExtension(f) == stem) : null;
                asset = found == null ? null : new TextAsset(File.ReadAllBytes(found));
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) && File.Exists(file + ".json"))
            {
                asset = ScriptableObject.CreateInstance(systemTypeInstance);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file + ".json"), asset);
            }
            else asset = Placeholders.Asset(systemTypeInstance, path);
            if (asset == null) return null;
            asset.name = Path.GetFileName(path);
            loaded[key] = asset;
            return asset;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> e in loaded)
                if (ReferenceEquals(e.Value, assetToUnload)) { loaded.Remove(e.Key); break; }
        }

        // Assets no longer referenced are left to the garbage collector.
        public static AsyncOperation UnloadUnusedAssets()
        {
            GC.Collect();
            return new AsyncOperation();
        }
    }
}
