// Stand-in for the Unity engine's object model: Object (with Unity's "destroyed equals null"),
// GameObject, Component, Behaviour and MonoBehaviour. The lifecycle itself lives in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string m_name;
        internal bool destroyed;

        public string name
        {
            get => this is Component c && c.m_gameObject != null ? c.m_gameObject.name : m_name ?? "";
            set { if (this is Component c && c.m_gameObject != null) c.m_gameObject.name = value; else m_name = value; }
        }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Engine.Clone(original, null, false, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
            => Engine.Clone(original, null, false, t => { t.position = position; t.rotation = rotation; });
        public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, parent, false, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
            => Engine.Clone(original, parent, worldPositionStays, null);

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object obj) => Engine.KeepOnLoad(obj);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            if (type == typeof(GameObject)) return Engine.Live.Where(g => g.activeInHierarchy).ToArray();
            return Engine.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_active = true;
        /// <summary>Scene content: a miss of Transform.Find under it gives a placeholder.</summary>
        internal bool inScene;
        /// <summary>A blank placeholder: also GetComponent of a missing type adds a blank one.</summary>
        internal bool placeholder;
        /// <summary>A prefab or other asset: not in the scene, its scripts do not run.</summary>
        internal bool asset;
        internal bool keep;
        internal bool wasActive;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            asset = Engine.buildingAsset;
            inScene = Engine.buildingScene;
            // A new GameObject gets a RectTransform in this stub, whereas in Unity it gets a plain
            // Transform and only UI objects carry a RectTransform.
            transform = new RectTransform();
            Attach(transform);
            Engine.Register(this);
            Engine.Refresh(this);
            foreach (var t in types) AddComponent(t);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public string tag { get => m_tag; set => m_tag = value; }
        public int layer { get; set; }
        public bool activeSelf => m_active;
        public bool activeInHierarchy => !destroyed && !asset && m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        // Unity 4 shortcut.
        public Collider collider => GetComponent<Collider>();

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            Engine.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            var c = components.FirstOrDefault(x => type.IsInstanceOfType(x) && !x.destroyed);
            // On a placeholder, a miss creates and returns the component, whereas Unity's
            // GetComponent returns null when no component of that type is present.
            if (c == null && placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                c = AddComponent(type);
            return c;
        }
        public T[] GetComponents<T>() => components.Where(x => x is T && !x.destroyed).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool inactive, List<T> list)
        {
            if (!inactive && !t.gameObject.activeInHierarchy) return;
            list.AddRange(t.gameObject.components.Where(x => x is T && !x.destroyed).Cast<T>());
            foreach (var c in t.children.ToArray()) Collect(c, inactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                // The walk up the parents ignores whether each object is active, whereas Unity's
                // GetComponentInParent without arguments skips inactive GameObjects.
                var c = t.gameObject.components.FirstOrDefault(x => x is T && !x.destroyed);
                if (c != null) return (T)(object)c;
            }
            return default;
        }

        public void SendMessage(string method) => SendMessage(method, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, object value) => SendMessage(method, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed) any |= Engine.Message(m, method, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            string first = path.Split('/')[0];
            foreach (var root in Engine.Roots().Where(g => g.activeInHierarchy))
            {
                if (root.name == first)
                {
                    var t = path.Contains('/') ? root.transform.FindOnly(path.Substring(first.Length + 1)) : root.transform;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            if (!path.Contains('/'))
                foreach (var g in Engine.Live.ToArray())
                    if (g.name == path && g.activeInHierarchy) return g;
            // When no active object matches, this stub returns a placeholder created through
            // Engine.Placeholder, whereas Unity's GameObject.Find returns null.
            var ph = Engine.Placeholder(first, null);
            return path.Contains('/') ? ph.transform.Find(path.Substring(first.Length + 1)).gameObject : ph;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>As in Unity, null when no active object carries the tag: a scene's tagged objects are in its table.</summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.Live.FirstOrDefault(x => x.m_tag == tag && x.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.Live.Where(x => x.m_tag == tag && x.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string method) => gameObject.SendMessage(method);
        public void SendMessage(string method, object value) => gameObject.SendMessage(method, value);
        public void SendMessage(string method, object value, SendMessageOptions options) => gameObject.SendMessage(method, value, options);

        // Unity 4 shortcuts.
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; Engine.EnabledChanged(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;


        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var e = (IEnumerator)Engine.Call(this, methodName, value, out bool found);
            if (!found) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Engine.StartCoroutine(this, e, methodName);
        }
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, routine);
        public void StopCoroutine(string methodName) => Engine.StopCoroutine(this, methodName);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    /// <summary>
    /// These attribute constructors drop their arguments, whereas Unity keeps them in public
    /// fields, such as header, tooltip, min and max.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1;
        public RequireComponent(Type type) { m_Type0 = type; }
        public RequireComponent(Type type, Type type2) { m_Type0 = type; m_Type1 = type2; }
    }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
}
