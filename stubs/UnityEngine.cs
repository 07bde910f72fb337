// Stand-in for the Unity engine (UnityEngine.dll), which can't be had here: only the members that
// src/ calls, and Engine, a small player loop that does Unity's part (scenes, frames, messages,
// Invoke, coroutines, key presses and touches). It draws nothing; what would be seen is kept in
// Engine.objects and Engine.drawn, and sounds, URLs and logs are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.After(time)));

        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
            return component;
        }

        /// <summary>
        /// Only components added with AddComponent are searched, so GetComponent&lt;Transform&gt;()
        /// gives null in this stub, unlike Unity, which returns the object's transform.
        /// </summary>
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName)
        {
            // A method that no behaviour has is ignored silently in this stub, while Unity's
            // SendMessage reports an error when nothing receives it.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) Engine.Call(behaviour, methodName);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            eulerAngles = new Vector3(eulerAngles.x + xAngle, eulerAngles.y + yAngle, eulerAngles.z + zAngle);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub; Unity gives the current screen or window size in
        /// pixels.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public string name;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public int fontSize;
    }

    /// <summary>What one GUI.Label or GUI.Button drew: kind is "label" or "button".</summary>
    public record Drawn(string kind, Rect rect, string text, GUIStyle style);

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) => Engine.drawn.Add(new Drawn("label", position, text, style));

        // A touch is used by the first button it lies in, as Unity's event is.
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Engine.drawn.Add(new Drawn("button", position, text, style));
            if (!(Engine.touch is Vector2 t) || t.x < position.x || t.x >= position.x + position.width
                || t.y < position.y || t.y >= position.y + position.height) return false;
            Engine.touch = null;
            return true;
        }
    }

    /// <summary>Kept in PlayerPrefs.txt in the working folder, a key and its value a line.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FileName))
                    foreach (var pair in File.ReadAllLines(FileName).Select(line => line.Split('\t', 2)).Where(pair => pair.Length == 2))
                        values[pair[0]] = pair[1];
                return values;
            }
        }

        public static string GetString(string key) => Values.TryGetValue(key, out var value) ? value : "";
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key) => int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : 0;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static float GetFloat(string key) => float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;
        public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        /// <summary>
        /// Values reach the file only through Save in this stub; Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(FileName, Values.Select(pair => pair.Key + "\t" + pair.Value));
        public static void DeleteAll() => Values.Clear();
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (!AudioListener.pause) Console.WriteLine("sound: " + clip.name);
        }
    }

    public class AudioClip : Object { }
    public class Texture2D : Object { }
    public class Material : Object { }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class Resources
    {
        /// <summary>Finds Resources/path.* beside the program; null when there is none.</summary>
        public static Object Load(string path)
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*").FirstOrDefault() : null;
            // Only .png, .wav and .mat files load, as Texture2D, AudioClip and Material; any other
            // file gives null in this stub, while Unity loads any asset type.
            Object found = Path.GetExtension(file) switch
            {
                ".png" => new Texture2D(),
                ".wav" => new AudioClip(),
                ".mat" => new Material(),
                _ => null
            };
            if (found != null) found.name = path;
            return found;
        }
    }

    public static class Time
    {
        internal static double now;

        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time => (float)now;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.key == key;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index) => Engine.Load(index);
        public static void LoadLevel(string name) => Engine.Load(Engine.scenes.FindIndex(scene => scene.name == name));

        public static AsyncOperation LoadLevelAsync(int index)
        {
            var operation = new AsyncOperation { level = index };
            Engine.loading.Add(operation);
            return operation;
        }

        public static void Quit()
        {
            Engine.quit = true;
            Console.WriteLine("Quit");
        }

        public static void OpenURL(string url) => Console.WriteLine("open URL " + url);
    }

    public class AsyncOperation
    {
        internal int level;

        public bool allowSceneActivation;
        public bool isDone { get; internal set; }
        /// <summary>
        /// Reads 0.9 from the start until the scene activates in this stub; in Unity, progress
        /// climbs toward 0.9 as the load runs.
        /// </summary>
        public float progress => isDone ? 1f : 0.9f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static int Min(int a, int b) => Math.Min(a, b);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>The player loop: what Unity does between the scripts.</summary>
    public static class Engine
    {
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double at, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, double, int)>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The live GameObjects of the loaded scene.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>Each GUI.Label and GUI.Button of the last frame.</summary>
        public static readonly List<Drawn> drawn = new List<Drawn>();
        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        internal static KeyCode? key;
        internal static Vector2? touch;
        static KeyCode? pressed;
        static Vector2? click;
        static int frame;
        static int pending = -1;
        static bool inFrame;

        /// <summary>Adds a scene after the others, as the build settings list them.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>The key is down during the next frame.</summary>
        public static void Press(KeyCode pressedKey) => pressed = pressedKey;

        /// <summary>A touch at that point during the next frame's OnGUI.</summary>
        public static void Click(Vector2 point) => click = point;

        public static void Frame(float seconds)
        {
            inFrame = true;
            frame++;
            key = pressed;
            touch = click;
            pressed = null;
            click = null;
            Time.deltaTime = seconds * Time.timeScale;
            Time.now = After(Time.deltaTime);

            foreach (var due in invokes.Where(due => due.at <= Time.now).ToList())
            {
                invokes.Remove(due);
                if (Active(due.owner)) Call(due.owner, due.method);
            }
            foreach (var behaviour in Live()) if (started.Add(behaviour)) Call(behaviour, "Start");
            foreach (var behaviour in Live()) Call(behaviour, "Update");
            // Coroutines of an inactive object wait in this stub and go on if it is shown again;
            // Unity stops them when the GameObject is deactivated.
            foreach (var due in coroutines.Where(due => due.frame < frame && due.at <= Time.now && Active(due.owner)).ToList())
            {
                coroutines.Remove(due);
                Step(due.owner, due.routine);
            }
            drawn.Clear();
            // OnGUI runs once a frame in this stub; Unity calls it at least twice a frame, for
            // layout and repaint, and again for each input event.
            foreach (var behaviour in Live()) Call(behaviour, "OnGUI");

            key = null;
            touch = null;
            inFrame = false;
            foreach (var operation in loading.Where(operation => operation.allowSceneActivation))
            {
                operation.isDone = true;
                pending = operation.level;
            }
            if (pending >= 0) Load(pending);
        }

        /// <summary>Loads at the end of the frame, or at once outside one.</summary>
        internal static void Load(int index)
        {
            if (inFrame)
            {
                pending = index;
                return;
            }
            pending = -1;
            objects.Clear();
            drawn.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            loading.Clear();
            started.Clear();
            scenes[index].build();
            Application.loadedLevel = index;
            foreach (var behaviour in Live()) Call(behaviour, "Awake");
        }

        /// <summary>Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled time.</summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((owner, routine, After((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
        }

        internal static void Call(MonoBehaviour behaviour, string name)
        {
            var slot = (behaviour.GetType(), name);
            if (!methods.TryGetValue(slot, out var method))
                methods[slot] = method = slot.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // Rounded to the nanosecond, so that fifty frames of 0.02 s make one second exactly.
        internal static double After(double seconds) => Math.Round(Time.now + seconds, 9);

        static bool Active(MonoBehaviour behaviour) => behaviour.gameObject.activeSelf;

        static List<MonoBehaviour> Live() => behaviours.Where(Active).ToList();
    }
}
