// Stand-in for Yarn Spinner: the DialogueRunner runs the nodes of the .yarn files shipped in
// Dialogue/ (lines "Name: text", options "-> text" with indented bodies, <<set $x to n>>,
// <<jump Node>>, <<stop>>, <<wait s>> and commands). Commands go through the handlers that the
// game's generated ActionRegistration registers. <<if $x == n>> / <<else>> / <<endif>> branch on
// a variable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

namespace Yarn.Unity
{
    [AttributeUsage(AttributeTargets.Method)]
    public class YarnCommandAttribute : Attribute
    {
        public string Name { get; }
        public YarnCommandAttribute(string name) { Name = name; }
    }

    public interface IActionRegistration
    {
        void AddCommandHandler(string commandName, MethodInfo method);
    }

    public static class Actions
    {
        static readonly List<Action<IActionRegistration>> registrations = new List<Action<IActionRegistration>>();
        public static void AddRegistrationMethod(Action<IActionRegistration> registration) => registrations.Add(registration);
        internal static void RegisterAll(IActionRegistration target) { foreach (var r in registrations) r(target); }
    }

    public abstract class VariableStorageBehaviour : MonoBehaviour
    {
        protected readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public virtual void SetValue(string name, float v) => values[name] = v;
        public virtual void SetValue(string name, string v) => values[name] = v;
        public virtual void SetValue(string name, bool v) => values[name] = v;
        public virtual bool TryGetValue<T>(string name, out T result)
        {
            if (values.TryGetValue(name, out var v) && v is T t) { result = t; return true; }
            result = default;
            return false;
        }
        public virtual void Clear() => values.Clear();
    }

    public class InMemoryVariableStorage : VariableStorageBehaviour { }

    public class DialogueRunner : MonoBehaviour, IActionRegistration
    {
        public VariableStorageBehaviour variableStorage;
        public string startNode = "Start";
        public bool startAutomatically;
        /// <summary>Seconds a line stays before the next one: the line view's auto-advance.</summary>
        public float lineTime = 1f;
        public UnityEvent onDialogueComplete = new UnityEvent();
        public UnityEvent<string> onNodeStart = new UnityEvent<string>();
        public UnityEvent<string> onNodeComplete = new UnityEvent<string>();

        readonly Dictionary<string, MethodInfo> commands = new Dictionary<string, MethodInfo>();
        Coroutine running;
        List<Option> pending;
        int chosen;
        string jumpTo;
        bool stopped;

        public bool IsDialogueRunning { get; private set; }
        public string CurrentNodeName { get; private set; }
        public bool NodeExists(string node) => Nodes.ContainsKey(node);

        public void AddCommandHandler(string commandName, MethodInfo method) => commands[commandName] = method;

        void Awake()
        {
            Actions.RegisterAll(this);
            if (variableStorage == null) variableStorage = FindObjectOfType<VariableStorageBehaviour>() ?? gameObject.AddComponent<InMemoryVariableStorage>();
        }

        void Start()
        {
            if (startAutomatically) StartDialogue(startNode);
        }

        public void StartDialogue(string node)
        {
            if (!Nodes.ContainsKey(node)) { Debug.LogError($"No node named {node}"); return; }
            Stop();
            stopped = false;
            IsDialogueRunning = true;
            running = StartCoroutine(Run(node));
        }

        public void Stop()
        {
            if (running != null) StopCoroutine(running);
            running = null;
            pending = null;
            stopped = true;
            if (IsDialogueRunning) { IsDialogueRunning = false; onDialogueComplete.Invoke(); }
        }

        /// <summary>The runner that waits for an option, if any.</summary>
        public static DialogueRunner Waiting => FindObjectsOfType<DialogueRunner>().FirstOrDefault(r => r.pending != null);

        /// <summary>Picks option n (from 1) of the options shown.</summary>
        public void SelectOption(int n)
        {
            if (pending == null || n < 1 || n > pending.Count) throw new ArgumentException($"no option {n}");
            chosen = n;
        }

