// Stand-in for part of the Unity engine: the player loop. It keeps the live objects, sends the
// lifecycle messages in Unity's order (found by name through the class hierarchy, private ones too),
// destroys objects at the end of the frame, clones objects for Instantiate and switches scenes.
// Coroutines and Invoke are in Coroutines.cs. Host.cs drives it one fixed frame at a time.
//
// One frame: pending destroys -> time and input advance (OnMouseUp) -> Start for new components -> physics
// (movement, trigger entry) -> Update -> Invoke -> coroutines (null, WaitForSeconds, WWW) ->
// LateUpdate -> WaitForEndOfFrame coroutines -> destroys -> a requested scene load or quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static partial class Runtime
    {
        /// <summary>
        /// Every frame lasts exactly this long, so Frame adds Step times timeScale to the game time
        /// and Step to realtime, whatever the wall clock does. In Unity frame lengths vary and
        /// realtimeSinceStartup follows the real clock.
        /// </summary>
        internal const float Step = 1f / 60f;
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> s_DelayedDestroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();

        internal static bool s_Building;
        internal static bool s_InFrame;
        static bool s_Loading;
        internal static int s_LoadedLevel = -1;
        internal static bool s_HasQuit;
        static int s_PendingScene = -1;
        static bool s_PendingQuit;

        internal static int s_FrameCount;
        internal static double s_Time;
        internal static double s_Realtime;
        internal static float s_DeltaTime;
        internal static float s_TimeScale = 1f;

        // ---- registry ----

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static bool IsLive(GameObject go)
        {
            if (go == null) return false;
            for (Transform t = go.transform; t != null; t = t.m_Parent)
            {
                if (t.m_GameObject.m_Asset) return false;
            }
            return true;
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && IsLive(go)) yield return go;
            }
        }

        internal static void ResetAll()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_DelayedDestroys.Clear();
            s_Scenes.Clear();
            s_Building = false;
            s_InFrame = false;
            s_Loading = false;
            s_LoadedLevel = -1;
            s_HasQuit = false;
            s_PendingScene = -1;
            s_PendingQuit = false;
            s_FrameCount = 0;
            s_MouseTarget = null;
            s_Time = 0;
            s_Realtime = 0;
            s_DeltaTime = 0f;
            s_TimeScale = 1f;
            Physics.ResetContacts();
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            MethodInfo exact = null, none = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argCount && exact == null) exact = m;
                    else if (n == 0 && none == null) none = m;
                }
            }
            found = exact ?? none;
            s_Methods[key] = found;
            return found;
        }

        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null) return null;
            return Call(mb, m, m.GetParameters().Length == 0 ? null : args);
        }

        static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                LogException(e);
            }
            return null;
        }

        internal static void LogException(Exception e)
        {
            Debug.Write(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace, true);
        }

        internal static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed && mb.m_Awoken) Send(mb, message, args);
            }
        }

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Awoken && mb.m_GameObject.activeInHierarchy && IsLive(mb.m_GameObject))
                {
                    Send(mb, message, args);
                }
            }
        }

        // ---- lifecycle ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.m_Destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.transform is RectTransform)) ReplaceTransform(go);
                return type.IsInstanceOfType(go.transform) ? go.transform : null;
            }
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type.Name);
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && !req.m_Type0.IsAbstract && go.GetComponent(req.m_Type0) == null)
                {
                    AddComponent(go, req.m_Type0);
                }
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
            c.m_GameObject = go;
            go.m_Components.Add(c);
            c.OnCreated();
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                s_Behaviours.Add(mb);
                UpdateBehaviour(mb);
            }
            return c;
        }

        static void ReplaceTransform(GameObject go)
        {
            Transform old = go.transform;
            RectTransform rt = (RectTransform)Activator.CreateInstance(typeof(RectTransform), true);
            rt.m_GameObject = go;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            rt.m_Children = old.m_Children;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (Transform child in rt.m_Children) child.m_Parent = rt;
            go.m_Components[0] = rt;
            old.m_Destroyed = true;
        }

        // Awake, OnEnable and OnDisable for every behaviour in the hierarchy under go.
        internal static void UpdateState(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) UpdateBehaviour(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                UpdateState(child.m_GameObject);
            }
        }

        internal static void UpdateBehaviour(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || s_Building) return;
            GameObject go = mb.m_GameObject;
            if (go == null || !IsLive(go)) return;
            bool active = go.activeInHierarchy;
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
                if (mb.m_Destroyed) return;
                active = go.activeInHierarchy;
            }
            bool on = active && mb.m_Enabled && mb.m_Awoken;
            if (on && !mb.m_EnableSent)
            {
                mb.m_EnableSent = true;
                // A behaviour joins the update order when it is enabled: the last enabled updates last.
                s_Behaviours.Remove(mb);
                s_Behaviours.Add(mb);
                Send(mb, "OnEnable");
            }
            else if (!on && mb.m_EnableSent)
            {
                mb.m_EnableSent = false;
                Send(mb, "OnDisable");
            }
            if (!go.activeInHierarchy) StopCoroutines(mb, c => true);
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started || !mb.m_EnableSent || mb.m_Destroyed) continue;
                    mb.m_Started = true;
                    any = true;
                    IEnumerator routine = Send(mb, "Start") as IEnumerator;
                    if (routine != null) StartCoroutine(mb, routine, "Start");
                }
            }
        }

        static void RunUpdates(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_EnableSent && !mb.m_Destroyed) Send(mb, message);
            }
        }

        // ---- the frame ----

        internal static void Frame()
        {
            if (s_HasQuit) return;
            s_InFrame = true;
            FlushDestroys();
            s_FrameCount++;
            s_DeltaTime = Step * s_TimeScale;
            s_Time += s_DeltaTime;
            s_Realtime += Step;
            Input.BeginFrame();
            SendMouseEvents();
            RunStarts();
            // Physics runs once per frame with the scaled frame time, and Frame sends no
            // FixedUpdate. Unity steps physics at Time.fixedDeltaTime, possibly several times per
            // frame, and calls FixedUpdate before each step.
            Physics.Simulate(s_DeltaTime);
            RunUpdates("Update");
            RunInvokes();
            ResumeCoroutines(false);
            RunUpdates("LateUpdate");
            ResumeCoroutines(true);
            FlushDestroys();
            s_InFrame = false;
            if (s_PendingScene >= 0)
            {
                int index = s_PendingScene;
                s_PendingScene = -1;
                DoLoad(index);
            }
            if (s_PendingQuit) DoQuit();
        }

        // OnMouseUp goes to the object whose collider was under the mouse (seen from Camera.main)
        // when the button went down.
        static GameObject s_MouseTarget;

        /// <summary>
        /// Only OnMouseUp is sent. Unity also sends OnMouseDown, OnMouseDrag, OnMouseUpAsButton and
        /// the enter, over and exit messages.
        /// </summary>
        static void SendMouseEvents()
        {
            if (Input.GetMouseButtonDown(0))
            {
                s_MouseTarget = null;
                Camera cam = Camera.main;
                RaycastHit hit;
                if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit)) s_MouseTarget = hit.collider.gameObject;
            }
            if (Input.GetMouseButtonUp(0) && s_MouseTarget != null)
            {
                GameObject target = s_MouseTarget;
                s_MouseTarget = null;
                SendToObject(target, "OnMouseUp");
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            GameObject go = obj is Component ? ((Component)obj).m_GameObject : obj as GameObject;
            if (go != null && !IsLive(go))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (t > 0f) s_DelayedDestroys.Add(new KeyValuePair<Object, double>(obj, s_Time + t));
            else if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
        }

        static void FlushDestroys()
        {
            for (int i = s_DelayedDestroys.Count - 1; i >= 0; i--)
            {
                if (s_DelayedDestroys[i].Value <= s_Time + 1e-6)
                {
                    s_DestroyQueue.Add(s_DelayedDestroys[i].Key);
                    s_DelayedDestroys.RemoveAt(i);
                }
            }
            while (s_DestroyQueue.Count > 0)
            {
                Object o = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            Compact();
        }

        static void Compact()
        {
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Invokes.RemoveAll(e => e.Cancelled || e.Owner.m_Destroyed);
        }

        static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Component c = o as Component;
            if (c != null)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    if (mb.m_EnableSent)
                    {
                        mb.m_EnableSent = false;
                        Send(mb, "OnDisable");
                    }
                    if (mb.m_Awoken) Send(mb, "OnDestroy");
                    Forget(mb);
                }
                c.m_Destroyed = true;
                if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
                return;
            }
            o.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            Subtree(go, all);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_EnableSent && !mb.m_Destroyed)
                    {
                        mb.m_EnableSent = false;
                        Send(mb, "OnDisable");
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_Awoken && !mb.m_Destroyed) Send(mb, "OnDestroy");
                }
            }
            foreach (GameObject g in all)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) Forget(mb);
                }
            }
            Transform parent = go.transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(go.transform);
        }

        static void Subtree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.m_Children.ToArray()) Subtree(child.m_GameObject, all);
        }

        static void Forget(MonoBehaviour mb)
        {
            foreach (Coroutine c in s_Coroutines)
            {
                if (c.m_Owner == mb) c.m_Done = true;
            }
            foreach (InvokeEntry e in s_Invokes)
            {
                if (e.Owner == mb) e.Cancelled = true;
            }
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                // An object that is neither a game object nor a component is copied shallowly, so
                // any arrays, lists and objects it holds are shared with the original. Unity's
                // Instantiate copies such an object's serialized data instead.
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.m_Name = original.name + "(Clone)";
                return copy;
            }
            if (go == null) go = comp.m_GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> originals = new List<Component>();
            GameObject root = CloneObject(go, null, map, originals);
            root.m_Name = go.name + "(Clone)";
            root.transform.m_LocalPosition = go.transform.position;
            root.transform.m_LocalRotation = go.transform.rotation;
            root.transform.m_LocalScale = go.transform.m_LocalScale;
            foreach (Component src in originals)
            {
                Component dst = (Component)map[src];
                CopyFields(src, dst, map);
                Behaviour b = src as Behaviour;
                if (b != null) ((Behaviour)dst).m_Enabled = b.m_Enabled;
                dst.OnCreated();
                if (dst is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)dst);
            }
            UpdateState(root);
            return go == original ? (Object)root : map[comp];
        }

        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> originals)
        {
            Transform st = src.transform;
            Transform t = st is RectTransform ? (Transform)Activator.CreateInstance(typeof(RectTransform), true) : new Transform();
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            RectTransform srt = st as RectTransform;
            if (srt != null)
            {
                RectTransform rt = (RectTransform)t;
                rt.m_AnchorMin = srt.m_AnchorMin;
                rt.m_AnchorMax = srt.m_AnchorMax;
                rt.m_SizeDelta = srt.m_SizeDelta;
                rt.m_Pivot = srt.m_Pivot;
            }
            GameObject g = new GameObject(src.m_Name, false, t);
            g.m_ActiveSelf = src.m_ActiveSelf;
            g.layer = src.layer;
            g.tag = src.tag;
            map[src] = g;
            map[st] = t;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                Component sc = src.m_Components[i];
                if (sc.m_Destroyed) continue;
                Component c = (Component)RuntimeHelpers.GetUninitializedObject(sc.GetType());
                c.m_GameObject = g;
                c.m_Name = string.Empty;
                g.m_Components.Add(c);
                map[sc] = c;
                originals.Add(sc);
            }
            foreach (Transform child in st.m_Children)
            {
                CloneObject(child.m_GameObject, t, map, originals);
            }
            return g;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    // Every declared field of the component's own classes is copied, private ones
                    // without SerializeField and NonSerialized ones included. Unity's Instantiate
                    // copies only serialized fields and leaves the rest as a newly constructed
                    // object has them.
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if ((object)o != null)
            {
                Object c;
                return map.TryGetValue(o, out c) ? c : v;
            }
            Array a = v as Array;
            if (a != null)
            {
                // A multi-dimensional array is cloned shallowly with its elements unremapped.
                // Unity does not serialize such arrays, so its clone would not get this value.
                if (a.Rank != 1) return a.Clone();
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    n.SetValue(Remap(a.GetValue(i), map), i);
                }
                return n;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v) n.Add(Remap(e, map));
                return n;
            }
            Events.UnityEventBase ev = v as Events.UnityEventBase;
            if (ev != null) return ev.Copy();
            AnimationCurve curve = v as AnimationCurve;
            if (curve != null) return new AnimationCurve(curve.keys);
            if (type.IsClass && type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
            {
                // A [Serializable] class is serialized into the clone: a copy, its references remapped.
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Declared)) f.SetValue(copy, Remap(f.GetValue(v), map));
                }
                return copy;
            }
            // Anything else, such as a dictionary or an instance of a class without Serializable,
            // reaches the clone as the same reference the original holds. Unity does not serialize
            // such fields, so its clone would not share them.
            return v;
        }

        // ---- finding ----

        internal static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in LiveObjects())
                {
                    if (go.m_Name == name && go.activeInHierarchy) return go;
                }
                return null;
            }
            bool rootOnly = name.StartsWith("/");
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? string.Empty : path.Substring(slash + 1);
            foreach (GameObject go in LiveObjects())
            {
                if (go.m_Name != first || (rootOnly && go.transform.m_Parent != null)) continue;
                Transform t = rest.Length == 0 ? go.transform : go.transform.Find(rest);
                if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
            }
            return null;
        }

        internal static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed) found.Add(c);
                }
            }
            Array arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }

        internal static IEnumerable<MonoBehaviour> Behaviours() { return s_Behaviours.ToArray(); }

        // ---- scenes and quit ----

        internal static void LoadScene(int index)
        {
            if (index < 0 || index >= s_Scenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            // Outside a frame and outside a load, the scene is built at once, before LoadScene
            // returns. Unity's LoadScene always completes on a later frame.
            if (s_InFrame || s_Loading) s_PendingScene = index;
            else DoLoad(index);
        }

        internal static void LoadScene(string name)
        {
            for (int i = 0; i < s_Scenes.Count; i++)
            {
                if (s_Scenes[i].Key == name)
                {
                    LoadScene(i);
                    return;
                }
            }
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        // Unloads every live object, builds the scene, then sends Awake/OnEnable to what it built.
        // A load or quit asked for meanwhile follows once this load is over.
        static void DoLoad(int index)
        {
            s_Loading = true;
            foreach (GameObject go in LiveObjects())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyGameObject(go);
            }
            s_DestroyQueue.Clear();
            s_DelayedDestroys.Clear();
            s_Objects.RemoveAll(g => g.m_Destroyed || !IsLive(g));
            Compact();
            Physics.ResetContacts();
            s_LoadedLevel = index;
            List<GameObject> before = new List<GameObject>(s_Objects);
            s_Building = true;
            try
            {
                s_Scenes[index].Value();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            finally
            {
                s_Building = false;
            }
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || before.Contains(go)) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) UpdateBehaviour(mb);
                }
            }
            FlushDestroys();
            s_Loading = false;
            if (s_InFrame) return;
            if (s_PendingScene >= 0)
            {
                int next = s_PendingScene;
                s_PendingScene = -1;
                DoLoad(next);
            }
            else if (s_PendingQuit)
            {
                DoQuit();
            }
        }

        internal static void Quit()
        {
            if (s_HasQuit) return;
            if (s_InFrame || s_Loading) s_PendingQuit = true;
            else DoQuit();
        }

        static void DoQuit()
        {
            s_PendingQuit = false;
            if (s_HasQuit) return;
            SendToAll("OnApplicationPause", true);
            SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
            s_HasQuit = true;
        }

        internal static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 axis = Vector3.Cross(from, to);
            float angle = Vector3.Angle(from, to);
            if (axis.sqrMagnitude < 1e-12f)
            {
                if (Vector3.Dot(from, to) >= 0f) return Quaternion.identity;
                axis = Vector3.Cross(from, Mathf.Abs(from.x) < 0.9f ? Vector3.right : Vector3.up);
            }
            return Quaternion.AngleAxis(angle, axis);
        }
    }
}
