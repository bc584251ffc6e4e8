// Stand-in for Unity's UnityEngine.Object: the base of every engine object. Destroy/DestroyImmediate,
// Instantiate (deep copy of a GameObject tree, see Cloner), and the null semantics of Unity: a destroyed
// object compares equal to null and is false.
using System;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
    }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        // A blank stand-in for content the repository lacks (see Placeholders).
        [NonSerialized] internal bool placeholder;
        [NonSerialized] string _name = "";

        public string name
        {
            get { return this is Component c && (object)c.go != null ? c.go.name : _name; }
            set { if (this is Component c && (object)c.go != null) c.go.name = value; else _name = value ?? ""; }
        }
        public HideFlags hideFlags { get; set; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public int GetInstanceID() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj)) PlayerLoop.DestroyLater(obj, t);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (!IsNull(obj)) obj.DestroyNow();
        }

        // GameObject and Component override this to run OnDisable/OnDestroy and detach.
        internal virtual void DestroyNow() { destroyed = true; }

        // There is one scene and it is never unloaded, so every object already lives on.
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        // Only components of active objects are found, as in Unity.
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (go.destroyed || !go.activeInHierarchy || !go.InScene) continue;
                if (type == typeof(GameObject)) return go;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
    }
}
