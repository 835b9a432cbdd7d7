// Stand-in for the Unity engine (not the engine itself): the frame loop at a fixed 1/60 s step,
// lifecycle callbacks, coroutines, deferred destroy, and the game clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { public float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeTime;
        internal int resumeFrame;
        internal bool atEndOfFrame, done;
    }

    public static class Time
    {
        public const float FixedStep = 1f / 60f;
        public static float timeScale = 1f;
        /// <summary>
        /// Each frame lasts exactly 1/60 s before scaling, so only timeScale changes deltaTime,
        /// unlike Unity, where it follows how long each frame really took.
        /// </summary>
        public static float deltaTime => FixedStep * timeScale;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>The stand-in's frame loop, driven by the game's start.</summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> allObjects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Set by Application.Quit: the start ends the run.</summary>
        public static bool quitRequested;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        internal static IEnumerable<GameObject> SceneObjects() => allObjects.Where(g => !g.destroyed && !g.isAsset).ToList();

        internal static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == 0);
            return methods[(t, name)] = m;
        }

        private static readonly Dictionary<(Type, string), Func<object, object>> callbacks = new Dictionary<(Type, string), Func<object, object>>();

        /// <summary>A callback compiled once per type (reflection on every frame is slow).</summary>
        private static Func<object, object> Callback(Type t, string name)
        {
            if (callbacks.TryGetValue((t, name), out Func<object, object> f)) return f;
            MethodInfo m = Method(t, name);
            if (m != null)
            {
                var self = System.Linq.Expressions.Expression.Parameter(typeof(object));
                var call = System.Linq.Expressions.Expression.Call(System.Linq.Expressions.Expression.Convert(self, t), m);
                System.Linq.Expressions.Expression body = m.ReturnType == typeof(void)
                    ? System.Linq.Expressions.Expression.Block(call, System.Linq.Expressions.Expression.Constant(null))
                    : (System.Linq.Expressions.Expression)System.Linq.Expressions.Expression.Convert(call, typeof(object));
                f = System.Linq.Expressions.Expression.Lambda<Func<object, object>>(body, self).Compile();
            }
            return callbacks[(t, name)] = f;
        }

        /// <summary>Calls a callback by name; an exception is logged and the frame goes on.</summary>
        public static void Call(Component c, string name, params object[] args)
        {
            try
            {
                object r;
                if (args.Length == 0)
                {
                    Func<object, object> f = Callback(c.GetType(), name);
                    if (f == null) return;
                    r = f(c);
                }
                else
                {
                    MethodInfo m = MessageMethod(c.GetType(), name);
                    if (m == null) return;
                    r = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
                }
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            catch (Exception ex) { Debug.LogException(ex); }
        }
        private static MethodInfo MessageMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name + "/1"), out MethodInfo m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
            return methods[(t, name + "/1")] = m;
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset || !c.gameObject.activeInHierarchy) return;
            Wake(c);
        }
        private static void Wake(Component c)
        {
            if (!(c is MonoBehaviour m) || m.awoken || m.destroyed) return;
            m.awoken = true;
            Call(m, "Awake");
            if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, "OnEnable");
        }

        internal static void ActivationChanged(GameObject g, bool active)
        {
            if (g.isAsset) return;
            foreach (Component c in g.components.ToList())
            {
                if (!(c is MonoBehaviour m)) continue;
                if (active && !m.awoken) Wake(m);
                else if (m.awoken && m.enabled) Call(m, active ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in g.transform)
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
        }

        /// <summary>Wakes every component of a whole object tree that is active (for objects built by a scene).</summary>
        internal static void WakeTree(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components.ToList()) Wake(c);
            foreach (Transform child in g.transform) WakeTree(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        /// <summary>Runs a coroutine until its next wait.</summary>
        private static void Step(Coroutine co)
        {
            co.atEndOfFrame = false;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); co.done = true; return; }
            if (!more) { co.done = true; return; }
            object y = co.routine.Current;
            // Any other yielded value, null or a Coroutine alike, resumes on the next frame, while
            // Unity waits for a yielded Coroutine to finish.
            if (y is WaitForSeconds w) { co.resumeTime = Time.time + w.seconds; co.resumeFrame = 0; }
            else if (y is WaitForEndOfFrame) co.atEndOfFrame = true;
            else co.resumeFrame = Time.frameCount + 1;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                MonoBehaviour m = co.owner;
                if (m.destroyed || !m.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.atEndOfFrame != endOfFrame) continue;
                if (!endOfFrame && (Time.time < co.resumeTime || Time.frameCount < co.resumeFrame)) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void ScheduleDestroy(Object obj, float delay) => pendingDestroy.Add((obj, Time.time + delay));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToList()) DestroyComponent(c);
                g.transform.parent?.children.Remove(g.transform);
                g.destroyed = true;
                allObjects.Remove(g);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour m && m.awoken && !c.gameObject.isAsset)
            {
                if (m.enabled && m.gameObject.activeInHierarchy) Call(m, "OnDisable");
                Call(m, "OnDestroy");
            }
            c.destroyed = true;
            if (c is Collider2D collider) Physics2D.all.Remove(collider);
            if (c is MonoBehaviour behaviour) behaviours.Remove(behaviour);
        }

        /// <summary>Runs one frame: physics triggers, Start, Update, coroutines, LateUpdate, end of frame.</summary>
        public static void RunFrame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour m in live)
                if (!m.started && Alive(m)) { m.started = true; Call(m, "Start"); }
            // FixedUpdate runs exactly once per frame here, just before physics, while Unity runs
            // it zero or more times per frame to keep pace with its fixed timestep.
            foreach (MonoBehaviour m in live) if (m.started && Alive(m)) Call(m, "FixedUpdate");
            Physics2D.Simulate();
            foreach (MonoBehaviour m in live) if (m.started && Alive(m)) Call(m, "Update");
            RunCoroutines(false);
            foreach (MonoBehaviour m in live) if (m.started && Alive(m)) Call(m, "LateUpdate");
            RunCoroutines(true);
            foreach (var d in pendingDestroy.Where(p => p.at <= Time.time).ToList())
            {
                pendingDestroy.Remove(d);
                if (d.obj) DestroyNow(d.obj);
            }
            SceneManagement.SceneManager.AfterFrame();
        }
        private static bool Alive(MonoBehaviour m) => !m.destroyed && m.awoken && m.enabled && m.gameObject.activeInHierarchy;
        private static List<MonoBehaviour> Behaviours() => behaviours.Where(m => m.awoken && m.enabled && m.gameObject.activeInHierarchy).ToList();

        /// <summary>Runs whole frames for the given seconds of game time, stopping early on quit.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.FixedStep);
            for (int i = 0; i < frames && !quitRequested; i++) RunFrame();
        }

        /// <summary>The game ends (Application.Quit, or the window closes): each live script gets OnApplicationQuit.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour m in Behaviours()) Call(m, "OnApplicationQuit");
        }

        /// <summary>Destroys every object not marked DontDestroyOnLoad (a scene change).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject g in allObjects.ToList())
                if (!g.isAsset && !g.destroyed && g.transform.parent == null && !g.persistent) DestroyNow(g);
        }
    }
}
