// Stand-in for part of the Unity engine: the host side, which Unity itself keeps hidden. Not a
// Unity API: the example program and the tests drive the engine stand-in through this class.
//
//   Host.RegisterScene(name, build)  add a scene to the build settings (index = order of calls);
//                                    build creates the scene's objects in code. While it runs,
//                                    Awake/OnEnable wait; they run for all new objects after it.
//   Host.ClearScenes()               forget the registered scenes.
//   Host.Reset()                     drop every object (no messages), scenes, coroutines, Invoke,
//                                    time, input and the quit flag; timeScale 1, Random seed 0,
//                                    screen 1080x1920, Online on, ErrorCount 0; PlayerPrefs are
//                                    read again from PrefsPath. Keeps PrefsPath, ResourcesRoot, Log, Quiet.
//   Host.Start()                     load scene 0 now.
//   Host.Frame()                     run one frame of FrameTime (1/60 s, times Time.timeScale).
//   Host.Run(seconds)                run frames for that much unscaled time (so it also advances
//                                    while timeScale is 0).
//   Host.SetMouse(position, down)    mouse position and left button from the next frame on;
//                                    GetMouseButtonDown/Up are true in the frame the button changed.
//                                    OnMouseUp goes to the collider that Camera.main saw under the
//                                    mouse when the button went down.
//   Host.PressKey(key)               the key is down (GetKeyDown) in the next frame only.
//   Host.ScreenWidth/ScreenHeight    screen size in pixels (default 1080x1920, portrait: a phone).
//   Host.Online                      Application.internetReachability and WWW (off: WWW fails at once).
//   Host.PrefsPath                   PlayerPrefs file: $UNITY_PLAYERPREFS, else PlayerPrefs.prefs
//                                    beside the running assembly (JSON text).
//   Host.ResourcesRoot               folder Resources.Load reads: Resources beside the running assembly.
//   Host.Log / Host.Quiet            writer for Debug.Log, print and errors (null: Console.Out); Quiet
//                                    drops the lines. Host.ErrorCount counts errors and exceptions.
//   Host.HasQuit, Host.LoadedScene   quit flag (after Application.Quit) and the current scene's name.
//   Host.GameObjects                 the live objects in creation order (inactive ones too).
//   Host.FindAll<T>(includeInactive) live components of type T (or interface T).
//   Host.CreatePrefab(name)          an object outside the scene, as a prefab asset: it gets no
//                                    messages and survives scene loads; Instantiate gives live
//                                    clones. Parent its children to it before adding their components.
//   Host.Send(go, message, args)     send a message (e.g. "OnTriggerEnter", "OnMouseUp") to the
//                                    object's behaviours; Host.Collide(go, other) sends
//                                    OnCollisionEnter with a Collision for the other collider.
//   Host.Pause(paused)               send OnApplicationPause(paused) to every live behaviour.
//   Host.Quit()                      Application.Quit(): OnApplicationPause(true), OnApplicationQuit,
//                                    PlayerPrefs saved, HasQuit set; later frames do nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = Runtime.Step;

        public static TextWriter Log { get; set; }
        public static bool Quiet { get; set; }
        public static int ErrorCount { get; internal set; }
        public static bool Online { get; set; } = true;

        public static string PrefsPath { get; set; } =
            Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.prefs");

        public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static int ScreenWidth { get { return Screen.s_Width; } set { Screen.s_Width = value; } }
        public static int ScreenHeight { get { return Screen.s_Height; } set { Screen.s_Height = value; } }

        public static bool HasQuit { get { return Runtime.s_HasQuit; } }

        public static string LoadedScene
        {
            get
            {
                int i = Runtime.s_LoadedLevel;
                return i >= 0 && i < Runtime.s_Scenes.Count ? Runtime.s_Scenes[i].Key : null;
            }
        }

        public static void RegisterScene(string name, Action build)
        {
            Runtime.s_Scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void ClearScenes() { Runtime.s_Scenes.Clear(); }

        public static void Reset()
        {
            Runtime.ResetAll();
            Input.ResetState();
            PlayerPrefs.Reload();
            Random.seed = 0;
            Screen.s_Width = Screen.DefaultWidth;
            Screen.s_Height = Screen.DefaultHeight;
            Screen.fullScreen = true;
            Application.runInBackground = false;
            Application.targetFrameRate = -1;
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            Online = true;
            ErrorCount = 0;
        }

        public static void Start() { Runtime.LoadScene(0); }

        public static void Frame() { Runtime.Frame(); }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames && !HasQuit; i++) Runtime.Frame();
        }

        public static void SetMouse(Vector3 position, bool down) { Input.SetMouse(position, down); }

        public static void PressKey(KeyCode key) { Input.PressKey(key); }

        public static IEnumerable<GameObject> GameObjects { get { return Runtime.LiveObjects(); } }

        public static T[] FindAll<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Runtime.LiveObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    if (c is T && !c.m_Destroyed) list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public static GameObject CreatePrefab(string name) { return new GameObject(name, true); }

        public static void Send(GameObject go, string message, params object[] args) { Runtime.SendToObject(go, message, args); }

        public static void Collide(GameObject go, Collider other) { Runtime.SendToObject(go, "OnCollisionEnter", new Collision(other)); }

        public static void Pause(bool paused) { Runtime.SendToAll("OnApplicationPause", paused); }

        public static void Quit() { Application.Quit(); }
    }
}
