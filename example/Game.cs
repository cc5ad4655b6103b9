// The host's loop: starts the game at scene 0 and turns typed commands into frames, taps,
// swipes, physics hits and the application's quit, as a phone and Unity would deliver them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Lets a text script drive the game. Build it first: the constructor resets the static Host
    /// and registers the scenes. Then call Launch, then feed command lines to Run or RunAll. Each
    /// command acts through Host, and Host's state is shared by every Game in the process.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// Each command is echoed here, along with the messages for failed lookups; the constructor
        /// also hands this writer to Host.Log.
        /// </summary>
        readonly TextWriter mOut;

        public Game(TextWriter output, string prefsPath = null)
        {
            mOut = output;
            // With invariant culture everywhere in the process, the game's own formatting and
            // parsing use '.' as the decimal separator on any machine, so the output stays the
            // same.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // InternetConnectivityHandler polls an address of the internet: this process sends it to a
            // closed port on this machine instead (set here, not in the shell, so restores still work).
            foreach (string proxy in new[] { "http_proxy", "https_proxy", "HTTP_PROXY", "HTTPS_PROXY" })
            {
                System.Environment.SetEnvironmentVariable(proxy, "http://127.0.0.1:9");
            }
            // Clearing both spellings of no_proxy means no host is exempt from the proxy set
            // above.
            System.Environment.SetEnvironmentVariable("no_proxy", null);
            System.Environment.SetEnvironmentVariable("NO_PROXY", null);
            // When no path is given, Host keeps its own prefs path.
            if (prefsPath != null)
            {
                Host.PrefsPath = prefsPath;
            }
            // The log is attached before Reset, and Reset runs before Register, so the scene
            // setups are registered into a freshly reset Host.
            Host.Log = output;
            Host.Reset();
            Scenes.Register();
        }

        public void Launch()
        {
            Host.Start();
            // One second of frames lets the first scene's startup settle before the first command
            // runs.
            Host.Run(1f);
        }

        public void RunAll(TextReader commands)
        {
            string line;
            // Reading stops at the end of the input or as soon as a command makes Host quit; lines
            // after a quit are never read.
            while (!Host.HasQuit && (line = commands.ReadLine()) != null)
            {
                Run(line);
            }
        }

        public void Run(string line)
        {
            // Runs of spaces or tabs count as one separator. Blank lines and lines starting with
            // "#" are skipped without being echoed.
            string[] a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#"))
            {
                return;
            }
            mOut.WriteLine("> " + line.Trim());
            // tap, hit, cup and key need at least one argument and call needs two. Swipe
            // coordinates default to 0, and the wait time defaults to 1 second.
            switch (a[0])
            {
                case "wait": Host.Run(F(a, 1, 1f)); break;
                case "tap": Tap(a[1], a.Length > 2 ? a[2] : null); break;
                case "swipe": Swipe(new Vector3(F(a, 1, 0), F(a, 2, 0)), new Vector3(F(a, 3, 0), F(a, 4, 0))); break;
                case "hit": Hit(a[1]); break;
                case "bounce": Bounce(); break;
                case "cup": Cup(a[1]); break;
                // Every word after the method name is joined back with single spaces into one
                // string argument.
                case "call": Call(a[1], a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null); break;
                // The key name is matched without regard to case, and one frame then runs so the
                // press is seen.
                case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); Host.Frame(); break;
                case "offline": Host.Online = false; break;
                case "online": Host.Online = true; break;
                case "show": Show(); break;
                case "quit": Host.Quit(); break;
                default: mOut.WriteLine("unknown command: " + a[0]); break;
            }
        }

        static float F(string[] a, int i, float fallback)
        {
            // For example, "wait 2.5" gives 2.5, and a bare "wait" gives the fallback of 1.
            return a.Length > i ? float.Parse(a[i], CultureInfo.InvariantCulture) : fallback;
        }

        // Open screens, topmost first: the second popup layer, the first, the sub-main and the main
        // layer, each the last opened first.
        public static IEnumerable<GUIItemsManager> OpenScreens()
        {
            string[] layers = { "PopUpScreenManager2", "PopUpScreenManager", "SubMainScreenManager", "MainScreenManager" };
            // Several managers with the same layer name are visited in the order FindAll returns
            // them.
            ScreenManager[] managers = Host.FindAll<ScreenManager>();
            foreach (string layer in layers)
            {
                foreach (ScreenManager m in managers.Where(x => x.name == layer))
                {
                    // Walking the list backwards yields the most recently opened screen first;
                    // null entries are skipped.
                    for (int i = m.mCurGUIItemsManagers.Count - 1; i >= 0; i--)
                    {
                        if (m.mCurGUIItemsManagers[i] != null) yield return m.mCurGUIItemsManagers[i];
                    }
                }
            }
        }

        void Tap(string button, string screen)
        {
            // The first screen, topmost first, that holds a GUIItem of that name decides the
            // outcome. If that item is blocked, the tap is reported and stops there, and screens
            // below are never tried.
            foreach (GUIItemsManager s in OpenScreens().Where(x => screen == null || x.name == screen))
            {
                GUIItem item = s.GetComponentsInChildren<GUIItem>().FirstOrDefault(x => x.name == button);
                if (item == null)
                {
                    continue;
                }
                Button b = item.GetComponent<Button>();
                if ((b != null && !b.interactable) || !Interactable(item.transform))
                {
                    mOut.WriteLine(button + " on " + s.name + " takes no taps now");
                    return;
                }
                // A Unity Button gets its onClick. An item with no Button goes to its screen's
                // OnSelectedEvent.
                if (b != null) b.onClick.Invoke();
                else s.OnSelectedEvent(item);
                return;
            }
            mOut.WriteLine("no button " + button + " on " + (screen ?? "an open screen"));
        }

        /// <summary>
        /// True unless some CanvasGroup on the object or on any ancestor is non-interactable or
        /// does not block raycasts.
        /// </summary>
        static bool Interactable(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && (!g.interactable || !g.blocksRaycasts)) return false;
            }
            return true;
        }

        /// <summary>
        /// The press, six moves and the release take eight frames in all. For example, (0,0) to
        /// (60,120) moves through (10,20), (20,40) and so on up to (60,120), then releases at
        /// (60,120).
        /// </summary>
        void Swipe(Vector3 from, Vector3 to)
        {
            const int steps = 6;
            Host.SetMouse(from, true);
            Host.Frame();
            for (int i = 1; i <= steps; i++)
            {
                Host.SetMouse(Vector3.Lerp(from, to, i / (float)steps), true);
                Host.Frame();
            }
            Host.SetMouse(to, false);
            Host.Frame();
        }

        static GameObject Ball()
        {
            // The last PongBallHandler that FindAll returns is taken as the ball in play; if there
            // is none, the result is null.
            PongBallHandler ball = Host.FindAll<PongBallHandler>().LastOrDefault();
            return ball == null ? null : ball.gameObject;
        }

        // "Parent/Child" names a child of the object named Parent (a cup of one of two racks).
        static GameObject Find(string name)
        {
            int slash = name.IndexOf('/');
            // A slash at index 0 is not treated as a path. Only the text before the first slash is
            // looked up among objects; the rest goes to Transform.Find as a path.
            if (slash > 0)
            {
                GameObject parent = Find(name.Substring(0, slash));
                Transform child = parent == null ? null : parent.transform.Find(name.Substring(slash + 1));
                return child == null ? null : child.gameObject;
            }
            // Inactive objects are ignored, and of several active objects with the same name, the
            // last one wins.
            return Host.GameObjects.LastOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        void Hit(string cup)
        {
            GameObject ball = Ball(), target = Find(cup);
            Transform sphere = target == null ? null : target.transform.Find("Sphere");
            if (ball == null || sphere == null)
            {
                mOut.WriteLine(ball == null ? "no ball in play" : "no cup " + cup);
                return;
            }
            // The ball gets OnTriggerEnter with the cup's "Sphere" collider, as though it had
            // entered the trigger, with no physics run.
            Host.Send(ball, "OnTriggerEnter", sphere.GetComponent<Collider>());
        }

        void Bounce()
        {
            GameObject ball = Ball(), table = Find("TableCollider");
            if (ball == null || table == null)
            {
                mOut.WriteLine(ball == null ? "no ball in play" : "no TableCollider");
                return;
            }
            // Host.Collide stands in for the ball touching the table's collider.
            Host.Collide(ball, table.GetComponent<Collider>());
        }

        void Cup(string cup)
        {
            GameObject target = Find(cup);
            if (target == null)
            {
                mOut.WriteLine("no cup " + cup);
                return;
            }
            // OnMouseUp on the cup object acts as a click on it.
            Host.Send(target, "OnMouseUp");
        }

        void Call(string objectName, string method, string arg)
        {
            GameObject go = Find(objectName);
            // Only components on the named object itself are searched, not those on its children;
            // an object that is not found falls through to the same message.
            foreach (MonoBehaviour mb in go == null ? new MonoBehaviour[0] : go.GetComponentsInChildren<MonoBehaviour>().Where(m => m.gameObject == go))
            {
                // GetMethods lists public methods only. The first method with that name and an
                // argument count of 0 or 1 (matching the arg) is used.
                MethodInfo m = mb.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
                if (m != null)
                {
                    // The string is converted to the parameter's type; for example, "2.5" becomes
                    // 2.5f for a float. Text that cannot be converted throws.
                    object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                    m.Invoke(mb, args);
                    return;
                }
            }
            mOut.WriteLine("no method " + method + " on " + objectName);
        }

        void Show()
        {
            foreach (ScreenManager m in Host.FindAll<ScreenManager>())
            {
                // Each manager lists its open screens in the order they were opened, followed by
                // every non-empty Text found under each screen.
                mOut.WriteLine(m.name + ": " + string.Join(", ", m.mCurGUIItemsManagers.Where(s => s != null).Select(s => s.name)));
                foreach (GUIItemsManager s in m.mCurGUIItemsManagers.Where(s => s != null))
                {
                    foreach (Text t in s.GetComponentsInChildren<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
                    {
                        mOut.WriteLine("  " + s.name + "/" + t.name + ": " + t.text);
                    }
                }
            }
        }
    }
}
