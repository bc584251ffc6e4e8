// Object.Instantiate as Unity does it: a deep copy of a GameObject tree and its components whose
// serialized fields are copied (references into the tree point at the copies, other objects are shared,
// arrays/lists/[Serializable] classes are copied), named + "(Clone)", then Awake/OnEnable on the copies.
// Engine components (this assembly) copy all their state except [NonSerialized], readonly and delegates.
#pragma warning disable SYSLIB0050 // IsSerializable/IsNotSerialized: Unity's own serialization rules
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Instantiate(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = (Object)New(original.GetType());
                CopyFields(original, copy, null, 0);
                copy.name = original.name + "(Clone)";
                copy.placeholder = original.placeholder;
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<object, object> e in map)
                if (e.Key is Component) CopyFields(e.Key, e.Value, map, 0);
            if (root.activeInHierarchy) PlayerLoop.Activation(root, true, true);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject dst = new GameObject(src.name, src.transform.GetType());
            dst.activeField = src.activeField;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.hideFlags = src.hideFlags;
            dst.placeholder = src.placeholder;
            dst.screen = src.screen;
            dst.declared = src.declared;
            map[src] = dst;
            map[src.transform] = dst.transform;
            for (int i = 1; i < src.components.Count; i++)
            {
                Component c = (Component)Activator.CreateInstance(src.components[i].GetType(), true);
                dst.Attach(c);
                map[src.components[i]] = c;
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map).transform.Attach(dst.transform);
            return dst;
        }

        internal static object New(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        }

        // Instance fields from the type up to (not including) Object.
        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (fieldCache.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(Declared));
            return fieldCache[type] = list;
        }

        static bool IsDelegate(Type t)
        {
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericArguments().Length == 1) t = t.GetGenericArguments()[0];
            return typeof(Delegate).IsAssignableFrom(t);
        }

        // Unity's rule (public or [SerializeField], of a serializable type); `all`: any state field.
        internal static bool Serialized(FieldInfo f, bool all)
        {
            if (f.IsStatic || f.IsNotSerialized || f.IsInitOnly || IsDelegate(f.FieldType)) return false;
            if (all) return true;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType, true);
        }

        static bool SerializableType(Type t, bool allowCollection)
        {
            // Every value type counts as serializable here, so a field of a custom struct without
            // [Serializable] is copied to the clone, whereas Unity skips such a field and the
            // clone keeps the struct's default.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (allowCollection && t.IsArray) return SerializableType(t.GetElementType(), false);
            if (allowCollection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0], false);
            return t.IsClass && !t.IsAbstract && t.IsSerializable && !t.IsGenericType && !typeof(IEnumerable).IsAssignableFrom(t);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                bool engine = f.DeclaringType.Assembly == typeof(Object).Assembly;
                if (Serialized(f, engine)) f.SetValue(to, Copy(f.GetValue(from), map, depth, engine));
            }
        }

        static object Copy(object v, Dictionary<object, object> map, int depth, bool engine)
        {
            // A null field stays null in the clone, even one typed as a [Serializable] class;
            // Unity's serializer does not keep null for such fields, so a Unity clone gets a new
            // default instance there instead.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            object mapped;
            if (v is Object) return map != null && map.TryGetValue(v, out mapped) ? mapped : v;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, depth, engine), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) copy.Add(Copy(item, map, depth, engine));
                return copy;
            }
            bool ours = t.Assembly == typeof(Object).Assembly;
            if (engine && !ours) return v;
            if ((!ours && !t.IsSerializable) || depth > 7) return null;
            object n = New(t);
            CopyFields(v, n, map, depth + 1);
            return n;
        }
    }
}
