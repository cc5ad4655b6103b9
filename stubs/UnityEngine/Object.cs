// Stand-in for part of the Unity engine: the object model. Object (with Unity's fake null for
// destroyed objects), Component, Behaviour, MonoBehaviour, GameObject, Transform and RectTransform,
// the attributes and enums the scripts use. Lifecycle messages are sent by Runtime (Runtime.cs).
// A UI object gets a RectTransform as in Unity: new GameObject(name, typeof(RectTransform)), or
// AddComponent<RectTransform>(), which replaces the plain Transform (keeping parent and children).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Mirrors Unity's object model in memory: the equality and bool operators treat a destroyed
    /// object as null, and a GameObject keeps its Transform as the first entry of its component
    /// list. Transform derives world position, rotation and scale by walking up its parent chain.
    /// Creating, destroying, cloning, finding and activating objects are handed to Runtime.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Unity's attribute also has m_Type1 and m_Type2 fields and constructors that take two or
        /// three types. This stub takes one type per attribute.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The menu name is dropped here, while Unity's attribute keeps it.
        /// </summary>
        public AddComponentMenu(string menuName) { }
    }

    /// <summary>
    /// Only a few of Unity's key codes are present, and the values shown match Unity's.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27, Space = 32 }
    public enum Space { World = 0, Self = 1 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    /// <summary>
    /// Unity also has Capsule, Cylinder and Plane, and the values shown match Unity's.
    /// </summary>
    public enum PrimitiveType { Sphere = 0, Cube = 3, Quad = 5 }

    public class Object
    {
        internal string m_Name = string.Empty;
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal static bool IsNull(Object o)
        {
            return (object)o == null || o.m_Destroyed;
        }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public static bool operator ==(Object x, Object y)
        {
            if ((object)x == null) return IsNull(y);
            if ((object)y == null) return IsNull(x);
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if ((object)o == null && other != null) return false;
            return this == o;
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            Runtime.Destroy(obj, t);
        }

        public static Object Instantiate(Object original) { return Runtime.Instantiate(original); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Runtime.Instantiate(original); }

        public static Object[] FindObjectsOfType(Type type) { return Runtime.FindObjectsOfType(type); }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }

        public override string name
        {
            get { return m_GameObject == null ? m_Name : m_GameObject.name; }
            set { if (m_GameObject != null) m_GameObject.name = value; else m_Name = value; }
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        // Called when the engine creates the component (AddComponent or a clone by Instantiate).
        internal virtual void OnCreated() { }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour) Runtime.UpdateBehaviour((MonoBehaviour)this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnableSent;

        public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return Runtime.StartCoroutine(this, methodName, null, false); }
        public Coroutine StartCoroutine(string methodName, object value) { return Runtime.StartCoroutine(this, methodName, value, true); }
        public void StopCoroutine(IEnumerator routine) { Runtime.StopCoroutines(this, c => c.m_Routine == routine); }
        public void StopCoroutine(Coroutine routine) { Runtime.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Runtime.StopCoroutines(this, c => c.m_MethodName == methodName); }
        public void StopAllCoroutines() { Runtime.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Runtime.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Runtime.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Runtime.CancelInvoke(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Asset;
        int m_Layer;

        /// <summary>
        /// Here this is a plain field that accepts any string. In Unity, tag is a property whose
        /// setter throws for a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool asset, Transform transform = null)
        {
            m_Name = name;
            m_Asset = asset;
            Transform tr = transform ?? new Transform();
            tr.m_GameObject = this;
            m_Components.Add(tr);
            Runtime.Register(this);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is stored here. Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                Transform p = transform.m_Parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Runtime.UpdateState(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed) return (T)(object)c;
            }
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
            {
                if (c is T && !c.m_Destroyed) list.Add((T)(object)c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType) { return Runtime.AddComponent(this, componentType); }

        public static GameObject Find(string name) { return Runtime.Find(name); }

        /// <summary>
        /// Unity also adds a MeshFilter holding the primitive's mesh. This stub adds only a
        /// MeshRenderer and, for the three listed types, a collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>();
            switch (type)
            {
                case PrimitiveType.Quad:
                    go.AddComponent<MeshCollider>();
                    break;
                case PrimitiveType.Cube:
                    go.AddComponent<BoxCollider>();
                    break;
                case PrimitiveType.Sphere:
                    go.AddComponent<SphereCollider>();
                    break;
            }
            return go;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Runtime.FromToRotation(Vector3.up, value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Runtime.FromToRotation(Vector3.right, value); }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) { return m_Children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent) return;
            for (Transform p = parent; p != null; p = p.m_Parent)
            {
                if (p == this) return;
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if (parent != null) parent.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Runtime.UpdateState(gameObject);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_Children)
                {
                    if (c.name == part) { next = c; break; }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }

        public void LookAt(Transform target)
        {
            if (target == null) return;
            Vector3 d = target.position - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
    }

    // The anchors are kept as plain values: anchoredPosition is the local position (anchors at the
    // parent's pivot), and offsetMin/offsetMax follow Unity's formulas from sizeDelta and pivot.
    public sealed class RectTransform : Transform
    {
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        RectTransform() { }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                m_SizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                m_SizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }
    }
}
