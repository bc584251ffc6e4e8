// Stand-in for Unity's UnityEngine.Events: delegates and events whose listeners run in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners added while an event runs wait for the next Invoke, as Unity's do.
    public abstract class UnityEventBase
    {
        // A call wired in the prefab (see PrefabContent): kept by clones, run before the listeners, never removed.
        [Serializable] internal sealed class PersistentCall { public Object target; public string method; }
        List<PersistentCall> persistent = new List<PersistentCall>();
        readonly List<Delegate> calls = new List<Delegate>();
        internal void AddPersistent(Object target, string method) { persistent.Add(new PersistentCall { target = target, method = method }); }
        protected void InvokePersistent()
        {
            foreach (PersistentCall p in persistent.ToArray())
                if (p.target is MonoBehaviour mb && mb) PlayerLoop.Call(mb, p.method);
        }
        protected void Add(Delegate d) { calls.Add(d); }
        protected void Remove(Delegate d) { calls.Remove(d); }
        public void RemoveAllListeners() { calls.Clear(); }
        protected Delegate[] Calls() { return calls.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { InvokePersistent(); foreach (Delegate d in Calls()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { InvokePersistent(); foreach (Delegate d in Calls()) ((UnityAction<T0>)d)(arg0); }
    }
}
