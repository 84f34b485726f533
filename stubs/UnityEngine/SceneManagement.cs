// Stand-in for Unity's SceneManager: scenes are built by the host's scene table (the scene data
// Unity would load), then every serialized field left unset gets a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        public string name { get; internal set; }
        public bool IsValid() => handle != 0;
        public bool isLoaded { get { int h = handle; return SceneManager.loaded.Any(s => s.handle == h); } }
        /// <summary>
        /// This is always -1 here, whereas Unity gives the scene's index in the build settings.
        /// </summary>
        public int buildIndex => -1;
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return Engine.objects.Where(g => g.scene.handle == h && g.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        static int nextHandle = 1;
        internal static readonly List<Scene> loaded = new List<Scene>();
        static Scene active;
        internal static Scene dontDestroyScene = new Scene { handle = -1, name = "DontDestroyOnLoad" };
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static readonly List<(Scene scene, AsyncOperation op)> unloading = new List<(Scene, AsyncOperation)>();

        /// <summary>The scene table: builds the named scene's objects; false when it has no data for it.</summary>
        public static Func<string, bool> builder;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void Reset() { loaded.Clear(); pending.Clear(); unloading.Clear(); active = default; }

        public static Scene GetActiveScene() => active;
        public static bool SetActiveScene(Scene s) { if (!s.isLoaded) return false; active = s; return true; }
        public static Scene GetSceneByName(string name) => loaded.FirstOrDefault(s => s.name == name);
        public static int sceneCount => loaded.Count;

        public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
        public static void LoadScene(string name, LoadSceneMode mode) => pending.Add((name, mode, null));
        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add((name, mode, op));
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(string name) => UnloadSceneAsync(GetSceneByName(name));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            unloading.Add((scene, op));
            return op;
        }

        /// <summary>Loads what was asked this frame, at its end, as Unity does.</summary>
        internal static void ProcessPending()
        {
            foreach (var (scene, op) in unloading.ToList())
            {
                unloading.Remove((scene, op));
                if (op.allowSceneActivation == false) continue;
                foreach (var g in Engine.objects.Where(g => g.scene == scene && g.transform.parent == null).ToList()) Engine.Destroy(g);
                loaded.RemoveAll(s => s == scene);
                if (active == scene) active = loaded.FirstOrDefault();
                op.Finish();
            }
            while (pending.Count > 0)
            {
                var (name, mode, op) = pending[0];
                if (op != null && !op.allowSceneActivation) return;
                pending.RemoveAt(0);
                Load(name, mode);
                op?.Finish();
            }
        }

        /// <summary>Builds a scene now: what the host uses for its first scene.</summary>
        public static void Load(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var g in Engine.objects.Where(g => g.scene != dontDestroyScene && g.transform.parent == null).ToList()) Engine.Destroy(g);
                Engine.coroutines.RemoveAll(c => c.owner.destroyed);
                loaded.Clear();
                Time.levelLoadTime = Time.time;
            }
            var scene = new Scene { handle = nextHandle++, name = name };
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single) active = scene;
            int before = Engine.objects.Count;
            Engine.loadingScene = scene;
            Engine.deferAwake = true;
            bool built = false;
            // A name the scene table has no data for still gives an empty, loaded scene, whereas
            // Unity logs an error and loads nothing for a scene missing from the build.
            try { built = builder?.Invoke(name) ?? false; }
            finally
            {
                var made = Engine.objects.Where(g => g.scene == scene).ToList();
                if (built) Placeholders.Fill(made);
                Engine.deferAwake = false;
                Engine.loadingScene = default;
                Engine.AwakeAll(Engine.objects.Where(g => g.scene == scene));
            }
            sceneLoaded?.Invoke(scene, mode);
        }
    }

    /// <summary>Unity's scene data holds every serialized reference; here the unset ones get blank objects.</summary>
    public static class Placeholders
    {
        /// <summary>How many placeholders an unset serialized array or list gets.</summary>
        public const int ArrayCount = 3;
        static readonly Assembly stubs = typeof(Placeholders).Assembly;
        static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>
        {
            { typeof(Collider), typeof(BoxCollider) }, { typeof(Renderer), typeof(MeshRenderer) },
            { typeof(Behaviour), typeof(MonoBehaviour) }, { typeof(Component), typeof(Transform) },
        };
        /// <summary>The parts a described or placeholder object has when its scripts ask for them.</summary>
        public static readonly List<Type> parts = new List<Type>
        {
            typeof(Collider), typeof(Rigidbody), typeof(Renderer), typeof(MeshFilter), typeof(AudioSource), typeof(Animator),
            typeof(Animation), typeof(ParticleSystem), typeof(Light), typeof(LensFlare), typeof(AI.NavMeshAgent),
        };

        internal static Type Concrete(Type t) => concrete.TryGetValue(t, out var c) ? c : t;

        static readonly HashSet<(object, string)> empty = new HashSet<(object, string)>();
        /// <summary>A reference the scene leaves empty on purpose (the code tests it for null).</summary>
        public static void LeaveEmpty(Component c, string field) => empty.Add((c, field));

        static Scene scene;
        static Dictionary<Type, Component> shared;
        static Queue<Component> queue;
        static HashSet<Component> seen;

        internal static void Fill(List<GameObject> made)
        {
            scene = made.Count > 0 ? made[0].scene : default;
            shared = new Dictionary<Type, Component>();
            queue = new Queue<Component>();
            seen = new HashSet<Component>();
            foreach (var g in made)
                foreach (var c in g.components)
                    if (c.GetType().Assembly != stubs && !shared.ContainsKey(c.GetType())) shared[c.GetType()] = c;
            foreach (var g in made) foreach (var c in g.components) queue.Enqueue(c);
            while (queue.Count > 0)
            {
                var c = queue.Dequeue();
                if (!seen.Add(c) || c.GetType().Assembly == stubs) continue;
                foreach (var f in Engine.AllFields(c.GetType()))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || empty.Contains((c, f.Name))) continue;
                    var ft = f.FieldType;
                    if (typeof(Object).IsAssignableFrom(ft))
                    {
                        // Unity leaves an unassigned serialized reference null. Here it gets a
                        // blank object unless LeaveEmpty named the field, and a script type of the
                        // game's reuses the instance already kept in shared.
                        if (f.GetValue(c) is Object o && o != null) continue;
                        f.SetValue(c, Make(ft, f.Name, c));
                    }
                    else if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()) && f.GetValue(c) == null)
                    {
                        // Unity loads an unset serialized array of objects as an empty one. Here
                        // it holds ArrayCount placeholders, named after the field with 0, 1 and 2
                        // added.
                        var arr = Array.CreateInstance(ft.GetElementType(), ArrayCount);
                        for (int i = 0; i < ArrayCount; i++) arr.SetValue(Make(ft.GetElementType(), f.Name + i, c), i);
                        f.SetValue(c, arr);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]) && f.GetValue(c) == null)
                    {
                        var list = (IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < ArrayCount; i++) list.Add(Make(ft.GetGenericArguments()[0], f.Name + i, c));
                        f.SetValue(c, list);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null)
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
            empty.Clear();
        }

        /// <summary>
        /// A blank object of the field's type. What a script of the game's that the scene does not
        /// hold refers to is kept under that script's inactive object, so it runs and collides with nothing.
        /// </summary>
        static object Make(Type t, string name, Component owner)
        {
            if (t == typeof(Object)) t = typeof(GameObject);
            if (concrete.TryGetValue(t, out var ct)) t = ct;
            Transform under = owner.gameObject.isPlaceholder && !owner.gameObject.activeSelf ? owner.transform : null;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
            {
                bool own = t.Assembly != stubs && t != typeof(GameObject);
                if (own && shared.TryGetValue(t, out var existing)) return existing;
                var g = new GameObject(name) { scene = scene, isPlaceholder = true };
                if (under != null) g.transform.SetParent(under, false);
                if (t == typeof(GameObject)) return g;
                // A script of the game's that the scene does not hold stays inactive: it exists, but runs nothing.
                if (own) g.activeSelfValue = false;
                var c = g.AddComponent(t);
                // A placeholder source gets an empty named clip, so its clip is not null, whereas
                // Unity adds an AudioSource with no clip.
                if (c is AudioSource source) source.clip = new AudioClip { name = name };
                if (own) shared[t] = c;
                foreach (var x in g.components) queue.Enqueue(x);
                return c;
            }
            if (t.IsAbstract) return null;
            var o = (Object)Activator.CreateInstance(t);
            o.name = name;
            return o;
        }
    }

    // Unity's AsyncOperation, finished when the scene work it stands for is done.
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        /// <summary>
        /// This jumps from 0.9 straight to 1, whereas Unity raises progress as loading goes on and
        /// holds it at 0.9 while allowSceneActivation is false.
        /// </summary>
        public float progress => isDone ? 1 : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Finish() { isDone = true; completed?.Invoke(this); }
    }
}
