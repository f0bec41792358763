// Stand-in for the Unity engine's player loop. Not a Unity API: the host and the tests drive the
// scripts through this class. It keeps the live objects, calls the script messages by name as
// Unity does (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy,
// OnApplicationQuit), runs coroutines and Invoke, destroys at the end of the frame, loads scenes
// from the host's scene table and fills scene content with blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static bool buildingScene, buildingAsset;
        static int deferred;
        internal static readonly List<GameObject> Live = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<Object[]>> resources = new Dictionary<string, Func<Object[]>>();
        static string pendingScene;
        internal static AsyncOperation pendingAsync;

        internal static float time, deltaTime, unscaledTime, unscaledDeltaTime, fixedTime;
        internal static float timeScale = 1;
        internal const float FixedDeltaTime = 0.02f;
        internal static int frameCount;

        /// <summary>The scene that was built last (Application.loadedLevelName).</summary>
        public static string SceneName { get; private set; } = "";
        /// <summary>Every error that Debug.LogError or a script's exception logged, in order.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Where the log goes: (kind, text). Kinds: Log, Warning, Error.</summary>
        public static Action<string, string> LogSink = (kind, text) => Console.Error.WriteLine(kind == "Log" ? text : kind + ": " + text);

        // ---- the host's tables ----

        /// <summary>Adds a scene to the table; its index is the order of addition.</summary>
        public static void AddScene(string name, Action build) { if (!scenes.ContainsKey(name)) sceneOrder.Add(name); scenes[name] = build; }
        public static bool HasScene(string name) => scenes.ContainsKey(name);
        /// <summary>Adds a Resources path; the factory builds the asset the first time it is loaded.</summary>
        public static void AddResource(string path, Func<Object> make) => AddResources(path, () => new[] { make() });
        /// <summary>Adds a Resources path that holds several assets (Resources.LoadAll).</summary>
        public static void AddResources(string path, Func<Object[]> make)
        {
            Object[] made = null;
            resources[path] = () => made ??= make();
        }
        internal static Object[] LoadResources(string path, Type type)
        {
            if (resources.TryGetValue(path, out var f)) return f();
            // An unknown path gives a blank object of the asked type here, while Unity's
            // Resources.Load gives null.
            return new[] { Blank(type ?? typeof(GameObject), path.Substring(path.LastIndexOf('/') + 1)) };
        }

        /// <summary>Builds a prefab: objects made inside <paramref name="build"/> are assets and run no
        /// scripts; the null serialized fields of its scripts are blank placeholders.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            bool was = buildingAsset;
            buildingAsset = true;
            try
            {
                var g = build();
                foreach (var t in g.transform.Subtree().ToArray())
                    foreach (var m in t.gameObject.components.OfType<MonoBehaviour>().ToArray()) Fill(m);
                return g;
            }
            finally { buildingAsset = was; }
        }

        /// <summary>Destroys every object and forgets all state: a fresh engine (tests).</summary>
        public static void Reset()
        {
            foreach (var g in Roots().OrderBy(g => g.keep)) DestroyNow(g);
            Live.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear();
            pendingScene = null; pendingAsync = null; SceneName = ""; Errors.Clear();
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = 0; frameCount = 0; timeScale = 1;
            Input.Clear();
        }

        // ---- scenes ----

        /// <summary>Builds a scene of the table now, as the first scene of the program.</summary>
        public static bool LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
                return false;
            }
            foreach (var g in Roots().Where(g => !g.keep).ToArray()) DestroyNow(g);
            SceneName = name;
            buildingScene = true;
            deferred++;
            var before = new HashSet<GameObject>(Live);
            try { scenes[name](); }
            finally { buildingScene = false; }
            foreach (var g in Live.Where(g => !before.Contains(g)).ToArray())
                foreach (var c in g.components.OfType<MonoBehaviour>().ToArray()) Fill(c);
            deferred--;
            foreach (var g in Roots().Where(g => !before.Contains(g)).ToArray()) Refresh(g);
            return true;
        }
        internal static string SceneAt(int index) => index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : "#" + index;
        internal static int SceneIndex(string name) => sceneOrder.IndexOf(name);
        internal static void RequestScene(string name) => pendingScene = name;

        // ---- objects ----

        internal static void Register(GameObject g) { if (!g.asset) Live.Add(g); }
        /// <summary>The root objects of the scene and those kept across loads, active or not.</summary>
        public static GameObject[] Roots() => Live.Where(g => g.transform.parent == null).ToArray();
        /// <summary>The object at a path of names from a root, active or not; null when there is none.</summary>
        public static GameObject Find(string path)
        {
            string first = path.Split('/')[0];
            foreach (var root in Roots().Where(r => r.name == first))
            {
                var t = path.Length == first.Length ? root.transform : root.transform.FindOnly(path.Substring(first.Length + 1));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        internal static void SetAsset(GameObject g, bool asset)
        {
            foreach (var t in g.transform.Subtree())
            {
                t.gameObject.asset = asset;
                if (asset) { Live.Remove(t.gameObject); behaviours.RemoveAll(b => b.gameObject == t.gameObject); }
                else if (!Live.Contains(t.gameObject)) { Live.Add(t.gameObject); behaviours.AddRange(t.gameObject.components.OfType<MonoBehaviour>()); }
            }
        }

        internal static void Added(Component c)
        {
            if (c.gameObject.asset) return;
            if (c is MonoBehaviour m)
            {
                behaviours.Add(m);
                if (c.gameObject.placeholder) Fill(m);
                if (deferred == 0 && c.gameObject.wasActive) Wake(m);
            }
        }

        /// <summary>A blank placeholder object of scene content.</summary>
        public static GameObject Placeholder(string name, Transform parent)
        {
            var g = new GameObject(name) { inScene = true, placeholder = true };
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }

        /// <summary>A blank asset or scene object standing for a missing one of type <paramref name="type"/>.</summary>
        internal static Object Blank(Type type, string name, Transform parent = null)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return Placeholder(name, parent);
            if (typeof(Transform).IsAssignableFrom(type)) return Placeholder(name, parent).transform;
            if (type.IsAbstract) return null;
            if (typeof(Component).IsAssignableFrom(type)) return Placeholder(name, parent).GetComponent(type);
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        internal static bool IsStandIn(Type t) => t.Assembly == typeof(Engine).Assembly || t.Assembly.GetName().Name == "Plugins";

        static IEnumerable<FieldInfo> Fields(Type t, bool serializedOnly)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!serializedOnly || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly))
                        yield return f;
        }

        static readonly HashSet<(MonoBehaviour, string)> unassigned = new HashSet<(MonoBehaviour, string)>();
        /// <summary>Host: serialized fields that the scene leaves empty; they stay null, as in Unity, instead of
        /// getting placeholders (scripts that look their parts up when a field is null).</summary>
        public static void Unassigned(MonoBehaviour script, params string[] fields)
        {
            foreach (var f in fields) unassigned.Add((script, f));
        }

        /// <summary>Fills the null serialized fields of a scene script with blank placeholders.</summary>
        static void Fill(MonoBehaviour m)
        {
            if (m.GetType().Assembly == typeof(Engine).Assembly) return;
            foreach (var f in Fields(m.GetType(), true))
            {
                if (f.IsDefined(typeof(HideInInspector)) || unassigned.Remove((m, f.Name))) continue;
                var ft = f.FieldType;
                object v = f.GetValue(m);
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    if ((Object)v == null) f.SetValue(m, Blank(ft, f.Name, m.transform));
                }
                else if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                {
                    var a = (Array)v;
                    if (a == null) f.SetValue(m, Array.CreateInstance(ft.GetElementType(), 0));
                    else for (int i = 0; i < a.Length; i++)
                        if ((Object)a.GetValue(i) == null) a.SetValue(Blank(ft.GetElementType(), f.Name + i, m.transform), i);
                }
                else if (v == null && ft.IsArray) f.SetValue(m, Array.CreateInstance(ft.GetElementType(), 0));
                else if (v == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(m, Activator.CreateInstance(ft));
                else if (v == null && ft == typeof(string)) f.SetValue(m, "");
            }
        }

        internal static Object Clone(Object original, Transform parent, bool worldStays, Action<Transform> place)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                // A shallow copy of the writable fields: readonly fields, such as a Material's
                // offset and float tables, start empty in the copy, while Unity's Instantiate
                // copies an asset's whole state.
                foreach (var f in AllFields(original.GetType())) f.SetValue(copy, f.GetValue(original));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            deferred++;
            GameObject root;
            try
            {
                root = CloneTree(source.transform, null, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c && !(c is Transform))
                        foreach (var f in IsStandIn(c.GetType()) ? AllFields(c.GetType()) : Fields(c.GetType(), true))
                            f.SetValue(pair.Value, Remap(f.GetValue(c), map));
                if (parent != null) root.transform.SetParent(parent, worldStays);
                place?.Invoke(root.transform);
            }
            finally { deferred--; }
            Refresh(root);
            return map[original];
        }

        static IEnumerable<FieldInfo> AllFields(Type t) => Fields(t, false).Where(f => !f.IsInitOnly);

        static GameObject CloneTree(Transform src, Transform parent, Dictionary<Object, Object> map)
        {
            var s = src.gameObject;
            var g = new GameObject(s.name) { placeholder = s.placeholder, inScene = s.placeholder, m_active = s.m_active, tag = s.tag, layer = s.layer };
            map[s] = g; map[src] = g.transform;
            if (parent != null) { g.transform.m_parent = parent; parent.children.Add(g.transform); }
            g.transform.localPosition = src.localPosition; g.transform.localRotation = src.localRotation; g.transform.localScale = src.localScale;
            foreach (var c in s.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(d);
                if (c is Behaviour b) ((Behaviour)d).m_enabled = b.m_enabled;
                map[c] = d;
                if (d is MonoBehaviour m) behaviours.Add(m);
            }
            foreach (var child in src.children.ToArray()) CloneTree(child, g.transform, map);
            return g;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a when typeof(Object).IsAssignableFrom(a.GetType().GetElementType()) || a.GetType().GetElementType().IsValueType || a.GetType().GetElementType() == typeof(string):
                    var copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                    return copy;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(Remap(x, map));
                    return list;
                // Other values, such as instances of plain serializable classes and arrays of
                // them, stay shared between original and clone, while Unity's Instantiate gives
                // the clone its own copies.
                default: return v;
            }
        }

        // ---- lifecycle ----

        /// <summary>Brings the script messages of a hierarchy up to date with its active state.</summary>
        internal static void Refresh(GameObject g)
        {
            if (deferred > 0 || g.asset) return;
            foreach (var t in g.transform.Subtree().ToArray())
            {
                var o = t.gameObject;
                bool now = o.activeInHierarchy;
                if (now == o.wasActive) continue;
                o.wasActive = now;
                foreach (var m in o.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!o.activeInHierarchy && now) break;
                    if (now) Wake(m);
                    else Sleep(m);
                }
            }
        }

        static void Wake(MonoBehaviour m)
        {
            if (m.destroyed) return;
            if (!m.awoken) { m.awoken = true; Message(m, "Awake", null); }
            if (m.m_enabled && !m.enabledCalled && m.gameObject.activeInHierarchy && !m.destroyed)
            {
                m.enabledCalled = true;
                Message(m, "OnEnable", null);
            }
        }

        static void Sleep(MonoBehaviour m)
        {
            if (m.enabledCalled) { m.enabledCalled = false; Message(m, "OnDisable", null); }
            StopCoroutines(m);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour m) || deferred > 0 || !m.gameObject.wasActive) return;
            if (m.m_enabled) Wake(m);
            else if (m.enabledCalled) { m.enabledCalled = false; Message(m, "OnDisable", null); }
        }

        internal static void KeepOnLoad(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.gameObject;
            // Marks the root of whatever it is given, so a child keeps its whole hierarchy across
            // loads, while Unity's DontDestroyOnLoad works only on root objects and ignores a
            // child with a warning.
            if (g != null) g.transform.root.gameObject.keep = true;
        }

        internal static void Destroy(Object o, float t)
        {
            if (o == null) return;
            doomed.Add((o, time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var t in g.transform.Subtree().ToArray())
                {
                    var x = t.gameObject;
                    foreach (var m in x.components.OfType<MonoBehaviour>().ToArray()) Unhook(m, x.wasActive);
                    foreach (var c in x.components) c.destroyed = true;
                    x.destroyed = true;
                    Live.Remove(x);
                }
                g.transform.m_parent?.children.Remove(g.transform);
            }
            else if (o is Transform tr) DestroyNow(tr.gameObject);
            else if (o is Component c)
            {
                if (c is MonoBehaviour m) Unhook(m, c.gameObject.wasActive);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void Unhook(MonoBehaviour m, bool active)
        {
            if (active && m.enabledCalled) { m.enabledCalled = false; Message(m, "OnDisable", null); }
            if (m.awoken) Message(m, "OnDestroy", null);
            StopCoroutines(m);
            invokes.RemoveAll(i => i.owner == m);
            behaviours.Remove(m);
            m.destroyed = true;
        }

        static bool Running(MonoBehaviour m) => !m.destroyed && m.awoken && m.m_enabled && m.gameObject.activeInHierarchy;

        /// <summary>Runs one frame of <paramref name="dt"/> seconds.</summary>
        public static void Frame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt; unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
            Input.NextFrame();
            foreach (var m in behaviours.ToArray())
                if (Running(m) && !m.started)
                {
                    m.started = true;
                    if (Call(m, "Start", null, out _) is IEnumerator e) StartCoroutine(m, e, null);
                }
            // No cap on catch-up steps: a long frame runs every missed FixedUpdate, while Unity
            // stops at its maximum allowed timestep. For example, a frame with dt 1 runs 50 steps
            // of 0.02.
            while (fixedTime + FixedDeltaTime <= time)
            {
                fixedTime += FixedDeltaTime;
                Each("FixedUpdate");
            }
            Each("Update");
            foreach (var c in coroutines.ToArray()) if (!c.atEndOfFrame) Resume(c);
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.at > time) continue;
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                Call(i.owner, i.method, null, out _);
            }
            Each("LateUpdate");
            foreach (var c in coroutines.ToArray()) if (c.atEndOfFrame) { c.atEndOfFrame = false; Advance(c); }
            foreach (var d in doomed.ToArray())
                if (d.at <= time) { doomed.Remove(d); DestroyNow(d.obj); }
            if (pendingAsync != null && pendingAsync.allowSceneActivation) { var a = pendingAsync; pendingAsync = null; pendingScene = a.scene; a.Finish(); }
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
        }

        static void Each(string message)
        {
            foreach (var m in behaviours.ToArray())
                if (m.started && Running(m)) Message(m, message, null);
        }

        /// <summary>Closes the program: OnApplicationQuit on every script.</summary>
        public static void Quit()
        {
            // Only OnApplicationQuit is sent here. No object is destroyed, so OnDisable and
            // OnDestroy don't follow, as they do when Unity quits.
            foreach (var m in behaviours.ToArray()) if (!m.destroyed) Message(m, "OnApplicationQuit", null);
        }

        // ---- messages ----

        static MethodInfo Find(Type type, string name, object arg)
        {
            if (methods.TryGetValue((type, name), out var mi)) return mi;
            for (var t = type; t != null && mi == null; t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = mi;
        }

        /// <summary>Calls a script's method by name as SendMessage does; false when it has none.</summary>
        internal static bool Message(MonoBehaviour m, string name, object arg)
        {
            Call(m, name, arg, out bool found);
            return found;
        }

        internal static object Call(MonoBehaviour m, string name, object arg, out bool found)
        {
            var mi = Find(m.GetType(), name, arg);
            found = mi != null;
            if (mi == null) return null;
            var ps = mi.GetParameters();
            try
            {
                return mi.Invoke(m, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var c = new Coroutine { owner = owner, method = method, routine = routine };
            c.stack.Push(routine);
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            if (c.done || !coroutines.Contains(c) || frameCount < c.resumeFrame) return;
            switch (c.waitFor)
            {
                case WaitForSeconds w: if (time < c.until) return; break;
                case WaitForSecondsRealtime r: if (unscaledTime < c.until) return; break;
                case Coroutine inner: if (!inner.done) return; break;
                case CustomYieldInstruction y: if (y.keepWaiting) return; break;
                case AsyncOperation a: if (!a.isDone) return; break;
            }
            Advance(c);
        }

        static void Advance(Coroutine c)
        {
            while (true)
            {
                if (c.done) return;
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                c.waitFor = null;
                c.resumeFrame = frameCount + 1;
                switch (y)
                {
                    case WaitForSeconds w: c.waitFor = w; c.until = time + w.seconds; return;
                    case WaitForSecondsRealtime r: c.waitFor = r; c.until = unscaledTime + r.seconds; return;
                    case WaitForEndOfFrame _: c.atEndOfFrame = true; return;
                    case Coroutine inner: c.waitFor = inner; return;
                    case CustomYieldInstruction ci: c.waitFor = ci; return;
                    case AsyncOperation a: c.waitFor = a; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    default: return;
                }
            }
        }

        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

        internal static void StopCoroutine(MonoBehaviour m, object which)
        {
            foreach (var c in coroutines.Where(c => c.owner == m && (c == which as Coroutine || c.routine == which || (which is string s && c.method == s))).ToArray())
                Finish(c);
        }
        internal static void StopCoroutines(MonoBehaviour m)
        {
            foreach (var c in coroutines.Where(c => c.owner == m).ToArray()) Finish(c);
        }

        class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

        internal static void AddInvoke(MonoBehaviour m, string method, float delay, float repeat)
            => invokes.Add(new Invocation { owner = m, method = method, at = time + Math.Max(0, delay), repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour m, string method) => invokes.RemoveAll(i => i.owner == m && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour m, string method) => invokes.Any(i => i.owner == m && (method == null || i.method == method));
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float until;
        internal int resumeFrame;
        internal bool atEndOfFrame, done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        bool done;
        public bool isDone => done;
        /// <summary>
        /// Progress is 0.9 from the start here, while in Unity it climbs as the scene loads and
        /// holds at 0.9 until activation is allowed.
        /// </summary>
        public float progress => done ? 1f : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
        internal void Finish() => done = true;
    }
}
