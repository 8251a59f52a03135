// A stand-in for Unity's player, its renderer and its input: the frame loop, the scenes, and a
// terminal screen of the loaded scenes' texts and buttons that a person or a test clicks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    internal class Scene
    {
    }

    public static class Player
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<(Action build, LoadSceneMode mode)> loads = new List<(Action, LoadSceneMode)>();
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly Scene dontDestroyOnLoad = new Scene();
        static Scene active = new Scene();
        static readonly List<Scene> loaded = new List<Scene> { active };
        /// <summary>Where new objects go: the active scene, the scene being built, or none for a prefab.</summary>
        internal static Scene current = active;
        /// <summary>Components whose Awake waits until their scene or copy is complete.</summary>
        static List<Component> pending;
        static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();
        static readonly List<Button> clickable = new List<Button>();
        /// <summary>The screen when the player last came to rest.</summary>
        static List<string> rested = new List<string>();
        internal static bool quit;

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Builds a prefab for Resources.Load: it is in no scene and gets no messages.
        /// </summary>
        public static void AddPrefab(string path, Func<GameObject> build)
        {
            current = null;
            Build(() => prefabs[path] = build());
            current = active;
        }

        /// <summary>
        /// Builds objects with their messages held back; returns the components built.
        /// </summary>
        static List<Component> Build(Action build)
        {
            var outer = pending;
            pending = new List<Component>();
            build();
            var built = pending;
            pending = outer;
            return built;
        }

        /// <summary>
        /// Awake then OnEnable, once the scene or copy that the component belongs to is complete.
        /// </summary>
        internal static void Awaken(Component component)
        {
            if (pending != null)
            {
                pending.Add(component);
                return;
            }
            Send(component, "Awake");
            Send(component, "OnEnable");
        }

        /// <summary>
        /// Calls the most derived declaration of a message, whatever its access, as Unity does.
        /// </summary>
        static void Send(Component component, string message)
        {
            var key = (component.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = key.Item1; method == null && type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                messages[key] = method;
            }
            if (method != null) Try(() => method.Invoke(component, null));
        }

        /// <summary>
        /// An exception is written to the log and the frame goes on, as in Unity.
        /// </summary>
        static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.Log(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        /// <summary>
        /// One frame: Start where it has not run, Update for every live component in load order,
        /// then the scene loads asked for during the frame.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var live = all.Where(gameObject => gameObject.Root().scene != null)
                .SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToList();
            foreach (var component in live.Where(component => !component.started))
            {
                component.started = true;
                Send(component, "Start");
            }
            live.ForEach(component => Send(component, "Update"));
            foreach (var (build, mode) in loads.ToList())
            {
                loads.RemoveAt(0);
                Load(build, mode);
            }
        }

        static void Load(Action build, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                var leaving = all.Where(gameObject => loaded.Contains(gameObject.Root().scene)).ToList();
                foreach (var message in new[] { "OnDisable", "OnDestroy" })
                    foreach (var component in leaving.SelectMany(gameObject => gameObject.components)) Send(component, message);
                foreach (var gameObject in leaving)
                {
                    gameObject.components.ForEach(component => component.destroyed = true);
                    all.Remove(gameObject);
                }
                loaded.Clear();
            }
            var scene = new Scene();
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single) active = scene;
            current = scene;
            var built = Build(build);
            current = active;
            built.ForEach(Awaken);
        }

        /// <summary>
        /// The loaded scenes' objects, indented by depth: each Text with its text, and each Button
        /// with its visible child texts and, when it can be clicked, its number.
        /// </summary>
        public static List<string> Screen()
        {
            var lines = new List<string>();
            clickable.Clear();
            foreach (var gameObject in all.Where(gameObject => gameObject.transform.parent == null && loaded.Contains(gameObject.scene)))
                Draw(gameObject, 0, true, lines);
            return lines;
        }

        static void Draw(GameObject gameObject, int depth, bool raycasts, List<string> lines)
        {
            var group = gameObject.GetComponent<CanvasGroup>();
            if (group?.alpha == 0) return;
            raycasts &= group?.blocksRaycasts != false;
            var line = new string(' ', 2 * depth);
            var button = gameObject.GetComponent<Button>();
            if (button != null)
            {
                if (button.interactable && raycasts)
                {
                    clickable.Add(button);
                    line += $"[{clickable.Count}] ";
                }
                var label = gameObject.transform.children.Select(child => Shown(child.GetComponent<Text>())).Where(text => text != "");
                lines.Add(string.Join(" ", label.Distinct().Prepend(line + gameObject.name)));
                return;
            }
            lines.Add(string.Join(" ", new[] { line + gameObject.name, Shown(gameObject.GetComponent<Text>()) }.Where(text => text != "")));
            foreach (var child in gameObject.transform.children)
                Draw(child.gameObject, depth + 1, raycasts, lines);
        }

        static string Shown(Text text)
        {
            return text == null || text.color.a == 0 ? "" : text.text.Replace("\n", "");
        }

        /// <summary>
        /// Clicks the button of that number on the screen, or the first one of that name that can be
        /// clicked; an empty command clicks nothing.
        /// </summary>
        public static void Command(string command, TextWriter output)
        {
            command = command.Trim();
            if (command == "") return;
            Screen();
            var button = int.TryParse(command, out var number) && number >= 1 && number <= clickable.Count
                ? clickable[number - 1] : clickable.Find(candidate => candidate.gameObject.name == command);
            if (button == null) output.WriteLine($"no such button: {command}");
            else Try(button.onClick.Invoke);
        }

        /// <summary>
        /// Runs frames of 0.02 s until the screen has not changed for 3 s, or for 300 s at most,
        /// printing each line that appears or changes since the last rest; returns the screen at rest.
        /// </summary>
        public static List<string> RunUntilRest(TextWriter output)
        {
            var shown = rested;
            for (int frames = 0, still = 0; !quit && still < 150 && frames < 15000; frames++)
            {
                Frame(0.02f);
                var screen = Screen();
                foreach (var line in screen.Except(shown)) output.WriteLine(line);
                still = screen.SequenceEqual(shown) ? still + 1 : 0;
                shown = screen;
            }
            return rested = shown;
        }

        /// <summary>
        /// Plays from the named scene, taking commands from the input until it ends or the game
        /// quits.
        /// </summary>
        public static int Run(string sceneName, TextReader input, TextWriter output)
        {
            quit = false;
            SceneManager.LoadScene(sceneName);
            for (var command = ""; command != null; command = input.ReadLine())
            {
                Command(command, output);
                var screen = RunUntilRest(output);
                if (quit) break;
                screen.ForEach(output.WriteLine);
                output.Write("> ");
                output.Flush();
            }
            quit = false;
            return 0;
        }
    }
}
