// The player loop of the engine stand-in (what Unity's player runs each frame), at
// Application.targetFrameRate (30 when unset) on the machine's clock. A frame: BeforeFrame (input),
// pending Starts, FixedUpdate (0.02 s steps), Update, Invokes, coroutines, LateUpdate, OnGUI,
// WaitForEndOfFrame, then deferred Destroys. Messages are found by reflection, private ones included;
// an exception in one is logged to the console and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        class Invocation { public MonoBehaviour mb; public string method; public float time, rate; }

        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<Type, Func<object, bool>> doneProbes = new Dictionary<Type, Func<object, bool>>();
        static double lastFrame = -1, fixedTime;

        // Raised at the start of every frame (the Input stand-in reads its queue here).
        internal static event Action BeforeFrame;

        // Runs frames until Application.Quit, then sends OnApplicationQuit and destroys the scene.
        public static void Run()
        {
            while (!Application.quitting) Paced();
            Quit();
        }

        // For tests: runs frames until done() is true, Application.Quit is called or the seconds pass.
        public static bool RunUntil(Func<bool> done, float seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            while (!done() && !Application.quitting && clock.Elapsed.TotalSeconds < end) Paced();
            return done();
        }

        // Sends OnApplicationPause(paused) to every behaviour, as a phone going to background does.
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in live.ToArray())
                if (mb.IsOn) Call(mb, "OnApplicationPause", paused, true);
        }

        // Forgets every object and pending work, so that a test starts clean.
        public static void Reset()
        {
            objects.Clear(); live.Clear(); starting.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear();
            Resources.Reset();
            AssetBundle.open.Clear();
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Application.quitting = false;
            Application.targetFrameRate = -1;
            lastFrame = -1;
            fixedTime = 0;
        }

        static void Paced()
        {
            double start = clock.Elapsed.TotalSeconds;
            Step();
            double wait = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30) - (clock.Elapsed.TotalSeconds - start);
            if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
        }

        static void Quit()
        {
            foreach (MonoBehaviour mb in live.ToArray())
                if (!mb.destroyed) Call(mb, "OnApplicationQuit");
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) go.DestroyNow();
        }

        // One frame.
        public static void Step()
        {
            double now = clock.Elapsed.TotalSeconds;
            float dt = lastFrame < 0 ? 0.02f : (float)Math.Min(now - lastFrame, 1 / 3.0);
            lastFrame = now;
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            BeforeFrame?.Invoke();

            foreach (MonoBehaviour mb in starting.ToArray())
            {
                if (mb.destroyed) starting.Remove(mb);
                else if (mb.IsOn)
                {
                    starting.Remove(mb);
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            for (fixedTime += Time.deltaTime; fixedTime >= 0.02; fixedTime -= 0.02) Message("FixedUpdate");
            Message("Update");

            foreach (Invocation inv in invokes.ToArray())
            {
                if (!inv.mb) { invokes.Remove(inv); continue; }
                if (Time.time < inv.time) continue;
                if (inv.rate < 0) invokes.Remove(inv); else inv.time += Math.Max(inv.rate, 0.001f);
                if (!Call(inv.mb, inv.method))
                    Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.method + " couldn't be called.");
            }
            StepRoutines(false);
            Message("LateUpdate");
            // OnGUI runs once a frame here, while Unity calls it at least twice a frame (a layout
            // pass and a repaint) and again for each input event.
            Message("OnGUI");
            StepRoutines(true);

            live.RemoveAll(mb => mb.destroyed);
            foreach (KeyValuePair<Object, float> d in doomed.ToArray())
                if (Time.time >= d.Value)
                {
                    doomed.Remove(d);
                    if (d.Key) d.Key.DestroyNow();
                }
        }

        static void Message(string name)
        {
            foreach (MonoBehaviour mb in live.ToArray())
                if (mb.started && mb.IsOn) Call(mb, name);
        }

        static void StepRoutines(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)) c.done = true;
                if (!c.done && c.Ready(endOfFrame)) c.Advance();
                if (c.done) routines.Remove(c);
            }
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.Out.WriteLine(e);
        }

        // Calls the named message on mb (the most derived method of that name, any access); a method
        // returning IEnumerator runs as a coroutine. False when mb has no such method.
        internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
        {
            Type type = mb.GetType();
            string key = type.FullName + ":" + name + (withArg ? ":1" : "");
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (c.Name == name && c.GetParameters().Length <= (withArg ? 1 : 0) && !c.ContainsGenericParameters) { m = c; if (c.GetParameters().Length == (withArg ? 1 : 0)) break; }
                methods[key] = m;
            }
            if (m == null) return false;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object a = ps.Length == 0 ? null : arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
                object r = m.Invoke(mb, ps.Length == 0 ? null : new[] { a });
                // Any message that returns IEnumerator starts a coroutine here, Update and
                // LateUpdate included, and for those a new one starts each frame; Unity runs Start
                // and some other messages as coroutines but reports an error for an Update that is
                // one.
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (Exception e) { LogException(e); }
            return true;
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb == null || mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy || !mb.gameObject.InScene) return;
            mb.awoken = true;
            live.Add(mb);
            Call(mb, "Awake");
            if (mb.IsOn) Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (!mb.started && !mb.startQueued) { mb.startQueued = true; starting.Add(mb); }
            Call(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb) { Call(mb, "OnDisable"); }

        // The object's tree became active (on) or inactive; top: go itself changed, so its own flag is not checked.
        internal static void Activation(GameObject go, bool on, bool top)
        {
            if (!top && !go.activeField) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (on)
                {
                    if (!mb.awoken) Awake(mb);
                    else if (mb.enabled) Enable(mb);
                }
                else
                {
                    if (mb.awoken && mb.enabled) Disable(mb);
                    StopCoroutines(mb, null, null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Activation(child.go, on, false);
        }

        internal static void DestroyLater(Object obj, float t) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            Coroutine c = new Coroutine(mb, routine);
            c.Advance();
            if (!c.done) routines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, string name, IEnumerator routine)
        {
            foreach (Coroutine c in routines)
                if (c.owner == mb && (routine == null || c.routine == routine) && (name == null || c.routine.GetType().Name.StartsWith("<" + name + ">")))
                    c.done = true;
        }

        internal static bool IsDone(object wait)
        {
            Type t = wait.GetType();
            Func<object, bool> probe;
            if (!doneProbes.TryGetValue(t, out probe))
            {
                PropertyInfo p = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
                FieldInfo f = t.GetField("isDone", BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.PropertyType == typeof(bool)) probe = o => (bool)p.GetValue(o);
                else if (f != null && f.FieldType == typeof(bool)) probe = o => (bool)f.GetValue(o);
                else probe = o => true;
                doneProbes[t] = probe;
            }
            return probe(wait);
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            invokes.Add(new Invocation { mb = mb, method = method, time = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.mb == mb && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Exists(i => i.mb == mb && i.method == method);
        }
    }
}
