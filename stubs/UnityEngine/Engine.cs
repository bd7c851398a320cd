// Stand-in for the Unity engine's player loop and Time (UnityEngine); the host drives it. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t, ut;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// deltaTime is a fixed step here: fixedDeltaTime times timeScale, 0.02 by default. In
        /// Unity it is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
        public static float unscaledDeltaTime => fixedDeltaTime;
        public static float time => (float)t;
        public static float unscaledTime => (float)ut;
        public static int frameCount { get; internal set; }
    }

    public static class Engine
    {
        internal const double Eps = 1e-5;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<BoxCollider2D> boxes = new List<BoxCollider2D>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
        static bool building;

        /// <summary>Exceptions thrown by game code (logged and swallowed, as Unity does).</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();
        /// <summary>Live (not destroyed) objects in creation order.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed).ToList();

        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); boxes.Clear(); cameras.Clear();
            coroutines.Clear(); invokes.Clear(); doomed.Clear(); Errors.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Physics2D.contacts.Clear();
            Input.Reset();
            EventSystems.EventSystem.pointerOverUI = false;
            Time.t = Time.ut = 0; Time.frameCount = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
            building = false;
        }

        public static void BeginScene() => building = true;

        public static void EndScene()
        {
            building = false;
            foreach (GameObject g in objects.ToArray()) Sync(g, false);
            foreach (MonoBehaviour mb in behaviours.ToArray()) StartIfNeeded(mb);
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static void Frame()
        {
            Time.frameCount++;
            Time.t += Time.deltaTime;
            Time.ut += Time.unscaledDeltaTime;
            Input.BeginFrame();
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour mb in all) StartIfNeeded(mb);
            foreach (MonoBehaviour mb in all) if (mb.started && Ready(mb)) Send(mb, "Update");
            StepCoroutines();
            RunInvokes();
            DG.Tweening.DOTween.Update();
            // Physics runs after Update, coroutines, invokes and tweens in this loop. Unity steps
            // physics, with FixedUpdate, before Update.
            Physics2D.Step();
            RunDestroys();
            Input.EndFrame();
        }

        static bool Ready(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.go.activeInHierarchy;
        static void StartIfNeeded(MonoBehaviour mb)
        {
            if (mb.started || !Ready(mb)) return;
            mb.started = true;
            Send(mb, "Start");
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            else if (c is BoxCollider2D b) boxes.Add(b);
            else if (c is Camera cam) cameras.Add(cam);
        }

        // Brings the components of an object (and its subtree) in line with its active/enabled state:
        // Awake when it becomes active (not while a scene is being built); its coroutines stop when it is not.
        internal static void Sync(GameObject g, bool recursive)
        {
            if (g.destroyed) return;
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                // Only Awake is sent here. No OnEnable or OnDisable reaches game code, which Unity
                // would send when an object or behaviour is switched on or off.
                if (g.activeInHierarchy)
                {
                    if (building) continue;
                    if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                }
                else
                {
                    StopCoroutines(co => co.owner == mb);
                }
            }
            if (recursive) foreach (Transform child in g.transform.children.ToArray()) Sync(child.gameObject, true);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // A method of the game class by name, any visibility, most derived first (Unity's message lookup).
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = found;
        }

        internal static void Send(MonoBehaviour mb, string message, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m != null && (arg != null || m.GetParameters().Length == 0)) Call(mb, m, arg);
        }

        static void Call(MonoBehaviour mb, MethodInfo m, object arg)
        {
            try
            {
                object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException ?? ex); }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (mb.go == null || !mb.go.activeInHierarchy)
            {
                Debug.LogError("no coroutine runs on " + mb.name + ": its object is inactive");
                return null;
            }
            var co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines) if (match(co)) co.done = true;
        }

        // Runs the coroutine to its next yield; a yielded enumerator runs nested, at once.
        static void Resume(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; break; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; break; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.due = Time.t + w.seconds;
                return;
            }
        }

        static void StepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed) { co.done = true; continue; }
                bool ready;
                switch (co.wait)
                {
                    case WaitForSeconds _: ready = Time.frameCount > co.yieldFrame && Time.t + Eps >= co.due; break;
                    // Any other yielded value, null included, resumes on the next frame. This stub
                    // gives no special timing to Unity's other yield instructions, such as
                    // WaitForEndOfFrame or WaitUntil.
                    default: ready = Time.frameCount > co.yieldFrame; break;
                }
                if (ready) Resume(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal sealed class Invocation
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal double due;
            internal readonly double rate;
            internal Invocation(MonoBehaviour owner, string method, float delay, float rate)
            {
                this.owner = owner; this.method = method; due = Time.t + delay; this.rate = rate;
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (Time.t + Eps < inv.due) continue;
                if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.method);
                if (m == null || m.GetParameters().Length != 0)
                    Debug.LogError(inv.owner.GetType().Name + " has no method " + inv.method + " without parameters to invoke");
                else Call(inv.owner, m, null);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!(obj is null) && !obj.destroyed) doomed.Add((obj, Time.t + delay));
        }

        static void RunDestroys()
        {
            var due = doomed.Where(d => Time.t + Eps >= d.due).ToList();
            if (due.Count == 0) return;
            doomed.RemoveAll(d => due.Contains(d));
            foreach (var d in due) DestroyNow(d.obj);
        }

        // The game destroys only whole objects (Recycle); with them go their children and components.
        internal static void DestroyNow(Object obj)
        {
            // A component passed to Destroy is ignored here, whereas Unity would remove it from
            // its object.
            if (!(obj is GameObject g) || g.destroyed) return;
            foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in g.components.ToArray()) TearDown(c);
            g.destroyed = true;
            g.transform.SetParentRaw(null);
            objects.Remove(g);
        }

        static void TearDown(Component c)
        {
            // No OnDestroy message is sent to the behaviour before it is torn down, unlike Unity.
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(co => co.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            if (c is BoxCollider2D b) boxes.Remove(b);
            if (c is Camera cam) cameras.Remove(cam);
        }
    }
}
