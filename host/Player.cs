/*
 * Runs the game headlessly from text commands. Start resets the engine, sends its output through
 * Show, makes Build the scene builder and loads the first scene. Each later Do parses one command,
 * feeds simulated input to the engine and advances one or more frames. Output is collected in
 * Lines and passed to the print callback, and Flush sums up log lines repeated within one command.
 * After Start and after every Do, Check marks the run Ended once a scene was missing from the
 * table or a quit was requested.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Yarn.Unity;

namespace Host
{
    /// <summary>
    /// The engine player's part: loads scenes from the scene table, turns typed input lines into
    /// input and frames, and hands on what the game shows, one line each.
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Static, so the game's initializers run only once per process, even when Start is called
        /// again or on a new Player.
        /// </summary>
        static bool initialized;
        /// <summary>
        /// Holds every line given to Show, including repeated log lines that print never sees;
        /// Start does not clear it.
        /// </summary>
        public readonly List<string> Lines = new List<string>();
        readonly Action<string> print;
        public bool Ended { get; private set; }
        /// <summary>
        /// Set by Build whenever a scene name is missing from Scenes.Table; Check and Frames read
        /// it to end the run.
        /// </summary>
        public string MissingScene { get; private set; }

        public Player(Action<string> print = null)
        {
            this.print = print;
        }

        public void Start(string firstScene)
        {
            Engine.Reset();
            // Hooked up before initializers and the first scene run, so their output is captured
            // as well.
            Engine.output = Show;
            // Clears a quit request left over from an earlier run, which would otherwise end this
            // one at once.
            Application.quitRequested = false;
            Ended = false;
            MissingScene = null;
            if (!initialized)
            {
                initialized = true;
                Engine.RunInitializers(typeof(IntroManager).Assembly, typeof(Engine).Assembly);
            }
            // Build looks each scene name up in Scenes.Table and records a miss in MissingScene.
            SceneManager.builder = Build;
            // The platform's object, kept across scenes, that achievements go through.
            var steam = new GameObject("SteamManager") { tag = "SteamManager" };
            steam.AddComponent<steamAch>();
            UnityEngine.Object.DontDestroyOnLoad(steam);
            SceneManager.Load(firstScene);
            // Reports repeats from the first scene load before any command runs.
            Flush();
            Check();
        }

        /// <summary>
        /// Log lines already printed since the last Flush.
        /// </summary>
        readonly HashSet<string> logged = new HashSet<string>();
        int repeats;

        /// <summary>
        /// Every line is kept; a log line that the game already printed during this input line is
        /// only counted, as the game logs some lines every frame.
        /// </summary>
        void Show(string line)
        {
            Lines.Add(line);
            // Only lines starting with "[log] " are folded. If "[log] tick" arrives three times in
            // one command, the first is printed and the other two are counted. Any other line is
            // printed every time.
            if (line.StartsWith("[log] ") && !logged.Add(line)) { repeats++; return; }
            print?.Invoke(line);
        }

        void Flush()
        {
            // One repeat reads "1 repeated log line", and two read "2 repeated log lines".
            if (repeats > 0) print?.Invoke($"[host] ({repeats} repeated log line{(repeats > 1 ? "s" : "")} not shown)");
            repeats = 0;
            // Clearing the set lets the same log line print again during the next command.
            logged.Clear();
        }

        bool Build(string name)
        {
            Show("[scene] " + name);
            // Returns true after running the scene's build action, and false when the name has no
            // entry.
            if (Scenes.Table.TryGetValue(name, out var build)) { build(); return true; }
            Show($"[host] no scene data for \"{name}\": the run ends here");
            MissingScene = name;
            return false;
        }

        void Check()
        {
            if (MissingScene != null || Application.quitRequested) Ended = true;
        }

        void Frames(float seconds) => Engine.Run(seconds, () => MissingScene != null || Application.quitRequested);
        /// <summary>
        /// Once the run has ended, single-frame commands no longer advance the engine.
        /// </summary>
        void Frame() { if (!Ended) Engine.Frame(); }

        /// <summary>Runs one input line.</summary>
        public void Do(string line)
        {
            // Splits at the first space only: "hold left shift 1.5" gives the verb "hold" and the
            // rest "left shift 1.5".
            var parts = line.Trim().Split(' ', 2);
            string verb = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (verb)
            {
                case "wait": Frames(Num(rest)); break;
                case "key": Tap(Input.Parse(rest)); break;
                case "hold":
                    {
                        // The last space separates the key name from the seconds, so key names may
                        // contain spaces. With no space at all, i is -1 and Substring throws an
                        // ArgumentOutOfRangeException.
                        int i = rest.LastIndexOf(' ');
                        var k = Input.Parse(rest.Substring(0, i));
                        // The key stays down for the whole wait, and one more frame after the
                        // release lets the game see the key come up.
                        Input.Press(k); Frames(Num(rest.Substring(i + 1))); Input.Release(k); Frame();
                        break;
                    }
                case "press": Input.Press(Input.Parse(rest)); Frame(); break;
                case "release": Input.Release(Input.Parse(rest)); Frame(); break;
                case "axis":
                    {
                        int i = rest.LastIndexOf(' ');
                        Input.SetAxis(rest.Substring(0, i), Num(rest.Substring(i + 1)));
                        Frame();
                        break;
                    }
                // "mouse 1" gives KeyCode.Mouse0 + 1, which is Mouse1. The number is truncated, so
                // "1.7" also gives Mouse1.
                case "mouse": Tap(KeyCode.Mouse0 + (int)Num(rest)); break;
                case "scroll": Input.mouseScrollDelta = new Vector2(0, Num(rest)); Frame(); break;
                case "click": Click(rest); break;
                case "look": Look(Find(rest)); Frame(); break;
                case "move": Move(Find(rest)); break;
                case "type":
                    // The Unity bool check also rejects a destroyed field, and in that case the
                    // text goes to plain keyboard input instead.
                    if (TMP_InputField.focused != null && TMP_InputField.focused) TMP_InputField.focused.Type(rest);
                    else Input.Type(rest);
                    Frame();
                    break;
                case "call": Call(rest); break;
                case "option":
                    (DialogueRunner.Waiting ?? throw new InvalidOperationException("no dialogue options shown")).SelectOption((int)Num(rest));
                    Frame();
                    break;
                case "mic": Microphone.level = Num(rest); Frame(); break;
                // Ends the run without running a frame.
                case "quit": Ended = true; break;
                // On a throw, Flush and Check are skipped for this command, and the next command's
                // Flush reports any pending repeats.
                default: throw new ArgumentException($"unknown input \"{verb}\"");
            }
            // Runs after every command, so repeats are counted per command.
            Flush();
            Check();
        }

        /// <summary>
        /// The invariant culture means "0.5" always parses; "0,5" throws a FormatException.
        /// </summary>
        static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>
        /// The key is down for one frame, then Return submits and Backspace deletes in the focused
        /// field, then the key is released for another frame.
        /// </summary>
        void Tap(KeyCode k)
        {
            Input.Press(k); Frame();
            if (TMP_InputField.focused != null && TMP_InputField.focused)
            {
                if (k == KeyCode.Return) TMP_InputField.focused.Submit();
                if (k == KeyCode.Backspace) TMP_InputField.focused.Backspace();
            }
            Input.Release(k); Frame();
        }

        /// <summary>
        /// Matches the name exactly. Destroyed and inactive objects never match, and the first
        /// match in Engine.objects wins.
        /// </summary>
        static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(g => g && g.name == name && g.activeInHierarchy)
            ?? throw new ArgumentException($"no active object \"{name}\"");

        /// <summary>The player walks up to the object: a metre short of it, facing it.</summary>
        void Move(GameObject target)
        {
            var player = GameObject.FindWithTag("Player") ?? throw new InvalidOperationException("no active object tagged Player");
            Vector3 at = target.transform.position, from = player.transform.position;
            // This is the horizontal offset from the target to the player, with height ignored.
            Vector3 away = new Vector3(from.x - at.x, 0, from.z - at.z);
            // From another floor the player comes up or down to the object's front.
            bool otherFloor = Mathf.Abs(at.y - from.y) > 3;
            // When the player stands on the target, or is on another floor, the target's flattened
            // backward direction is used, so the player ends up in front of it.
            if (away.magnitude <= 0.01f || otherFloor) away = Vector3.Scale(-target.transform.forward, new Vector3(1, 0, 1));
            // The offset is scaled to 1 m, falling back to Vector3.back if it is still near zero.
            // Example: target (0,1,0) and player (3,1,4) give an offset of (3,0,4), normalised to
            // (0.6,0,0.8).
            away = away.magnitude > 0.01f ? away.normalized : Vector3.back;
            // On the floor the object stands on (objects are set within reach above it): the first
            // solid top under it at least 2 m across, else the ground.
            float floor = Physics.RaycastAll(new Ray(at + Vector3.up * 0.05f, Vector3.down), Mathf.Max(at.y, 0) + 0.05f, Physics.DefaultRaycastLayers)
                .Where(h => !h.collider.isTrigger && h.collider.bounds.size.x >= 2 && h.collider.bounds.size.z >= 2).Select(h => h.point.y).DefaultIfEmpty(0).Max();
            // Height comes from the floor, not from the target, so the player stands rather than
            // floats.
            player.transform.position = new Vector3(at.x + away.x, floor, at.z + away.z);
            // Faces the target along the horizontal plane.
            player.transform.rotation = Quaternion.LookRotation(-away);
            Frame();
        }

        static void Look(GameObject target)
        {
            // The main camera, unless the scene that has the focus (a game on the tower's computer) has its own view.
            var active = SceneManager.GetActiveScene();
            var cam = Camera.main;
            // A camera from another scene, or none, is swapped for the first enabled camera in the
            // active scene. If there is no such camera, Camera.main is kept.
            if (cam == null || cam.gameObject.sceneOf != active)
                cam = Engine.FindAll<Camera>(false).FirstOrDefault(c => c.enabled && c.gameObject.sceneOf == active) ?? cam;
            if (cam == null) throw new InvalidOperationException("no main camera");
            var c = target.GetComponent<Collider>();
            // Aims at the collider's centre rather than the pivot, so tall or offset objects are
            // centred in view.
            var at = c != null ? c.bounds.center : target.transform.position;
            cam.transform.LookAt(at);
            // A seat's mouse look turns as the mouse would: its rig left and right, the camera up and
            // down, within the seat's limits.
            var mouseLook = cam.GetComponent<DrivingCam>();
            if (mouseLook != null && mouseLook.enabled && mouseLook.playerBody != null)
            {
                var body = mouseLook.playerBody;
                // The direction is expressed in the rig parent's space, so yaw is measured
                // relative to the seat.
                var dir = body.parent != null ? body.parent.InverseTransformDirection(at - cam.transform.position) : at - cam.transform.position;
                // A direction of (1,0,1) gives atan2(1,1) = 45° of yaw before clamping.
                mouseLook.yRotation = Mathf.Clamp(Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg, mouseLook.yMin, mouseLook.yMax);
                // Pitch is the negative elevation, so a direction of (0,1,1) gives -45°, which
                // looks up.
                mouseLook.xRotation = Mathf.Clamp(-Mathf.Atan2(dir.y, new Vector2(dir.x, dir.z).magnitude) * Mathf.Rad2Deg, mouseLook.xMin, mouseLook.xMax);
                // These rotations replace the one LookAt set, splitting it into rig yaw and camera
                // pitch.
                body.localRotation = Quaternion.Euler(0, mouseLook.yRotation, 0);
                cam.transform.localRotation = Quaternion.Euler(mouseLook.xRotation, 0, 0);
            }
            // Centring the mouse makes a following click land where the camera now points.
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }

        /// <summary>A UI button is pressed, an input field takes the keyboard; anything else is looked at and left-clicked.</summary>
        void Click(string name)
        {
            var target = Find(name);
            var button = target.GetComponents<Button>().FirstOrDefault();
            // A button is pressed directly, without looking at it or clicking.
            if (button != null) { button.Press(); Frame(); return; }
            var field = target.GetComponents<TMP_InputField>().FirstOrDefault();
            if (field != null) { field.ActivateInputField(); Frame(); return; }
            Look(target);
            Tap(KeyCode.Mouse0);
        }

        /// <summary>call Type.Method [args] or call Type.member value: what the scene itself fires.</summary>
        void Call(string text)
        {
            // Empty entries are dropped, so repeated spaces between arguments are harmless.
            var parts = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The last dot separates owner from member: "Door.Open" gives "Door" and "Open", and
            // the owner may itself contain dots.
            int dot = parts[0].LastIndexOf('.');
            string owner = parts[0].Substring(0, dot), member = parts[0].Substring(dot + 1);
            var args = parts.Skip(1).ToArray();
            // Targets is lazy, and the loop returns at the first target that answers, so later
            // candidates are never searched.
            var targets = Targets(owner);
            foreach (var target in targets)
            {
                var type = target.GetType();
                // Matches by name and parameter count only, static and non-public included; the
                // first overload with the right count wins.
                var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == member && m.GetParameters().Length == args.Length);
                if (method != null)
                {
                    var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                    Engine.Call(target, member, values);
                    Frame();
                    return;
                }
                var prop = type.GetProperty(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                var field = type.GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // With exactly one argument, a settable member is assigned instead, and a property
                // is preferred to a field.
                if (args.Length == 1 && (prop?.CanWrite == true || field != null))
                {
                    if (prop != null) prop.SetValue(target, Convert(args[0], prop.PropertyType));
                    else field.SetValue(target, Convert(args[0], field.FieldType));
                    Frame();
                    return;
                }
            }
            // This is also reached when Targets yields nothing.
            throw new ArgumentException($"nothing in the scene answers \"{parts[0]}\" with {args.Length} argument(s)");
        }

        static IEnumerable<object> Targets(string owner)
        {
            // Objects named after the owner come first, active ones first (true sorts before
            // false), and every component they have is offered.
            var named = Engine.objects.Where(g => g && g.name == owner).OrderByDescending(g => g.activeInHierarchy).ToList();
            foreach (var g in named) foreach (var c in g.GetComponents<Component>()) yield return c;
            // Only when named objects don't answer are both assemblies searched for a type with
            // that simple name; its instances then follow, active ones first.
            var type = new[] { typeof(IntroManager).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == owner);
            if (type == null) yield break;
            foreach (var c in Engine.FindAll<Component>(true).Where(type.IsInstanceOfType).OrderByDescending(c => c.gameObject.activeInHierarchy))
                yield return c;
        }

        static object Convert(string s, Type t)
        {
            if (t == typeof(string)) return s;
            // Enum names match without regard to case.
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(bool)) return bool.Parse(s);
            if (typeof(UnityEngine.Object).IsAssignableFrom(t))
            {
                var g = Find(s);
                // Unity objects are named by their GameObject; for a component type, that object's
                // component of the type is passed.
                return t == typeof(GameObject) ? g : (object)g.GetComponent(t);
            }
            // Everything else converts with the invariant culture: "2.5" becomes 2.5f for a float
            // parameter.
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }
    }
}
