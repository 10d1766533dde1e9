// Stand-in for Unity's runtime services: Time, Debug, Random, Application, Screen, Input, GUI,
// PlayerPrefs (a file under Application.persistentDataPath) and Resources (data files copied beside
// the program; art is a blank placeholder); the device's SystemInfo and Java bridge (calls are
// recorded on Android, nothing elsewhere), and WWW (fetches a URL or file as a web request).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0;
            timeScale = 1f;
            frameCount = 0;
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void LevelLoaded() => timeSinceLevelLoad = 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Write("Log: " + message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Engine.Write("Warning: " + message);
        public static void LogError(object message) => Engine.Write("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Engine.Write("Exception: " + exception);
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static float value => (float)rng.NextDouble();
        /// <summary>Ints: max is excluded (and min is returned when max &lt;= min).</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>Floats: max is included.</summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.magnitude > 1f);
                return v;
            }
        }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage { Arabic = 1, English = 10 }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        /// <summary>The device's network; a test may take it away.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath { get; internal set; }
        public static string dataPath => AppContext.BaseDirectory;
        public static bool isPlaying { get; set; } = true;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string version => "1.0.0";
        public static string identifier => "com.welrinor.game";
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        /// <summary>The stand-in device gives no advertising id: the request is not supported.</summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback) => false;
    }

    public static class StackTraceUtility
    {
        public static string ExtractStackTrace() => Environment.StackTrace;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "stand-in-device";
        public static string deviceModel { get; set; } = "Android Device";
    }

    /// <summary>A Java object on the device: on Android each call is recorded and answers the type's
    /// default; elsewhere calls do nothing.</summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Stand-in only: every Java call made, oldest first, as "Class.method(args)".</summary>
        public static readonly List<string> Calls = new List<string>();

        static AndroidJavaObject() => Engine.resetHooks.Add(Calls.Clear);

        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string method, params object[] args) => Record(method, args);

        public T Call<T>(string method, params object[] args)
        {
            Record(method, args);
            return Answer<T>(method);
        }

        public void CallStatic(string method, params object[] args) => Record(method, args);

        public T CallStatic<T>(string method, params object[] args)
        {
            Record(method, args);
            return Answer<T>(method);
        }

        /// <summary>A method that gives a Java object answers a stand-in object; others the type's
        /// default.</summary>
        T Answer<T>(string method) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + method + "()") : default;

        /// <summary>A Java object field answers a stand-in object.</summary>
        public T GetStatic<T>(string field) where T : AndroidJavaObject => (T)new AndroidJavaObject(className + "." + field);

        public void Dispose() { }

        public override string ToString() => className;

        void Record(string method, object[] args)
        {
            if (Application.platform == RuntimePlatform.Android)
                Calls.Add(className + "." + method + "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>Fetches a URL (http, https or file) as a web request does; a coroutine that yields
    /// it waits until it is done.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Networking.UnityWebRequest request;

        public WWW(string url)
        {
            request = Networking.UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public bool isDone => request.isDone;
        public override bool keepWaiting => !isDone;
        public string error => request.error;
        public string text => error == null ? request.downloadHandler.text ?? string.Empty : string.Empty;
        public void Dispose() => request.Dispose();
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum KeyCode { None = 0, Escape = 27, A = 97, B = 98, T = 116 }

    public enum TouchPhase { Began, Moved, Ended = 3, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>Stand-in only: the key counts as pressed in the next frame, as a device would
        /// report it.</summary>
        public static void PressKey(KeyCode key) => down.Add(key);

        /// <summary>Stand-in only: a tap at this screen point ends (the button comes up) in the next
        /// frame, as a device would report it.</summary>
        public static void Tap(Vector3 screenPosition) { mousePosition = screenPosition; released = true; }

        static bool released;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonUp(int button) => button == 0 && released;
        public static Vector3 mousePosition { get; set; }
        /// <summary>The fingers on the screen, as the device reports them.</summary>
        public static Touch[] touches { get; set; } = new Touch[0];
        internal static void EndFrame() { down.Clear(); released = false; }
    }

    /// <summary>Immediate-mode GUI: nothing is drawn; a button reports the tap that the device
    /// gave it.</summary>
    public static class GUI
    {
        static readonly HashSet<string> tapped = new HashSet<string>();

        /// <summary>Stand-in only: the button with this text counts as tapped in the next OnGUI
        /// pass.</summary>
        public static void Tap(string text) => tapped.Add(text);
        public static bool Button(Rect position, string text) => tapped.Remove(text);
        internal static void EndFrame() => tapped.Clear();
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static PlayerPrefs() => Engine.resetHooks.Add(() => values = null);

        static string File => Path.Combine(Application.persistentDataPath ?? Path.GetTempPath(), "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = System.IO.File.Exists(File)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        static void Set(string key, object value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);

        public static void Save()
        {
            if (values == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(File));
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>A blank placeholder for the art.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; set; } = new Texture2D(1, 1);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public static class Resources
    {
        static Object LoadAsset(string file, Type type)
        {
            System.Text.Json.JsonElement json = System.Text.Json.JsonDocument.Parse(System.IO.File.ReadAllText(file)).RootElement;
            string typeName = json.GetProperty("type").GetString();
            Type assetType = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null);
            var asset = (ScriptableObject)Activator.CreateInstance(assetType);
            asset.name = Path.GetFileNameWithoutExtension(file);
            foreach (var property in json.EnumerateObject())
            {
                var field = assetType.GetField(property.Name, Engine.AnyInstance);
                if (field != null) field.SetValue(asset, System.Text.Json.JsonSerializer.Deserialize(property.Value.GetRawText(), field.FieldType));
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        static readonly string[] textExtensions = { ".json", ".txt", ".csv", ".bytes", ".xml" };

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }

        /// <summary>What the host registered under the folder, in path order.</summary>
        public static T[] LoadAll<T>(string path) where T : Object =>
            Engine.resources.Where(r => r.Key.StartsWith(path)).OrderBy(r => r.Key).Select(r => r.Value()).OfType<T>().ToArray();

        public static Object Load(string path, Type type)
        {
            if (Engine.resources.TryGetValue(path, out Func<Object> make)) return make();
            if (type == typeof(Sprite)) return new Sprite { name = Path.GetFileName(path) };
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { name = Path.GetFileName(path) };
            if (type == typeof(AudioClip)) return new AudioClip { name = Path.GetFileName(path) };
            string asset = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".asset");
            if (System.IO.File.Exists(asset)) return LoadAsset(asset, type);
            if (type != typeof(TextAsset) && type != typeof(Object)) return null;
            string file = textExtensions.Select(ext => Path.Combine(AppContext.BaseDirectory, "Resources", path + ext)).FirstOrDefault(System.IO.File.Exists);
            return file == null ? null : new TextAsset(System.IO.File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    /// <summary>A settings asset: a ScriptableObject whose fields are read from an ".asset" file in
    /// Resources, written as JSON with a "type" key naming the class.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    /// <summary>A blank placeholder for a sound.</summary>
    public class AudioClip : Object
    {
    }
}