        IEnumerator Run(string node)
        {
            while (node != null && !stopped)
            {
                CurrentNodeName = node;
                onNodeStart.Invoke(node);
                jumpTo = null;
                yield return Exec(Nodes[node]);
                onNodeComplete.Invoke(node);
                node = jumpTo;
            }
            running = null;
            if (IsDialogueRunning) { IsDialogueRunning = false; onDialogueComplete.Invoke(); }
        }

        IEnumerator Exec(List<Statement> body)
        {
            foreach (var s in body)
            {
                if (stopped || jumpTo != null) yield break;
                switch (s)
                {
                    case Line l:
                        Engine.Print("[line] " + l.text);
                        // Each line, speaker name included, is printed whole, and the node moves
                        // on after lineTime seconds; Yarn Spinner passes lines to its line views
                        // and waits for one of them to continue.
                        yield return new WaitForSeconds(lineTime);
                        break;
                    case Options o:
                        pending = o.options;
                        chosen = 0;
                        for (int i = 0; i < o.options.Count; i++) Engine.Print($"[option {i + 1}] {o.options[i].text}");
                        yield return new WaitUntil(() => chosen > 0);
                        var picked = pending[chosen - 1];
                        pending = null;
                        yield return Exec(picked.body);
                        break;
                    case If branch:
                        yield return Exec(Holds(branch.condition) ? branch.then : branch.otherwise);
                        break;
                    case Command c:
                        var wait = RunCommand(c.text);
                        if (wait != null) yield return wait;
                        break;
                }
            }
        }

        object RunCommand(string text)
        {
            var words = Split(text);
            string name = words[0];
            var args = words.Skip(1).ToList();
            switch (name)
            {
                case "wait": return new WaitForSeconds(float.Parse(args[0], CultureInfo.InvariantCulture));
                case "stop": stopped = true; return null;
                case "jump": jumpTo = args[0]; return null;
                case "set":
                    // <<set $name to value>> or <<set $name = value>>
                    string v = args.Last();
                    // Only the last word is stored, as a number, true/false or text; Yarn Spinner
                    // evaluates the whole expression, so <<set $x to $x + 1>> stores 1 here.
                    if (float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) variableStorage.SetValue(args[0], f);
                    else if (bool.TryParse(v, out var b)) variableStorage.SetValue(args[0], b);
                    else variableStorage.SetValue(args[0], v.Trim('"'));
                    return null;
            }
            if (!commands.TryGetValue(name, out var method) || method == null) { Debug.LogError($"No command {name}"); return null; }
            var ps = method.GetParameters();
            object target = null;
            if (!method.IsStatic)
            {
                // An instance command names its target object first, else the one object of its type.
                var named = args.Count > 0 && args.Count > ps.Count(p => !p.IsOptional) ? GameObject.Find(args[0]) : null;
                target = named != null ? named.GetComponent(method.DeclaringType) : null;
                if (target != null) args.RemoveAt(0);
                else target = Engine.FindAll<Component>(false).FirstOrDefault(method.DeclaringType.IsInstanceOfType);
                if (target == null) { Debug.LogError($"No {method.DeclaringType.Name} for command {name}"); return null; }
            }
            var values = ps.Select((p, i) => i < args.Count ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            object result;
            try { result = method.Invoke(target, values); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            if (result is IEnumerator routine && target is MonoBehaviour mb) return mb.StartCoroutine(routine);
            return result as Coroutine;
        }

        /// <summary>"$x" (set and not 0 or false), "$x == v" or "$x != v".</summary>
        bool Holds(string condition)
        {
            // Only a lone variable, == or != is understood, where Yarn Spinner parses full
            // expressions; any other operator negates the match, so $x > 2 holds whenever $x is
            // not 2.
            var words = Split(condition);
            variableStorage.TryGetValue(words[0], out object value);
            string have = value is float f ? f.ToString(CultureInfo.InvariantCulture) : value?.ToString();
            if (words.Count == 1) return have != null && have != "0" && have != "False";
            bool same = have == words[2] || value is float x && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var y) && x == y;
            return words[1] == "==" ? same : !same;
        }

