// A plain stand-in for the Unity engine: objects, components and transforms, as far as the game's
// scripts and the start use them. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.Awake();
            return copy;
        }

        /// <summary>Takes effect at the end of the frame, with the object's children.</summary>
        public static void Destroy(GameObject obj) => Engine.destroyQueue.Add(obj);
        public static void DontDestroyOnLoad(GameObject obj) => obj.kept = true;
        public static T[] FindObjectsOfType<T>() where T : Component =>
            GameObject.live.SelectMany(g => g.components).OfType<T>().ToArray();
        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        /// <summary>The live objects: those of the active scene and those kept by DontDestroyOnLoad.</summary>
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool isLive, kept;
        public Transform transform { get; }

        public GameObject(string name, params Type[] components) : this(name, true, components) { }

        GameObject(string name, bool isLive, Type[] types)
        {
            this.name = name;
            this.isLive = isLive;
            if (isLive) live.Add(this);
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        /// <summary>For the start: a template, as a prefab file holds one; never found, run or unloaded.</summary>
        public static GameObject Prefab(string name, params Type[] components) => new GameObject(name, false, components);

        public static GameObject Find(string name) => live.FirstOrDefault(g => g.name == name);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type));
            if (isLive) c.Send("Awake");
            return c;
        }

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>The object itself first, then its children.</summary>
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c is not null);

        /// <summary>A live copy with its children. Public fields are copied as Unity's serialization
        /// copies them: arrays are copied, references to other objects are kept; the rest starts anew.</summary>
        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name, true, new[] { transform.GetType() });
            copy.transform.parent = parent;
            CopyFields(transform, copy.transform);
            foreach (Component c in components.Skip(1)) CopyFields(c, copy.Attach((Component)Activator.CreateInstance(c.GetType())));
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }

        static void CopyFields(Component from, Component to)
        {
            foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = f.GetValue(from);
                f.SetValue(to, value is Array array ? array.Clone() : value);
            }
        }

        internal void Awake()
        {
            foreach (Component c in components) c.Send("Awake");
            foreach (Transform child in transform.children) child.gameObject.Awake();
        }

        /// <summary>Sends a message by name to every script on the object, private methods too.</summary>
        internal void Send(string message, params object[] args)
        {
            foreach (Component c in components.ToList()) c.Send(message, args);
        }

        internal void Unload()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            live.Remove(this);
            transform.parent?.children.Remove(transform);
            foreach (Transform child in transform.children.ToList()) child.gameObject.Unload();
        }
    }

    public class Component : Object
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool startSent;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();

        internal void Send(string message, params object[] args)
        {
            if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
                messages[(GetType(), message)] = method = GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            method?.Invoke(this, args);
        }
    }

    public class MonoBehaviour : Component { }

    /// <summary>position is the world position: the parent's plus the local offset (scale moves no child).</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        internal bool IsWithin(Transform root) => this == root || parentTransform is not null && parentTransform.IsWithin(root);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
