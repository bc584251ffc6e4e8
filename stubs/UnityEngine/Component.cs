// Stand-in for Unity's Component, Behaviour and MonoBehaviour: components live on a GameObject; the
// player loop (PlayerLoop) calls the messages of MonoBehaviours and runs their coroutines and invokes.
using System;
using System.Collections;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, parameter, options); }

        internal override void DestroyNow()
        {
            // Destroying a Transform takes its whole GameObject with it here; Unity refuses,
            // logging an error that the Transform cannot be destroyed and leaving the object in
            // place.
            if (this is Transform) { go.DestroyNow(); return; }
            if (destroyed) return;
            bool wasOn = this is MonoBehaviour mb && mb.awoken && mb.IsOn;
            destroyed = true;
            if (wasOn) PlayerLoop.Disable((MonoBehaviour)this);
            if (this is MonoBehaviour m && m.awoken) PlayerLoop.Call(m, "OnDestroy");
            go.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                MonoBehaviour mb = this as MonoBehaviour;
                bool was = mb != null && mb.IsOn;
                m_Enabled = value;
                if (mb == null || destroyed || !mb.awoken) return;
                if (!was && mb.IsOn) PlayerLoop.Enable(mb);
                else if (was && !mb.IsOn) PlayerLoop.Disable(mb);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, startQueued;

        internal bool IsOn { get { return !destroyed && isActiveAndEnabled; } }

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine);
        }

        // Unity stops here only a coroutine started by name; the iterator's method name stands in.
        public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, methodName, null); }
        public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopCoroutines(this, null, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, null, null); }

        public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { PlayerLoop.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { PlayerLoop.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }
    }
}
