// Stand-in of the Unity engine for running the game under .NET (not Unity's code):
// Object, Component, Behaviour and GameObject.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public string name
        {
            get => this is Component c && !ReferenceEquals(c.go, null) ? c.go.name : _name;
            set { if (this is Component c && !ReferenceEquals(c.go, null)) c.go.name = value; else _name = value; }
        }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && destroyed);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";
        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static Object Instantiate(Object original) => EngineHost.Clone(original, null);
        public static Object Instantiate(Object original, Transform parent) => EngineHost.Clone(original, parent);
        public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)EngineHost.Clone(original, parent);

        public static void Destroy(Object obj) => EngineHost.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.go;
            // Marks the root of whatever hierarchy the object sits in, so a child keeps its whole
            // tree. Unity only honours DontDestroyOnLoad on root objects and logs a warning for
            // children.
            if (!IsNull(g)) g.transform.root.go.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => EngineHost.FindAll(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = EngineHost.FindAll(type).ToList();
            var arr = (Object[])Array.CreateInstance(type, found.Count);
            for (int i = 0; i < arr.Length; i++) arr[i] = found[i];
            return arr;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.CompareTag(t);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here: changing it runs no OnEnable or OnDisable, unlike Unity, which calls
        /// them when a MonoBehaviour's enabled state changes on an active object.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool active = true, inScene, prefab, keep;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool register, Transform transform = null)
        {
            this.name = name;
            tr = transform ?? new Transform();
            tr.go = this;
            comps.Add(tr);
            if (register) EngineHost.Register(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (ReferenceEquals(tr.parentT, null) || tr.parentT.go.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) EngineHost.AwakeTree(this);
            if (was && !activeInHierarchy) EngineHost.StopTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tr;
            if (typeof(Transform).IsAssignableFrom(type)) return tr.GetType() == type ? tr : tr.ReplaceWith((Transform)Activator.CreateInstance(type, true));
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour mb && inScene && activeInHierarchy) EngineHost.Awake(mb);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

        IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var ch in tr.children.ToArray())
                foreach (var g in ch.go.Tree(includeInactive)) yield return g;
        }
        internal IEnumerable<GameObject> Tree() => Tree(true);
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (var t = tr; !ReferenceEquals(t, null); t = t.parentT)
                if (t.go.activeInHierarchy && t.go.GetComponent<T>() is T found) return found;
            return default;
        }

        public void SendMessage(string methodName) => EngineHost.SendMessage(this, methodName, null, false);
        public void SendMessage(string methodName, object value) => EngineHost.SendMessage(this, methodName, value, true);

        /// <summary>
        /// Matches the whole name only. Unity treats a name containing '/' as a path through the
        /// hierarchy, so "Parent/Child" finds nothing here unless one object is literally named
        /// that.
        /// </summary>
        public static GameObject Find(string name) => EngineHost.Scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// An unknown tag yields an empty array in this stub, while Unity throws a UnityException
        /// for a tag not defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineHost.Scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }
}
