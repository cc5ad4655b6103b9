// Stand-in for part of the Unity engine: the static services. Time (fixed 1/60 s frames, scaled by
// timeScale), Input (mouse and keys set by the host per frame), Screen, Application (scenes, quit,
// reachability), PlayerPrefs (in memory, kept in a JSON file), Debug (lines to the host's writer),
// Resources (text files under the host's Resources root), SceneManager and WWW (a real HTTP GET).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Runtime.s_DeltaTime; } }
        public static float time { get { return (float)Runtime.s_Time; } }
        public static float realtimeSinceStartup { get { return (float)Runtime.s_Realtime; } }
        public static int frameCount { get { return Runtime.s_FrameCount; } }

        public static float timeScale
        {
            get { return Runtime.s_TimeScale; }
            set { Runtime.s_TimeScale = Math.Max(0f, value); }
        }
    }

    public static class Input
    {
        static Vector3 s_PendingMouse;
        static bool s_PendingButton;
        static HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        static Vector3 s_Mouse;
        static bool s_Held, s_Down, s_Up;
        static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get { return s_Mouse; } }

        /// <summary>
        /// Only button 0 is tracked, so any other button always reads false here, whereas Unity
        /// also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

        internal static void SetMouse(Vector3 position, bool down)
        {
            s_PendingMouse = position;
            s_PendingButton = down;
        }

        internal static void PressKey(KeyCode key) { s_PendingKeys.Add(key); }

        internal static void BeginFrame()
        {
            s_Mouse = s_PendingMouse;
            s_Down = s_PendingButton && !s_Held;
            s_Up = !s_PendingButton && s_Held;
            s_Held = s_PendingButton;
            s_KeysDown = s_PendingKeys;
            s_PendingKeys = new HashSet<KeyCode>();
        }

        internal static void ResetState()
        {
            s_PendingMouse = s_Mouse = Vector3.zero;
            s_PendingButton = s_Held = s_Down = s_Up = false;
            s_PendingKeys = new HashSet<KeyCode>();
            s_KeysDown = new HashSet<KeyCode>();
            multiTouchEnabled = true;
        }
    }

    public static class Screen
    {
        internal const int DefaultWidth = 1080;
        internal const int DefaultHeight = 1920;

        internal static int s_Width = DefaultWidth;
        internal static int s_Height = DefaultHeight;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static bool fullScreen { get; set; } = true;

        public static Resolution currentResolution
        {
            get
            {
                Resolution r = new Resolution();
                r.width = s_Width;
                r.height = s_Height;
                return r;
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get { return Runtime.s_LoadedLevel; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\').Replace('\\', '/') + "/Data"; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;

        public static NetworkReachability internetReachability
        {
            // Only two states come out of this stub, chosen by Host.Online; Unity can also report
            // ReachableViaCarrierDataNetwork.
            get { return Host.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static void LoadLevel(int index) { Runtime.LoadScene(index); }
        public static void LoadLevel(string name) { Runtime.LoadScene(name); }
        /// <summary>
        /// This only logs the URL and opens nothing, where Unity hands the URL to the system
        /// browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Write("OpenURL: " + url, false); }
        public static void Quit() { Runtime.Quit(); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_LoadedPath;

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null || s_LoadedPath != Host.PrefsPath) Load();
                return s_Values;
            }
        }

        static void Load()
        {
            s_LoadedPath = Host.PrefsPath;
            s_Values = new Dictionary<string, object>();
            if (string.IsNullOrEmpty(s_LoadedPath) || !File.Exists(s_LoadedPath)) return;
            try
            {
                Dictionary<string, string[]> stored = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(s_LoadedPath));
                foreach (KeyValuePair<string, string[]> kv in stored)
                {
                    string type = kv.Value[0], text = kv.Value[1];
                    if (type == "int") s_Values[kv.Key] = int.Parse(text, CultureInfo.InvariantCulture);
                    else if (type == "float") s_Values[kv.Key] = float.Parse(text, CultureInfo.InvariantCulture);
                    else s_Values[kv.Key] = text;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs: cannot read " + s_LoadedPath + ": " + e.Message);
            }
        }

        internal static void Reload() { s_Values = null; }

        public static void Save()
        {
            Dictionary<string, object> values = Values;
            if (string.IsNullOrEmpty(s_LoadedPath)) return;
            Dictionary<string, string[]> stored = new Dictionary<string, string[]>();
            foreach (KeyValuePair<string, object> kv in values)
            {
                object v = kv.Value;
                if (v is int) stored[kv.Key] = new[] { "int", ((int)v).ToString(CultureInfo.InvariantCulture) };
                else if (v is float) stored[kv.Key] = new[] { "float", ((float)v).ToString("R", CultureInfo.InvariantCulture) };
                else stored[kv.Key] = new[] { "string", (string)v };
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(s_LoadedPath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(s_LoadedPath, JsonSerializer.Serialize(stored, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString(), false); }
        public static void LogError(object message) { Write(message == null ? "Null" : message.ToString(), true); }

        internal static void Write(string line, bool error)
        {
            if (error) Host.ErrorCount++;
            if (Host.Quiet) return;
            TextWriter w = Host.Log ?? Console.Out;
            w.WriteLine(error ? "Error: " + line : line);
        }
    }

    public static class Resources
    {
        static readonly string[] s_Extensions = { ".txt", ".json", ".bytes", ".xml", ".csv", "" };

        /// <summary>
        /// Each hit comes back as a TextAsset read from a text file, trying the listed extensions
        /// in order; Unity's Resources.Load returns whatever asset type is stored at the path.
        /// </summary>
        public static Object Load(string path)
        {
            string root = Host.ResourcesRoot;
            if (string.IsNullOrEmpty(root) || path == null) return null;
            foreach (string ext in s_Extensions)
            {
                string file = Path.Combine(root, path + ext);
                if (File.Exists(file))
                {
                    TextAsset asset = new TextAsset(File.ReadAllText(file));
                    asset.name = Path.GetFileNameWithoutExtension(path);
                    return asset;
                }
            }
            return null;
        }
    }

    // A real HTTP GET on a thread-pool task; a coroutine that yields it waits until it is done.
    // HttpClient takes its proxy from HTTP_PROXY / HTTPS_PROXY. With Host.Online off it fails at once.
    public class WWW
    {
        static HttpClient s_Client;
        volatile bool m_Done;
        string m_Error;

        public WWW(string url)
        {
            if (!Host.Online)
            {
                m_Error = "Cannot resolve destination host";
                m_Done = true;
                return;
            }
            if (s_Client == null) s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage r = await s_Client.GetAsync(url))
                    {
                        // The body is read and dropped, so nothing keeps it, unlike Unity's WWW,
                        // which exposes it through text and bytes.
                        await r.Content.ReadAsStringAsync();
                        if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    m_Error = e.Message;
                }
                m_Done = true;
            });
        }

        public bool isDone { get { return m_Done; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Runtime.LoadScene(sceneName); }
    }
}

namespace UnityEngine.Networking
{
    // The scripts import this namespace and use nothing from it.
    internal static class NetworkingNamespace { }
}
