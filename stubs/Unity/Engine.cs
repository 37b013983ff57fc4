// Stand-in for the Unity engine services the scripts call: Time, Debug, Screen, Application, PlayerPrefs,
// Resources, assets (TextAsset, Sprite, Texture2D, AssetBundle, AudioClip), Camera, Canvas, Input,
// SceneManager, JsonUtility and AndroidJavaClass (handed to the Android app stand-in registered for the class).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static int frameCount { get; internal set; }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        private class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        public static ILogger unityLogger { get; } = new Logger();
        /// <summary>
        /// Always true in this stub. In Unity it is true only in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => true;

        public static void Log(object message)
        {
            if (unityLogger.logEnabled)
            {
                Console.Error.WriteLine(message);
            }
        }

        /// <summary>
        /// This writes even when unityLogger.logEnabled is false. In Unity, turning that flag off
        /// silences errors and exceptions too.
        /// </summary>
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; }
    }

    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        Android = 11
    }

    public static class Application
    {
        /// <summary>
        /// This is fixed to Android whatever the host runs on, while Unity reports the platform
        /// that is actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string dataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Data");
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "persistent");
        public static int targetFrameRate { get; set; }
        public static void Quit() => Player.QuitRequested = true;
    }

    /// <summary>Kept in memory and written to a file under persistentDataPath at every change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JToken> prefs;
        private static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, JToken> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = System.IO.File.Exists(File)
                        ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, JToken>();
                }
                return prefs;
            }
        }

        private static void Set(string key, JToken v)
        {
            Prefs[key] = v;
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(Prefs));
        }

        public static int GetInt(string key, int def = 0) => Prefs.TryGetValue(key, out JToken v) && v.Type == JTokenType.Integer ? (int)v : def;
        public static void SetInt(string key, int v) => Set(key, v);
        public static string GetString(string key, string def = "") => Prefs.TryGetValue(key, out JToken v) && v.Type == JTokenType.String ? (string)v : def;
        public static void SetString(string key, string v) => Set(key, v);
        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot argument is dropped, unlike Unity, whose sprites keep it in Sprite.pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports one second here, while a Unity clip reports its own duration.
        /// </summary>
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true from here on, whereas Unity sets it back to false when the clip
        /// ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public static class LayerMask
    {
        /// <summary>
        /// Names other than UI give 0, the Default layer, here. Unity gives the named layer's
        /// index, or -1 if no layer has that name.
        /// </summary>
        public static int NameToLayer(string name) => name == "UI" ? 5 : 0;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

        /// <summary>The host registers each prefab by its Resources path; it is built once, as an asset.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) => prefabs[path] = build;

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                if (!made.TryGetValue(path, out GameObject go) && prefabs.TryGetValue(path, out Func<GameObject> build))
                {
                    bool was = Player.CreatingAssets;
                    Player.CreatingAssets = true;
                    made[path] = go = build();
                    Player.CreatingAssets = was;
                }
                return go as T;
            }
            return TextAssets.Load(Path.Combine(Application.dataPath, "Resources"), path) as T;
        }
    }

    internal static class TextAssets
    {
        private static readonly string[] extensions = { ".txt", ".json", ".bytes", ".csv", ".xml" };

        internal static TextAsset Load(string folder, string name)
        {
            foreach (string ext in extensions)
            {
                string file = Path.Combine(folder, name + ext);
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllText(file));
                }
            }
            return null;
        }
    }

    public class AssetBundle : Object
    {
        internal string folder;

        public T LoadAsset<T>(string assetName) where T : Object => TextAssets.Load(folder, assetName) as T;

        public string[] GetAllAssetNames() =>
            Directory.GetFiles(folder).Select(f => ("assets/" + name + "/" + Path.GetFileName(f)).ToLowerInvariant()).ToArray();
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        private float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        /// <summary>
        /// This treats the camera as orthographic and unrotated. Unity's conversion also applies
        /// the camera's rotation and its perspective projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
        }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        private static readonly bool[] held = new bool[3];
        private static readonly bool[] down = new bool[3];
        private static readonly bool[] up = new bool[3];
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get; set; }
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>Host hooks: the state they set lasts for the next frame.</summary>
        public static void PressMouse(int button)
        {
            held[button] = true;
            down[button] = true;
        }

        public static void ReleaseMouse(int button)
        {
            held[button] = false;
            up[button] = true;
        }

        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void EndFrame()
        {
            Array.Clear(down, 0, 3);
            Array.Clear(up, 0, 3);
            keysDown.Clear();
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft.Json also writes public properties, which Unity's JsonUtility skips, since it
        /// serializes only public fields and fields marked SerializeField.
        /// </summary>
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaClass : IDisposable
    {
        private static readonly Dictionary<string, Func<string, object[], object>> classes = new Dictionary<string, Func<string, object[], object>>();
        private readonly string className;

        /// <summary>The host registers the stand-in that answers for a Java class name.</summary>
        public static void Register(string className, Func<string, object[], object> callStatic) => classes[className] = callStatic;

        public AndroidJavaClass(string className)
        {
            if (!classes.ContainsKey(className))
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            }
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args) => classes[className](methodName, args);

        public T CallStatic<T>(string methodName, params object[] args)
        {
            object r = classes[className](methodName, args);
            return r == null ? default(T) : (T)Convert.ChangeType(r, typeof(T));
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is rebuilt at the end of the frame; DontDestroyOnLoad objects stay.</summary>
        public static void LoadScene(string sceneName) => Player.RequestScene(sceneName);
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { }
}