        static object Convert(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t == typeof(bool)) return bool.Parse(s);
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        static List<string> Split(string text)
        {
            var words = new List<string>();
            foreach (var part in text.Split('"').Select((p, i) => (p, i)))
                if (part.i % 2 == 1) words.Add(part.p);
                else words.AddRange(part.p.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            return words;
        }

        // ---- the .yarn files ----
        abstract class Statement { }
        class Line : Statement { public string text; }
        class Command : Statement { public string text; }
        class Option { public string text; public List<Statement> body = new List<Statement>(); }
        class Options : Statement { public List<Option> options = new List<Option>(); }
        class If : Statement { public string condition; public List<Statement> then, otherwise = new List<Statement>(); }

        static Dictionary<string, List<Statement>> nodes;
        /// <summary>The folder of .yarn files; Dialogue/ beside the program unless set.</summary>
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Dialogue");
        static Dictionary<string, List<Statement>> Nodes => nodes ??= Load();

        /// <summary>
        /// Nodes are read at first use from the .yarn text files in folder, not from a compiled
        /// Yarn project, and title: is the only header line used.
        /// </summary>
        static Dictionary<string, List<Statement>> Load()
        {
            var all = new Dictionary<string, List<Statement>>();
            if (!Directory.Exists(folder)) return all;
            foreach (var file in Directory.GetFiles(folder, "*.yarn").OrderBy(f => f))
            {
                var lines = File.ReadAllLines(file);
                for (int i = 0; i < lines.Length; i++)
                {
                    if (!lines[i].StartsWith("title:")) continue;
                    string title = lines[i].Substring(6).Trim();
                    while (i < lines.Length && lines[i].Trim() != "---") i++;
                    var body = new List<(int indent, string text)>();
                    for (i++; i < lines.Length && lines[i].Trim() != "==="; i++)
                    {
                        string t = lines[i].Trim();
                        if (t.Length == 0 || t.StartsWith("//")) continue;
                        body.Add((lines[i].Length - lines[i].TrimStart().Length, t));
                    }
                    int pos = 0;
                    all[title] = Parse(body, ref pos, 0);
                }
            }
            return all;
        }

        static List<Statement> Parse(List<(int indent, string text)> lines, ref int pos, int indent)
        {
            var list = new List<Statement>();
            Options group = null;
            while (pos < lines.Count && lines[pos].indent >= indent && lines[pos].text != "<<else>>" && lines[pos].text != "<<endif>>")
            {
                var (ind, text) = lines[pos++];
                if (text.StartsWith("<<if ") && text.EndsWith(">>"))
                {
                    group = null;
                    var branch = new If { condition = text.Substring(5, text.Length - 7).Trim() };
                    branch.then = Parse(lines, ref pos, ind);
                    if (pos < lines.Count && lines[pos].text == "<<else>>") { pos++; branch.otherwise = Parse(lines, ref pos, ind); }
                    if (pos < lines.Count && lines[pos].text == "<<endif>>") pos++;
                    list.Add(branch);
                    continue;
                }
                if (!text.StartsWith("->"))
                {
                    group = null;
                    if (text.StartsWith("<<") && text.EndsWith(">>")) list.Add(new Command { text = text.Substring(2, text.Length - 4).Trim() });
                    else list.Add(new Line { text = text });
                    continue;
                }
                // Options next to each other at one indent form one choice; each body is indented under it.
                if (group == null) list.Add(group = new Options());
                // Yarn Spinner allows a condition such as <<if $x>> after an option; here it is
                // not parsed and stays part of the option text.
                var option = new Option { text = text.Substring(2).Trim() };
                group.options.Add(option);
                if (pos < lines.Count && lines[pos].indent > ind) option.body = Parse(lines, ref pos, lines[pos].indent);
            }
            return list;
        }
    }
}
