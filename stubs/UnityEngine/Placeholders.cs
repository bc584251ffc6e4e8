// Blank placeholders for assets the repository lacks (prefabs, sprites, textures, clips, fonts, materials,
// ScriptableObjects), named as asked. A placeholder GameObject (and its clones and placeholder children)
// stands for missing prefab content: GetComponent makes a component of the type asked (for an interface
// or base class, the project's class named like the object), Transform.Find makes the child asked, and
// such a made component gets its serialized reference fields filled with blank placeholders (arrays and
// lists with 10 items, an array the code sized keeps its size; a reference back to a component being
// filled reuses it, so cycles end; a camera is a scene object of its own, beside its owner). The prefab
// content a bundle file gives (see PrefabContent) binds fields by name.
#pragma warning disable SYSLIB0050 // IsSerializable/IsNotSerialized: Unity's own serialization rules
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        internal const int Items = 10;
        const int MaxDepth = 8;
        static readonly Dictionary<string, List<Type>> typesByName = new Dictionary<string, List<Type>>();

        // A loaded asset: prefabs are roots outside the scene (no messages until instantiated).
        internal static Object Asset(Type type, string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject) || type == typeof(Object)) return Root(name, true);
            if (typeof(Component).IsAssignableFrom(type)) return Root(name, true).GetComponent(type);
            if (type.IsAbstract || type == typeof(TextAsset) || type == typeof(AssetBundle)) return null;
            Object o = (Object)Cloner.New(type);
            o.name = name;
            o.placeholder = true;
            if (o is ScriptableObject) Fill(o, null, 0);
            return o;
        }

        static GameObject Root(string name, bool asset)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.placeholder = true;
            go.asset = asset;
            return go;
        }

        internal static GameObject Child(GameObject parent, string name)
        {
            GameObject go = Root(name, false);
            go.transform.Attach(parent.transform);
            return go;
        }

        static string BaseName(string name)
        {
            while (name.EndsWith("(Clone)")) name = name.Substring(0, name.Length - 7).TrimEnd();
            return name;
        }

        // The project's component class with this name, if one is assignable to the type asked.
        static Type Named(string name, Type asked)
        {
            List<Type> list;
            if (!typesByName.TryGetValue(name, out list))
            {
                list = new List<Type>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type t in types)
                        if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition) list.Add(t);
                }
                typesByName[name] = list;
            }
            foreach (Type t in list)
                if (asked.IsAssignableFrom(t)) return t;
            return null;
        }

        internal static Component ComponentFor(GameObject go, Type type, int depth = 0)
        {
            Type t = Named(BaseName(go.name), type);
            if (t == null && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type)) t = type;
            if (t == null || typeof(Transform).IsAssignableFrom(t)) return null;
            Component c = (Component)Activator.CreateInstance(t, true);
            go.Attach(c);
            Fill(c, go, depth);
            PlayerLoop.Awake(c as MonoBehaviour);
            return c;
        }

        internal static Component ComponentFor(GameObject go, string typeName)
        {
            Type t = Named(typeName, typeof(Component));
            return t == null ? null : go.GetComponent(t);
        }

        // The component class of that name (engine or project).
        internal static Type TypeNamed(string name)
        {
            Type t = Named(name, typeof(Component));
            if (t == null) throw new FormatException("No component class " + name);
            return t;
        }

        // The nearest component of the type on the object or above it, or null.
        internal static Component Above(GameObject go, Type type)
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parentField)
                foreach (Component c in t.go.components)
                    if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        // Fills the serialized reference fields that are null (or empty collections) with placeholders.
        internal static void Fill(object target, GameObject owner, int depth)
        {
            if (depth > MaxDepth) return;
            foreach (FieldInfo f in Cloner.Fields(target.GetType()))
            {
                // A toggle's group is empty unless the prefab content gives one, as in Unity.
                if (!Cloner.Serialized(f, false) || f.DeclaringType == typeof(UI.Toggle) && f.FieldType == typeof(UI.ToggleGroup)) continue;
                Type ft = f.FieldType;
                object v = f.GetValue(target);
                Type et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                if (et != null)
                {
                    if (!Fillable(et)) continue;
                    if (v != null && ((IList)v).Count > 0)
                    {
                        // An array the code sized (`new GameObject[9]`) stands for the prefab's items too: its empty items are filled.
                        IList items = (IList)v;
                        for (int i = 0; i < items.Count; i++)
                            if (items[i] == null) items[i] = Make(et, f.Name + i, owner, depth);
                        continue;
                    }
                    // As many items as the prefab content names (field0, field1, ...), else 10.
                    int count = 0;
                    while (PrefabContent.Declared(owner, f.Name + count) != null) count++;
                    if (count == 0) count = Items;
                    IList list = ft.IsArray ? Array.CreateInstance(et, count) : (IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < count; i++)
                    {
                        object item = Make(et, f.Name + i, owner, depth);
                        if (ft.IsArray) list[i] = item; else list.Add(item);
                    }
                    f.SetValue(target, list);
                }
                else if (typeof(Object).IsAssignableFrom(ft) ? !((Object)v) : v == null && Fillable(ft))
                    f.SetValue(target, Make(ft, f.Name, owner, depth));
                else if (v != null && !(v is Object) && ProjectClass(ft))
                    Fill(v, owner, depth + 1);
            }
        }

        static bool ProjectClass(Type t) { return t.IsClass && t != typeof(string) && t.Assembly != typeof(Object).Assembly && t.IsSerializable; }
        static bool Fillable(Type t) { return typeof(Object).IsAssignableFrom(t) || ProjectClass(t); }

        static object Make(Type type, string name, GameObject owner, int depth)
        {
            if (!typeof(Object).IsAssignableFrom(type))
            {
                object o = Cloner.New(type);
                Fill(o, owner, depth + 1);
                return o;
            }
            if (depth >= MaxDepth) return null;
            if (!typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)) return Asset(type, name);
            GameObject declared = PrefabContent.Declared(owner, name);
            if (declared != null) return PrefabContent.Reference(declared, type);
            if (type.Assembly != typeof(Object).Assembly)
            {
                Component above = Above(owner, type);
                if (above != null) return above;
            }
            GameObject go = owner == null ? Root(name, true) : type == typeof(Camera) ? Root(name, false) : Child(owner, name);
            if (type == typeof(GameObject)) return go;
            return type.IsInstanceOfType(go.transform) ? go.transform : ComponentFor(go, type, depth + 1);
        }
    }
}
