// Stand-in for the game engine's player (no engine runs here): it holds the loaded scene, runs its frames
// and takes the part of the mouse and the screen from typed commands, one a line (README.md lists them).
// A scene is registered as code that builds it. A prefab is built like any object and handed to Prefab,
// which keeps it out of the scene until Object.Instantiate copies it in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due, repeat;
        }

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<IEnumerator> routines = new List<IEnumerator>();
        internal static double time;
        static string levelToLoad;
        static GameObject hovered;

        /// <summary>Set by Application.Quit: the player stops.</summary>
        public static bool quit { get; internal set; }

        public static void Register(string name, Action build) => scenes[name] = build;

        public static GameObject Prefab(GameObject prefab)
        {
            roots.Remove(prefab);
            return prefab;
        }

        /// <summary>Every object of the loaded scene, active or not, in hierarchy order.</summary>
        public static IEnumerable<GameObject> All() => roots.ToArray().SelectMany(g => g.Tree());

        public static GameObject Find(string name) => All().FirstOrDefault(g => g.name == name);

        /// <summary>Builds the registered scene, wakes it and runs its first frame.</summary>
        public static void Load(string name)
        {
            quit = false;
            Build(name);
            Frame();
        }

        /// <summary>Plays the commands, one a line, until the input ends or the game quits.</summary>
        public static void Run(TextReader input)
        {
            string line;
            while (!quit && (line = input.ReadLine()) != null)
                Do(line);
        }

        /// <summary>Carries out one command, then runs one frame (wait: frames for that long).</summary>
        public static void Do(string line)
        {
            string[] word = line.Trim().Split(' ', 2);
            string rest = word.Length > 1 ? word[1].Trim() : "";
            int frames = 1;
            try
            {
                switch (word[0])
                {
                    case "hover":
                        Hover(Need(rest));
                        break;
                    case "click":
                        GameObject clicked = Need(rest);
                        if (clicked != hovered)
                            Hover(clicked);
                        clicked.Tell("OnMouseUpAsButton");
                        foreach (IPointerClickHandler handler in clicked.components.OfType<IPointerClickHandler>().ToArray())
                            handler.OnPointerClick(new PointerEventData());
                        break;
                    case "press":
                        string[] xy = rest.Split(' ');
                        Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
                        Input.buttonDown = true;
                        break;
                    case "call":
                        Call(rest.Split(' ', 3));
                        break;
                    case "type":
                        string[] typed = rest.Split(' ', 2);
                        Need(typed[0]).GetComponent<InputField>().text = typed.Length > 1 ? typed[1] : "";
                        break;
                    case "wait":
                        frames = (int)Math.Round(double.Parse(rest, CultureInfo.InvariantCulture) / Time.deltaTime);
                        break;
                    case "show":
                        foreach (GameObject go in rest == "" ? roots.ToArray() : new[] { Need(rest) })
                            Show(go, 0);
                        break;
                    case "":
                        break;
                    default:
                        Error("unknown command " + word[0]);
                        break;
                }
            }
            catch (Exception e)
            {
                Error(e.Message);
            }
            for (int i = 0; i < frames && !quit; i++)
                Frame();
        }

        /// <summary>
        /// One frame of 0.02 s: Start where due, Update, due Invokes, animations, then at the end of the
        /// frame the coroutines and a scene load.
        /// </summary>
        public static void Frame()
        {
            time += Time.deltaTime;
            MonoBehaviour[] behaviours = Live<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                if (behaviour.Send("Start") is IEnumerator routine && routine.MoveNext())
                    routines.Add(routine);
            }
            foreach (MonoBehaviour behaviour in behaviours)
                behaviour.Send("Update");
            foreach (Invocation invocation in invokes.ToArray())
            {
                if (!invokes.Contains(invocation) || time < invocation.due - 1e-6)
                    continue;
                if (invocation.repeat < 0) invokes.Remove(invocation); else invocation.due += invocation.repeat;
                invocation.target.Send(invocation.method);
            }
            foreach (Animation animation in Live<Animation>())
                animation.Tick();
            foreach (IEnumerator routine in routines.ToArray())
                if (!routine.MoveNext())
                    routines.Remove(routine);
            Input.buttonDown = false;
            if (levelToLoad != null)
                Build(levelToLoad);
        }

        internal static void LoadAtEndOfFrame(string name)
        {
            if (scenes.ContainsKey(name))
                levelToLoad = name;
            else
                Error("no scene " + name + " is registered");
        }

        /// <summary>Awake once and OnEnable on the object and whatever below it is active, top down.</summary>
        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviour.awake)
                {
                    behaviour.awake = true;
                    behaviour.Send("Awake");
                }
                behaviour.Send("OnEnable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                Wake(child.gameObject);
        }

        /// <summary>The components of type T on the scene's active objects.</summary>
        internal static T[] Live<T>() => All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal static void Error(string message) => Console.WriteLine("Error: " + message);

        static void Build(string name)
        {
            foreach (GameObject go in All())
                go.destroyed = true;
            roots.Clear();
            invokes.Clear();
            routines.Clear();
            hovered = null;
            levelToLoad = null;
            Application.loadedLevelName = name;
            scenes[name]();
            foreach (GameObject root in roots.ToArray())
                Wake(root);
        }

        static GameObject Need(string name) => Find(name) ?? throw new ArgumentException("no object " + name);

        static void Hover(GameObject go)
        {
            if (hovered != null)
                hovered.Tell("OnMouseExit");
            hovered = go;
            go.Tell("OnMouseEnter");
        }

        /// <summary>call NAME METHOD [ARG]: ARG is made into the parameter's type; none gives null.</summary>
        static void Call(string[] words)
        {
            GameObject go = Need(words[0]);
            foreach (Component component in go.components)
                if (component.Method(words[1]) is MethodInfo method)
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    component.Run(method, parameters.Length == 0 ? null : Arg(parameters[0].ParameterType, words.Length > 2 ? words[2] : ""));
                    return;
                }
            Error("no method " + words[1] + " on " + words[0]);
        }

        static object Arg(Type type, string text) =>
            text == "" ? null
            : type == typeof(GameObject) ? Need(text)
            : type == typeof(string[]) ? text.Split(',')
            : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

        /// <summary>The screen: each active object, indented by depth, with its place and what it shows.</summary>
        static void Show(GameObject go, int depth)
        {
            if (!go.activeSelf)
                return;
            Transform t = go.transform;
            string line = new string(' ', 2 * depth) + go.name + " at " + t.position + " forward " + t.forward + " up " + t.up;
            foreach (Component component in go.components)
                line += component switch
                {
                    Text text => " text \"" + text.text + "\"",
                    InputField field => " input \"" + field.text + "\"" + (field.isFocused ? " focused" : ""),
                    RawImage image => " image " + image.texture?.name,
                    Renderer renderer => " material " + renderer.material?.name + " texture " + renderer.material?.mainTexture?.name,
                    MeshFilter filter when filter.mesh?.uv != null => " uv " + new Vector2(filter.mesh.uv.Min(p => p.x), filter.mesh.uv.Min(p => p.y))
                        + " to " + new Vector2(filter.mesh.uv.Max(p => p.x), filter.mesh.uv.Max(p => p.y)),
                    _ => "",
                };
            Console.WriteLine(line);
            foreach (Transform child in t.children)
                Show(child.gameObject, depth + 1);
        }
    }
}
