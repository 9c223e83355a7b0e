// Stand-in for the Unity engine's runtime: the host that owns the scene, the prefab registry and
// the frame loop (Engine), and the static services Time, Debug, Random, PlayerPrefs, Resources,
// RenderSettings, Application, SceneManager and GUILayout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's own part, called by the host program (the example and the tests) only.
    /// </summary>
    public static class Engine
    {
        internal class Pending
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string activeScene = string.Empty;
        static string pendingScene;
        static bool inStep;

        /// <summary>Registers an asset under a Resources path; a GameObject leaves the scene and becomes a prefab.</summary>
        public static void RegisterPrefab(string path, Object asset)
        {
            if (asset is GameObject go)
                roots.Remove(go);
            registered[path] = asset;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        internal static void LoadScene(string name)
        {
            if (inStep)
            {
                pendingScene = name;
                return;
            }
            foreach (var root in roots.ToList())
                Destroy(root);
            invokes.Clear();
            activeScene = name;
            if (scenes.TryGetValue(name, out var build))
                build();
            else
                Debug.LogErrorFormat("Scene '{0}' is not registered", name);
        }

        /// <summary>One frame: Time advances by dt times timeScale, then Awake, Start, FixedUpdate, Update and due Invokes run.</summary>
        public static void Step(float dt = 0.02f)
        {
            // Time's members are plain writable fields here that Step sets each frame; in Unity
            // they are properties, and time and deltaTime cannot be assigned.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += dt;
            inStep = true;
            AwakeAll();
            foreach (var b in Behaviours().Where(Runs).Where(b => !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            AwakeAll();
            // FixedUpdate runs exactly once per Step here and sees the frame's deltaTime; Unity
            // runs it zero or more times per frame on a fixed timestep.
            if (Time.timeScale > 0)
                Run("FixedUpdate");
            // No LateUpdate, OnGUI or coroutine step follows Update in this frame loop, unlike
            // Unity's.
            Run("Update");
            foreach (var p in invokes.Where(p => p.due <= Time.time).ToList())
            {
                if (p.target == null || !Runs(p.target) || !invokes.Remove(p))
                    continue;
                Call(p.target, p.method);
            }
            inStep = false;
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            for (int i = (int)Math.Round(seconds / dt); i > 0; i--)
                Step(dt);
        }

        static void Run(string method)
        {
            foreach (var b in Behaviours().Where(b => b.started).ToList())
                if (Runs(b))
                    Call(b, method);
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void AwakeAll()
        {
            List<MonoBehaviour> waiting;
            while ((waiting = Behaviours().Where(b => !b.awoken && b.gameObject.activeInHierarchy).ToList()).Count > 0)
                foreach (var b in waiting)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            var all = new List<GameObject>();
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                all.Add(go);
                for (int i = go.transform.children.Count - 1; i >= 0; i--)
                    stack.Push(go.transform.children[i].gameObject);
            }
            return all;
        }

        static List<MonoBehaviour> Behaviours() { return SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }

        /// <summary>Calls a method without parameters found on the class or its bases, public or not.</summary>
        internal static void Call(MonoBehaviour target, string name)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = method;
            }
            try
            {
                method?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static Component Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            return c;
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
            {
                if (go.transform.parent != null)
                    go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                foreach (var t in go.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.destroyed = true;
                    foreach (var c in t.gameObject.components)
                        c.destroyed = true;
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
                obj.destroyed = true;
        }

        /// <summary>
        /// Clones a hierarchy with its components. References to objects inside the original point
        /// to their clones; the clone keeps the original's world placement and sits at the scene root.
        /// </summary>
        internal static Object Clone(Object original)
        {
            // The clone's behaviours get Awake only at the next Step here; Unity's Instantiate
            // calls Awake on active objects before it returns.
            var source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var copy = CopyHierarchy(source, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                CopyFields(pair.Key, pair.Value, map, pair.Key.GetType());
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            copy.name = source.name + "(Clone)";
            return map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Skip(1))
            {
                var cc = Attach(copy, (Component)Activator.CreateInstance(c.GetType(), true));
                if (c is Behaviour b)
                    ((Behaviour)cc).enabled = b.enabled;
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CopyHierarchy(child.gameObject, map);
                roots.Remove(childCopy);
                childCopy.transform.SetParentLocal(copy.transform);
            }
            return copy;
        }

        static readonly object Skip = new object();

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, Type type)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        continue;
                    var value = CopyValue(f.GetValue(from), map);
                    if (value != Skip)
                        f.SetValue(to, value);
                }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;
            if (value is Object o)
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            var type = value.GetType();
            if (type.IsValueType || value is string)
                return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    var item = CopyValue(array.GetValue(i), map);
                    if (item == Skip)
                        return Skip;
                    copy.SetValue(item, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    var itemCopy = CopyValue(item, map);
                    if (itemCopy == Skip)
                        return Skip;
                    list.Add(itemCopy);
                }
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
                return CopyObject(value, map, type);
            return Skip;
        }

        static object CopyObject(object value, Dictionary<Object, Object> map, Type type)
        {
            var copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map, type);
            return copy;
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float realtimeSinceStartup;
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed gives the same sequence on every run here; Unity seeds its generator
        /// differently each run.
        /// </summary>
        static readonly System.Random random = new System.Random(1);

        public static int Range(int min, int max) { return random.Next(min, max); }
        /// <summary>
        /// max is never returned here, since NextDouble stays below 1; Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    /// <summary>Saved settings, kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Resources
    {
        /// <summary>What the host registered under path, else a TextAsset from Resources/ beside the program.</summary>
        public static Object Load(string path)
        {
            if (Engine.registered.TryGetValue(path, out var asset))
                return asset;
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            if (file == null)
                return null;
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class Application
    {
        public static bool quitRequested { get; private set; }

        /// <summary>
        /// Quit only sets quitRequested here; Unity ends the player instead and has no such
        /// property.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public static class GUILayout
    {
        /// <summary>
        /// The text goes to the console through Debug.Log here; Unity draws a label, and only
        /// inside OnGUI.
        /// </summary>
        public static void Label(string text) { Debug.Log(text); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Destroys the scene's objects and runs the builder registered for name, after the current frame.</summary>
        public static void LoadScene(string name) { Engine.LoadScene(name); }

        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}
