// Stand-in for Unity's platform services: Debug, Application, SystemInfo, PlayerPrefs, Resources,
// TextAsset and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static partial class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, type);
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// The stack trace passed to listeners is always empty here, unlike Unity, which supplies
        /// one.
        /// </summary>
        internal static void RaiseLog(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);

        static string root;
        /// <summary>
        /// The project folder that holds Assets/: the folder in UNITY_PROJECT_PATH, or found from the
        /// working folder or the program's folder upwards.
        /// </summary>
        static string Root
        {
            get
            {
                string set = Environment.GetEnvironmentVariable("UNITY_PROJECT_PATH");
                if (!string.IsNullOrEmpty(set)) return set;
                if (root != null) return root;
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return root = d.FullName;
                return root = Directory.GetCurrentDirectory();
            }
        }
        public static string dataPath => Path.Combine(Root, "Assets").Replace('\\', '/');
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        /// <summary>Set by the environment variable UNITY_PERSISTENT_DATA_PATH; tests point it at a fresh folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Game");
                Directory.CreateDirectory(p);
                return p.Replace('\\', '/');
            }
        }
        public static string temporaryCachePath
        {
            get { string p = Path.Combine(persistentDataPath, "Cache"); Directory.CreateDirectory(p); return p.Replace('\\', '/'); }
        }
        /// <summary>
        /// These are fixed values whatever the machine or network, unlike Unity, which reports the
        /// real platform and connection.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static partial class SystemInfo
    {
        /// <summary>Set by the environment variable UNITY_DEVICE_ID; otherwise the machine's name.</summary>
        public static string deviceUniqueIdentifier => Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? Environment.MachineName;
    }

    /// <summary>Key/value pairs kept in PlayerPrefs.json in the persistent folder, written on each change.</summary>
    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = File.Exists(loadedFrom)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(loadedFrom)) ?? new Dictionary<string, object>()
                    : new Dictionary<string, object>();
                return values;
            }
        }
        /// <summary>
        /// Each change is written to disk at once, whereas Unity keeps changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        static void Set(string key, object v) { Values[key] = v; Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is long l ? (int)l : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
    }

    public partial class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public override string ToString() => text;
    }

    public partial class Sprite : Object { }
    public partial class Texture : Object { public int width { get; set; } = 2; public int height { get; set; } = 2; }
    public partial class Texture2D : Texture { public Texture2D() { } public Texture2D(int width, int height) { this.width = width; this.height = height; } }
    public partial class Material : Object { }
    public partial class Font : Object { }

    /// <summary>
    /// Loads from Assets/Resources: TextAssets from any file, ScriptableObjects from JSON, prefabs
    /// from their prefab files (Prefabs.cs). Art is not shipped: it comes back as a blank
    /// placeholder (a missing prefab as an empty GameObject named after it), with one log line
    /// naming what is missing.
    /// </summary>
    public static partial class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static string Folder => Path.Combine(Application.dataPath, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            if (assets.TryGetValue(key, out Object cached)) return cached;
            Object asset = LoadFile(path, type);
            if (asset == null)
            {
                // Unity's Resources.Load returns null when no asset exists. Here a placeholder
                // comes back instead, and null only for text assets, ScriptableObjects, abstract
                // types or types without a parameterless constructor.
                asset = Placeholder(path, type);
                Debug.Log("Missing asset (not shipped): Resources/" + path + " as " + type.Name);
            }
            if (asset != null) assets[key] = asset;
            return asset;
        }

        static Object LoadFile(string path, Type type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
            if (file == null) return null;
            string name = Path.GetFileName(path);
            if (type.IsAssignableFrom(typeof(TextAsset)) && (type == typeof(TextAsset) || !file.EndsWith(".asset")))
                return new TextAsset(File.ReadAllBytes(file)) { name = name };
            if (type.IsAssignableFrom(typeof(GameObject)) && file.EndsWith(".json")) return LoadPrefab(file);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                JsonConvert.PopulateObject(File.ReadAllText(file), so);
                so.name = name;
                return so;
            }
            return null;
        }

        static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(Object) || type == typeof(GameObject)) return GameObject.CreateAsset(name);
            if (typeof(TextAsset).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var o = (Object)Activator.CreateInstance(type);
            o.name = name;
            return o;
        }

    }

    /// <summary>Reads a local file (a path or file:// URL) at once; fetches http(s) with HttpClient, waited for when yielded.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly System.Threading.Tasks.Task<byte[]> task;
        byte[] data;
        string err;
        public string url { get; }

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                task = client.GetByteArrayAsync(url);
                return;
            }
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path)) data = File.ReadAllBytes(path);
            else err = "Couldn't open file " + path;
        }

        public bool isDone => task == null || task.IsCompleted;
        /// <summary>
        /// Yielding blocks the calling thread until the download ends and then resumes at once,
        /// whereas Unity's WWW lets frames pass while it waits. Local files are already read in the
        /// constructor.
        /// </summary>
        public override bool keepWaiting { get { Wait(); return false; } }
        internal void Wait()
        {
            if (task == null || data != null || err != null) return;
            try { data = task.GetAwaiter().GetResult(); }
            catch (Exception e) { err = e.Message; }
        }
        public string error { get { Wait(); return err; } }
        public byte[] bytes { get { Wait(); return data ?? new byte[0]; } }
        public string text => Encoding.UTF8.GetString(bytes);
        public void Dispose() { }
    }
}
