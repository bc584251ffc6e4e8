// Stand-in for Unity's UnityEngine.GameObject: a named node holding a Transform and components.
// Activation runs OnEnable/OnDisable down the tree; a placeholder object (see Placeholders) answers
// GetComponent with a blank component of the type asked.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// GameObject keeps its Transform as components[0] and adds itself to PlayerLoop's object list
    /// when created, leaving Awake, enable and disable and message calls to PlayerLoop. Destroying
    /// it marks the whole subtree and its components destroyed and takes them off that list.
    /// </summary>
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeField = true;
        // A loaded prefab: outside the scene, so its components get no messages until instantiated.
        [NonSerialized] internal bool asset;
        // The name of a prefab loaded from an asset bundle (a screen), kept by its clones.
        [NonSerialized] internal string screen;
        // An object the bundle file describes (see PrefabContent): fields named like it are bound to it.
        [NonSerialized] internal bool declared;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type transformType = typeof(Transform);
            if (components != null)
                foreach (Type t in components)
                    if (typeof(Transform).IsAssignableFrom(t)) transformType = t;
            Attach((Component)Activator.CreateInstance(transformType));
            PlayerLoop.objects.Add(this);
            if (components != null)
                foreach (Type t in components)
                    if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf { get { return activeField; } }
        public bool activeInHierarchy
        {
            get { return activeField && (transform.parent == null || transform.parent.go.activeInHierarchy); }
        }

        internal bool InScene
        {
            get { Transform t = transform; while (t.parentField != null) t = t.parentField; return !t.go.asset && !destroyed; }
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public void SetActive(bool value)
        {
            // The console line is extra to Unity's SetActive and is written even when the state
            // does not change.
            if (screen != null) Console.Out.WriteLine("[Screen] " + screen + (value ? " shown" : " hidden"));
            if (activeField == value) return;
            Transform p = transform.parent;
            bool parentOn = p == null || p.go.activeInHierarchy;
            activeField = value;
            if (parentOn) PlayerLoop.Activation(this, value, true);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return null;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            PlayerLoop.Awake(c as MonoBehaviour);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return placeholder ? Placeholders.ComponentFor(this, type) : null;
        }

        // By class name, as Unity does (without namespace).
        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (c.GetType().Name == type) return c;
            return placeholder ? Placeholders.ComponentFor(this, type) : null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            // A placeholder answers as a serialized array does: with 10 blank components.
            for (int i = 0; list.Count == i && i < Placeholders.Items && placeholder; i++)
                if (Placeholders.ComponentFor(this, typeof(T)) is T made) list.Add(made);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            foreach (Transform child in transform.children)
                child.go.Collect(list, includeInactive);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        bool Broadcast(string methodName, object value)
        {
            bool found = Send(methodName, value);
            foreach (Transform child in transform.children.ToArray())
                found |= child.go.Broadcast(methodName, value);
            return found;
        }

        // Messages reach every MonoBehaviour of an active object, disabled ones included.
        bool Send(string methodName, object value)
        {
            if (destroyed || !activeInHierarchy) return false;
            bool found = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    found |= PlayerLoop.Call(mb, methodName, value, true);
            return found;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) PlayerLoop.Activation(this, false, true);
            Transform p = transform.parent;
            if ((object)p != null) p.children.Remove(transform);
            DestroyTree();
            if ((object)p != null) p.go.SendMessage("OnTransformChildrenChanged", SendMessageOptions.DontRequireReceiver);
        }

        void DestroyTree()
        {
            destroyed = true;
            PlayerLoop.objects.Remove(this);
            foreach (Transform child in transform.children.ToArray())
                child.go.DestroyTree();
            foreach (Component c in components.ToArray())
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb && mb.awoken) PlayerLoop.Call(mb, "OnDestroy");
            }
        }
    }
}
