// Part of the engine stand-in: the prefab content that ships as plain text in a bundle file, for what a blank
// placeholder cannot guess (an array's item count, a list's cell and its component, the button a label sits on,
// the toggles that share a group, a button's click wired in the prefab). Beside the asset names, a line is
//   <path>                              an object of the asset, made with its parents: "LoginUI/ic_TermsUI/Button_1"
//   <path>: <Type>                      the object carries a component of that type (engine or project class)
//   <path>: <Type>.<field> = <value>    that component's field is set: for a reference, the path of an object of
//                                       the bundle (its component of the field's type), several separated by ", ";
//                                       for an event, "<Type>.<Method>", the method of the nearest component of that
//                                       type on the object or above it; else a number, true/false or an enum member
// A path starts with the name of an asset of the same bundle. The objects so made stay placeholders, and a serialized
// field of a placeholder component is bound to the object of the prefab named like the field (its own children
// first), and an array to the objects named field0, field1, ... ; so a field finds what the file describes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class PrefabContent
    {
        // Builds the lines of the bundle file that belong to the asset root (named as the asset); asset(name) gives
        // another asset of the bundle.
        internal static void Build(GameObject root, string[] lines, Func<string, GameObject> asset)
        {
            // First every object, so that the components made next find the objects named like their fields.
            List<KeyValuePair<GameObject, string>> parts = new List<KeyValuePair<GameObject, string>>();
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.StartsWith("#") || !(line.StartsWith(root.name + "/") || line.StartsWith(root.name + ":"))) continue;
                int colon = line.IndexOf(": ");
                GameObject go = Find(root, colon < 0 ? line : line.Substring(0, colon), asset, true);
                if (colon >= 0) parts.Add(new KeyValuePair<GameObject, string>(go, line.Substring(colon + 2).Trim()));
            }
            foreach (KeyValuePair<GameObject, string> p in parts)
            {
                string what = p.Value;
                int eq = what.IndexOf(" = ");
                string type = eq < 0 ? what : what.Substring(0, what.LastIndexOf('.', eq));
                Component c = p.Key.GetComponent(Placeholders.TypeNamed(type));
                if (eq >= 0) Set(c, what.Substring(type.Length + 1, eq - type.Length - 1), what.Substring(eq + 3), root, asset);
            }
        }

        static GameObject Find(GameObject root, string path, Func<string, GameObject> asset, bool make)
        {
            string[] parts = path.Split('/');
            GameObject go = parts[0] == root.name ? root : asset(parts[0]);
            for (int i = 1; i < parts.Length && go != null; i++)
            {
                GameObject next = null;
                foreach (Transform c in go.transform.children)
                    if (c.name == parts[i]) { next = c.go; break; }
                if (next == null && make)
                {
                    next = Placeholders.Child(go, parts[i]);
                    next.declared = true;
                }
                go = next;
            }
            if (go == null) throw new FormatException("No object " + path + " in the bundle of " + root.name);
            return go;
        }

        static void Set(Component c, string name, string value, GameObject root, Func<string, GameObject> asset)
        {
            FieldInfo f = Cloner.Fields(c.GetType()).Find(x => x.Name == name || x.Name == "m_" + char.ToUpper(name[0]) + name.Substring(1));
            if (f == null) throw new FormatException(c.GetType().Name + " has no field " + name);
            Type t = f.FieldType;
            object v;
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t))
            {
                int dot = value.LastIndexOf('.');
                Type target = Placeholders.TypeNamed(value.Substring(0, dot));
                Component owner = Placeholders.Above(c.go, target);
                if (owner == null) throw new FormatException("No " + target.Name + " on or above " + c.name);
                ((Events.UnityEventBase)f.GetValue(c)).AddPersistent(owner, value.Substring(dot + 1));
                return;
            }
            if (t.IsArray && typeof(Object).IsAssignableFrom(t.GetElementType()))
            {
                string[] paths = value.Split(new[] { ", " }, StringSplitOptions.None);
                Array items = Array.CreateInstance(t.GetElementType(), paths.Length);
                for (int i = 0; i < paths.Length; i++) items.SetValue(Reference(Find(root, paths[i], asset, false), t.GetElementType()), i);
                v = items;
            }
            else if (typeof(Object).IsAssignableFrom(t)) v = Reference(Find(root, value, asset, false), t);
            else if (t.IsEnum) v = Enum.Parse(t, value);
            else v = Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
            f.SetValue(c, v);
        }

        // The object itself, or its component of the type.
        internal static object Reference(GameObject go, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return go;
            return type.IsInstanceOfType(go.transform) ? go.transform : go.GetComponent(type);
        }

        // The object of the prefab that the file describes under this name: below the owner first, then anywhere in
        // the prefab (up to its root, or the screen that holds the owner).
        internal static GameObject Declared(GameObject owner, string name)
        {
            if (owner == null) return null;
            GameObject found = Search(owner.transform, name);
            Transform top = owner.transform;
            while (found == null && top.parentField != null && top.go.screen == null) top = top.parentField;
            return found ?? Search(top, name);
        }

        static GameObject Search(Transform from, string name)
        {
            Queue<Transform> todo = new Queue<Transform>(from.children);
            while (todo.Count > 0)
            {
                Transform t = todo.Dequeue();
                if (t.go.declared && t.name == name) return t.go;
                foreach (Transform c in t.children) todo.Enqueue(c);
            }
            return null;
        }
    }
}
