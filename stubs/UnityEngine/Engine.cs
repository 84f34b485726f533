// Stand-in for the Unity engine's player loop: messages by reflection (Awake, OnEnable, Start,
// Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, delayed Destroy,
// Instantiate and the frame loop that the console host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(float at, Action action)> scheduled = new List<(float, Action)>();
        internal static Scene loadingScene;
        internal static bool deferAwake;
        /// <summary>Called once a frame after Update: tweens, agents, audio, video of the other stand-ins.</summary>
        public static readonly List<Action> frameHooks = new List<Action>();
        /// <summary>Every line that the engine shows (logs, texts, audio, scenes) goes out here.</summary>
        public static Action<string> output = Console.WriteLine;
        /// <summary>Exceptions thrown by the game's code in a message or coroutine, as Unity would log them.</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        /// <summary>
        /// Every frame advances game time by this fixed step, not by the wall clock, so timings are
        /// the same however fast the host runs; Unity measures each frame's real duration.
        /// </summary>
        public static float frameTime = 1f / 30f;

        public static void Print(string line) => output?.Invoke(line);

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            errors.Add(e);
            // The first frame of the game's own code says where it threw.
            var frames = e.StackTrace?.Split('\n').Select(l => l.Trim()) ?? Enumerable.Empty<string>();
            Print("[exception] " + e.GetType().Name + ": " + e.Message + " " + (frames.FirstOrDefault(l => l.Contains("/src/")) ?? frames.FirstOrDefault()));
        }

        /// <summary>Clears everything: a new player run (the tests start each from here).</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) g.destroyed = true;
            objects.Clear(); coroutines.Clear(); invokes.Clear(); scheduled.Clear(); errors.Clear();
            Time.Reset(); Input.Reset(); SceneManager.Reset(); Microphone.level = 0;
            fixedAccumulator = 0;
            // Rolls differ from run to run, as the engine seeds from the clock.
            Random.InitState(Environment.TickCount);
            resetHooks.ForEach(a => a());
        }
        public static readonly List<Action> resetHooks = new List<Action>();

        /// <summary>Runs the [RuntimeInitializeOnLoadMethod] methods of the given assemblies once.</summary>
        public static void RunInitializers(params Assembly[] assemblies)
        {
            // Every marked method runs here in reflection order, whatever
            // RuntimeInitializeLoadType it names; Unity runs each at its own stage of loading,
            // before or after the first scene.
            foreach (var a in assemblies)
                foreach (var t in a.GetTypes())
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null) m.Invoke(null, null);
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        public static MethodInfo FindMethod(Type t, string name, int args)
        {
            if (methodCache.TryGetValue((t, name, args), out var m)) return m;
            for (var k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methodCache[(t, name, args)] = m;
        }

        public static object Call(object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                var r = m.Invoke(target, args.Length == 0 ? null : args);
                if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, name);
                return r;
            }
            catch (Exception e) { Report(e); return null; }
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject g) => g.components.OfType<MonoBehaviour>().Where(b => !b.destroyed).ToList();

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && !deferAwake && c.gameObject.activeInHierarchy) { Awake(mb); if (mb.enabled) Call(mb, "OnEnable"); }
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        internal static void ActiveChanged(GameObject g, bool before)
        {
            if (deferAwake) return;
            bool now = g.activeInHierarchy;
            if (before == now) return;
            Propagate(g, now);
        }

        static void Propagate(GameObject g, bool active)
        {
            if (!g.activeSelfValue) return;
            foreach (var mb in Behaviours(g))
            {
                if (active) { Awake(mb); if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable"); }
                else
                {
                    if (mb.enabled && mb.awoken) Call(mb, "OnDisable");
                    coroutines.RemoveAll(r => r.owner == mb);
                }
            }
            if (active) PlayOnAwake(g);
            foreach (Transform c in g.transform.children.ToList()) Propagate(c.gameObject, active);
        }

        /// <summary>An AudioSource set to play on awake starts when it becomes active and enabled.</summary>
        static void PlayOnAwake(GameObject g)
        {
            foreach (var a in g.components.OfType<AudioSource>().ToList()) if (a.playOnAwake && a.enabled && !a.destroyed) a.Play();
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is AudioSource a && a.enabled && a.playOnAwake && !deferAwake && b.gameObject.activeInHierarchy) a.Play();
            if (deferAwake || !(b is MonoBehaviour mb) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) { Awake(mb); Call(mb, "OnEnable"); }
            else if (mb.awoken) Call(mb, "OnDisable");
        }

        /// <summary>Awake and OnEnable for every active object of a scene just built.</summary>
        internal static void AwakeAll(IEnumerable<GameObject> gs)
        {
            foreach (var g in gs.ToList())
                if (!g.destroyed && g.activeInHierarchy)
                {
                    foreach (var mb in Behaviours(g)) { Awake(mb); if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable"); }
                    PlayOnAwake(g);
                }
        }

        internal static void Destroy(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                foreach (Transform c in g.transform.children.ToList()) Destroy(c.gameObject);
                bool wasActive = g.activeInHierarchy;
                foreach (var mb in Behaviours(g))
                {
                    if (wasActive && mb.enabled && mb.awoken) Call(mb, "OnDisable");
                    if (mb.awoken) Call(mb, "OnDestroy");
                    mb.destroyed = true;
                    coroutines.RemoveAll(r => r.owner == mb);
                    invokes.RemoveAll(i => i.owner == mb);
                }
                foreach (var c in g.components) c.destroyed = true;
                g.transform.parent?.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Transform t) Destroy(t.gameObject);
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.isActiveAndEnabled && mb.awoken) Call(mb, "OnDisable");
                    if (mb.awoken) Call(mb, "OnDestroy");
                    coroutines.RemoveAll(r => r.owner == mb);
                    invokes.RemoveAll(i => i.owner == mb);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        internal static void Schedule(float at, Action a) => scheduled.Add((at, a));

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject g) return CloneTree(g, parent);
            if (original is Component c)
            {
                var go = CloneTree(c.gameObject, parent);
                return go.components[c.gameObject.components.IndexOf(c)];
            }
            // A plain object is copied field by field, so lists and other references are shared
            // with the original, unlike Unity, whose Instantiate makes a serialized copy.
            var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            bool defer = deferAwake;
            deferAwake = true;
            var root = CopyObject(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Value is Component comp && !(comp is Transform))
                    foreach (var f in AllFields(comp.GetType()))
                    {
                        var v = f.GetValue(comp);
                        // Only fields holding a single Object are pointed at the copies; lists or
                        // arrays of references stay the same instance as in the original, and
                        // private unserialized fields keep their values, whereas Unity copies only
                        // serialized fields and rebuilds their lists.
                        if (v is Object ov && map.TryGetValue(ov, out var nv)) f.SetValue(comp, nv);
                    }
            root.transform.SetParent(parent, false);
            deferAwake = defer;
            if (!defer) AwakeAll(map.Values.OfType<GameObject>());
            return root;
        }

        static GameObject CopyObject(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, isPlaceholder = s.isPlaceholder };
            g.activeSelfValue = s.activeSelfValue;
            map[s] = g;
            if (s.transform is RectTransform) g.AddComponent<RectTransform>();
            g.transform.localPosition = s.transform.localPosition;
            g.transform.localRotation = s.transform.localRotation;
            g.transform.localScale = s.transform.localScale;
            map[s.transform] = g.transform;
            foreach (var c in s.components)
            {
                if (c is Transform) continue;
                var copy = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
                copy.gameObject = g;
                if (copy is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
                (copy as ICloneFixup)?.AfterClone();
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in s.transform.children) CopyObject(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        internal static IEnumerable<FieldInfo> AllFields(Type t)
        {
            for (var k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(Object); k = k.BaseType)
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        public static IEnumerable<T> FindAll<T>(bool includeInactive) where T : Object
        {
            foreach (var g in objects.ToList())
            {
                if (g.destroyed || (!includeInactive && !g.activeInHierarchy)) continue;
                if (g is T tg) { yield return tg; continue; }
                foreach (var c in g.components.ToList())
                    if (c is T tc && !c.destroyed && (includeInactive || !(c is Behaviour b) || b.enabled)) yield return tc;
            }
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            var c = new Coroutine { owner = owner, methodName = name };
            c.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Print($"[log] Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(r => r.owner == owner && which(r)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, rate = rate });

        internal class InvokeEntry { public MonoBehaviour owner; public string method; public float at, rate; }

        // ---- the frame ----
        static float fixedAccumulator;

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            Time.Advance(frameTime);
            Input.BeginFrame();
            foreach (var mb in LiveBehaviours())
                if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            fixedAccumulator += Time.deltaTime;
            // Fixed steps come from scaled time with no cap per frame: with 1/30 s frames and 0.02
            // s steps, the first frame runs one FixedUpdate and leaves 0.0133 s, the second runs
            // two and leaves 0.0067 s; Unity limits catch-up with its maximum allowed timestep.
            while (fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixed = true;
                foreach (var mb in LiveBehaviours()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "FixedUpdate");
                Time.inFixed = false;
                Physics.Step();
            }
            foreach (var mb in LiveBehaviours()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "Update");
            foreach (var c in coroutines.ToList())
            {
                if (c.done || !coroutines.Contains(c)) continue;
                if (c.Ready()) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                if (i.rate >= 0) i.at += Math.Max(i.rate, 0.0001f); else invokes.Remove(i);
                if (!i.owner.destroyed) Call(i.owner, i.method);
            }
            foreach (var s in scheduled.Where(s => s.at <= Time.time).ToList()) { scheduled.Remove(s); s.action(); }
            foreach (var h in frameHooks.ToList())
                try { h(); } catch (Exception e) { Report(e); }
            foreach (var mb in LiveBehaviours()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "LateUpdate");
            // Each enabled camera renders: its image effects get the frame (blank textures, nothing is drawn).
            foreach (var cam in FindAll<Camera>(false).ToList())
                foreach (var mb in cam.GetComponents<MonoBehaviour>())
                    if (mb.started && mb.isActiveAndEnabled && FindMethod(mb.GetType(), "OnRenderImage", 2) != null)
                        Call(mb, "OnRenderImage", new RenderTexture { name = "source" }, new RenderTexture { name = "destination" });
            Input.EndFrame();
            SceneManager.ProcessPending();
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in objects.ToList())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (var c in g.components) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds, Func<bool> stop = null)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / frameTime));
            for (int i = 0; i < frames && !(stop?.Invoke() ?? false); i++) Frame();
        }
    }

    public interface ICloneFixup { void AfterClone(); }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal string methodName;
        internal bool done;
        object waitFor;
        float resumeAt;
        internal IEnumerator Bottom => stack.LastOrDefault();

        internal bool Ready()
        {
            switch (waitFor)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= resumeAt - 1e-4f;
                case WaitForSecondsRealtime _: return Time.unscaledTime >= resumeAt - 1e-4f;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case Coroutine co: return co.done;
                case AsyncOperation op: return op.isDone;
                // WaitForEndOfFrame, WaitForFixedUpdate and any other yielded value land here, so
                // they resume at the next coroutine pass after Update, as yield return null does,
                // rather than at the end of the frame or after a physics step as in Unity.
                default: return true;
            }
        }

        internal void Step()
        {
            while (stack.Count > 0 && !done)
            {
                var e = stack.Peek();
                bool has;
                try { has = e.MoveNext(); }
                catch (Exception ex) { Engine.Report(ex); done = true; break; }
                if (done) return;
                if (!has) { stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = y;
                if (y is WaitForSeconds ws) resumeAt = Time.time + ws.seconds;
                if (y is WaitForSecondsRealtime wr) resumeAt = Time.unscaledTime + wr.waitTime;
                if (y is CustomYieldInstruction cy && !cy.keepWaiting && !(y is WaitForSecondsRealtime)) continue;
                return;
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        /// <summary>
        /// Always true here, so code that polls keepWaiting itself never sees the wait end; Ready
        /// compares unscaled time with the resume time instead, while Unity's version turns false
        /// once the time has passed.
        /// </summary>
        public override bool keepWaiting => true;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Grows only with simulated frames, by frameTime each, rather than with the real seconds
        /// since startup that Unity reports.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        internal static float levelLoadTime;
        internal static bool inFixed;
        static float frameDelta;
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float smoothDeltaTime => deltaTime;
        /// <summary>
        /// Equals the current frame's time, also inside FixedUpdate; in Unity fixedTime is the time
        /// of the latest fixed step, which trails time between steps.
        /// </summary>
        public static float fixedTime => time;
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            frameDelta = dt * timeScale;
            time += frameDelta;
        }
        internal static void Reset() { time = unscaledTime = 0; frameCount = 0; timeScale = 1; levelLoadTime = 0; }
    }
}
