// The host's part of a scene file: what Unity's serializer and the inspector give an object
// built in code. Serialized fields (public, or [SerializeField]) that nothing set get Unity's
// defaults (empty strings, new [Serializable] objects, empty lists), and their references get
// blank placeholders: the child of the field's name, a new child object with the component, a
// blank sprite, texture or clip, the scene's single component of that type, or the component
// above it in its own prefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Fills a component's serialized fields the way a scene file would. Placeholder creates
    /// objects, and these are filled in turn. sFilled stops the same component from being filled
    /// twice.
    /// </summary>
    public static class Inspector
    {
        /// <summary>
        /// DeclaredOnly matters because Fill walks each base type itself, so each field is seen
        /// once. NonPublic lets [SerializeField] private fields in.
        /// </summary>
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The scene's components that other objects reference by type (one of each).
        public static readonly Dictionary<Type, Component> Scene = new Dictionary<Type, Component>();

        // Array sizes that differ from the default, by "Type.field" or by "field".
        public static readonly Dictionary<string, int> Counts = new Dictionary<string, int>();
        /// <summary>
        /// An object array that is null or empty gets this many placeholders, unless Counts names
        /// another size.
        /// </summary>
        public const int DefaultCount = 10;

        public static T Add<T>(GameObject go) where T : Component
        {
            T c = go.AddComponent<T>();
            // Registers c as the scene's component of type T, replacing any earlier one. It is
            // keyed by exactly T.
            Scene[typeof(T)] = c;
            return c;
        }

        /// <summary>
        /// Adds a RectTransform under UI parents. SetParent with false keeps the zero local pose,
        /// so the child sits at its parent's position.
        /// </summary>
        public static GameObject Child(Transform parent, string name, params Type[] components)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                if (parent is RectTransform)
                {
                    go.AddComponent<RectTransform>();
                }
                go.transform.SetParent(parent, false);
            }
            foreach (Type t in components)
            {
                go.AddComponent(t);
            }
            return go;
        }

        // Fills every component under root that has not been filled yet.
        public static void Fill(GameObject root)
        {
            // Inactive objects are included.
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Fill(mb);
            }
        }

        /// <summary>
        /// Cleared only by Forget.
        /// </summary>
        static readonly HashSet<Component> sFilled = new HashSet<Component>();

        public static void Fill(Component c)
        {
            // Marking the component before filling it means that when placeholders are built and
            // filled recursively, they cannot loop back to it.
            if (!sFilled.Add(c))
            {
                return;
            }
            // Walks from the concrete type upwards and stops at UnityEngine's own base types, so
            // only the game's fields are touched.
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (Serialized(f))
                    {
                        FillField(c, f);
                    }
                }
            }
        }

        /// <summary>
        /// Clears both the set of filled components and the scene registry so a fresh scene starts
        /// empty.
        /// </summary>
        public static void Forget()
        {
            sFilled.Clear();
            Scene.Clear();
        }

        static bool Serialized(FieldInfo f)
        {
            // Readonly, const, [NonSerialized] and delegate fields are never filled.
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static void FillField(Component c, FieldInfo f)
        {
            Type type = f.FieldType;
            // Values already set are left as they are; only null or empty defaults are replaced.
            object value = f.GetValue(c);
            bool hidden = f.IsDefined(typeof(HideInInspector), false);
            if (type == typeof(string))
            {
                if (value == null) f.SetValue(c, string.Empty);
            }
            else if (IsObject(type))
            {
                // Unity's == treats destroyed objects as null as well. [HideInInspector] fields
                // stay null.
                if ((value as Object) == null && !hidden) f.SetValue(c, Placeholder(c, f.Name, type));
            }
            else if (type.IsArray)
            {
                Array array = value as Array;
                Type element = type.GetElementType();
                // A null array is always replaced. An empty one is refilled only if it holds
                // objects and is not hidden. Hidden arrays and value-type arrays become length 0.
                // For example, ChallengesUIMAnager._BGs with a count of 15 gets "_BGs0" to
                // "_BGs14".
                if (array == null || (array.Length == 0 && IsObject(element) && !hidden))
                {
                    int n = IsObject(element) && !hidden ? Count(c, f) : 0;
                    array = Array.CreateInstance(element, n);
                    for (int i = 0; i < n; i++) array.SetValue(Placeholder(c, f.Name + i, element), i);
                    f.SetValue(c, array);
                }
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (value == null) f.SetValue(c, Activator.CreateInstance(type));
            }
            else if (type.IsClass && value == null && (type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(Object).Assembly))
            {
                // Without a parameterless constructor, the object is created with no constructor
                // run at all.
                f.SetValue(c, type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type));
            }
        }

        static bool IsObject(Type t) { return typeof(Object).IsAssignableFrom(t); }

        static int Count(Component c, FieldInfo f)
        {
            int n;
            // "Type.field" is checked before plain "field"; the type name has no namespace.
            if (Counts.TryGetValue(c.GetType().Name + "." + f.Name, out n) || Counts.TryGetValue(f.Name, out n)) return n;
            return DefaultCount;
        }

        static Object Placeholder(Component owner, string name, Type type)
        {
            // A child of that name, such as a screen's button, is what the field points at.
            Transform named = owner.transform.Find(name);
            // For array elements the name carries the index, so "_Dots3" picks up an existing
            // child named "_Dots3".
            if (named != null && (type == typeof(GameObject) || FindOn(named.gameObject, type) != null))
            {
                return type == typeof(GameObject) ? (Object)named.gameObject : FindOn(named.gameObject, type);
            }
            if (type == typeof(GameObject)) return Child(owner.transform, name);
            if (type == typeof(Transform) || type == typeof(RectTransform)) return Child(owner.transform, name, type).transform;
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1);
            if (type == typeof(AudioClip)) return AudioClip.Create(name, 1, 1, 44100, false);
            if (type == typeof(PhysicMaterial)) return new PhysicMaterial();
            if (type == typeof(TextAsset)) return new TextAsset(string.Empty);
            // Anything else that is not a component, or is abstract, stays null.
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            if (type.Assembly != typeof(Object).Assembly)
            {
                // The search starts at the owner itself, then moves up through its ancestors,
                // before trying the scene registry.
                for (Transform t = owner.transform; t != null; t = t.parent)
                {
                    Component above = FindOn(t.gameObject, type);
                    if (above != null) return above;
                }
                foreach (KeyValuePair<Type, Component> pair in Scene)
                {
                    if (type.IsAssignableFrom(pair.Key) && pair.Value != null) return pair.Value;
                }
                // Screen managers are never invented; with none found, they stay null.
                if (typeof(GUIItemsManager).IsAssignableFrom(type)) return null;
            }
            GameObject go = Child(owner.transform, name, type);
            Component made = FindOn(go, type);
            // A new game component is filled at once, so its own references get placeholders too.
            if (made is MonoBehaviour) Fill(made);
            return made;
        }

        static Component FindOn(GameObject go, Type type)
        {
            // Only components on go itself count, inactive ones included; the first that fits the
            // type is returned.
            foreach (Component c in go.GetComponentsInChildren<Component>(true))
            {
                if (c.gameObject == go && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
    }
}
