// A plain stand-in for the Unity engine: objects, components, the frame step, scenes, input and
// time, with only the members that src/ and play/ call. Time runs in fixed frames of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Engine.Clone(original, position, rotation);

        public static void Destroy(GameObject obj, float t = 0) => Engine.destroys.Add((obj, Time.frameCount + Engine.Frames(t)));

        internal virtual Object Copy() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value)
                return;
            var tree = Engine.Tree(this).ToList();
            Engine.routines.RemoveAll(r => tree.Contains(r.owner.gameObject));
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t)
                    return t;
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        // A UI button's or an animation event's message; an object[] value carries several arguments.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.Call(b, methodName, value == null ? new object[0] : value as object[] ?? new[] { value });
            if (!received)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            foreach (var o in Engine.Tree(gameObject))
                if (o.activeInHierarchy && o.GetComponent<T>() is T t)
                    return t;
            return default;
        }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { owner = this, it = routine };
            Engine.routines.Add(r);
            Engine.Resume(r);
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.frameCount + Engine.Frames(time)));

        internal override Object Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        Vector3 worldPosition;
        /// <summary>
        /// Rotation and localScale are plain fields here and do not carry over to children, while
        /// in Unity children turn and scale with their parent.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        // Children follow their parent's moves.
        public Vector3 position
        {
            get => worldPosition;
            set
            {
                var delta = value - worldPosition;
                worldPosition = value;
                foreach (var c in children)
                    c.position += delta;
            }
        }

        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is a fixed 0.02 s here, while Unity's changes from frame to frame.
        /// </summary>
        public static readonly float deltaTime = 0.02f;
        public static int frameCount;
        public static float time => frameCount * deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Quit only raises quitting here and does not close the application, as a Unity player
        /// would.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public enum KeyCode { Space, LeftShift, RightShift }

    // Set by the start: axes stay as held; keys and buttons are down for one frame.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<int> buttonsDown = new HashSet<int>();
        public static Vector3 mousePosition;

        /// <summary>
        /// An axis that has not been set gives 0 here; Unity throws ArgumentException for an axis
        /// that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
    }

    // An orthographic camera on a 1920 x 1080 screen.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / 1080;
            return transform.position + new Vector3((position.x - 960) * unit, (position.y - 540) * unit, position.z);
        }
    }

    // The host's part: the frame step, scene loading and the start's ways into the scene.
    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator it; public int wake; }

        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(MonoBehaviour owner, string method, int due)> invokes = new List<(MonoBehaviour, string, int)>();
        internal static readonly List<(GameObject obj, int due)> destroys = new List<(GameObject, int)>();
        internal static int loading = -1;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static int Frames(float seconds) => (int)Math.Ceiling(seconds / Time.deltaTime - 1e-3);

        public static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        // A prefab lives outside any scene and never runs by itself.
        public static void Prefab(GameObject root)
        {
            foreach (var o in Tree(root))
                objects.Remove(o);
        }

        // Sets a component's field, serialized private ones too, as loading a scene does.
        public static T Set<T>(this T component, string field, object value) where T : Component
        {
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
            return component;
        }

        public static void Load(int buildIndex)
        {
            foreach (var o in objects)
                o.destroyed = true;
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            Physics2D.contacts.Clear();
            loading = -1;
            SceneManagement.SceneManager.activeIndex = buildIndex;
            scenes[buildIndex]();
        }

        public static void Step()
        {
            Time.frameCount++;
            // Awake runs at the next Step after an object is made or instantiated; Unity calls it
            // at once when an active object is created.
            Each(b => !b.awoken && (b.awoken = true), "Awake");
            Each(b => b.enabled && !b.started && (b.started = true), "Start");
            // FixedUpdate runs exactly once per Step here; Unity may run it zero or several times
            // in a frame to keep a fixed timestep.
            Each(b => b.enabled && b.started, "FixedUpdate");
            Physics2D.Simulate();
            Each(b => b.enabled && b.started, "Update");
            foreach (var a in Live().SelectMany(o => o.components.OfType<Animator>()))
                a.Advance();
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && r.wake <= Time.frameCount)
                    Resume(r);
            foreach (var i in invokes.ToList())
                if (i.due <= Time.frameCount && invokes.Remove(i) && !i.owner.gameObject.destroyed)
                    Call(i.owner, i.method);
            foreach (var d in destroys.ToList())
                if (d.due <= Time.frameCount && destroys.Remove(d))
                    foreach (var o in Tree(d.obj))
                    {
                        o.destroyed = true;
                        objects.Remove(o);
                        routines.RemoveAll(r => r.owner.gameObject == o);
                    }
            Input.keysDown.Clear();
            Input.buttonsDown.Clear();
            if (loading >= 0)
                Load(loading);
        }

        internal static List<GameObject> Live() => objects.Where(o => o.activeInHierarchy).ToList();

        static void Each(Func<MonoBehaviour, bool> pick, string message)
        {
            foreach (var b in Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
                if (b.gameObject.activeInHierarchy && pick(b))
                    Call(b, message);
        }

        // Unity finds a script's message methods by name, private ones too.
        internal static bool Call(MonoBehaviour target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
            if (m == null)
                return false;
            var types = m.GetParameters();
            try
            {
                m.Invoke(target, args.Select((a, i) => a is IConvertible ? Convert.ChangeType(a, types[i].ParameterType) : a).ToArray());
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        internal static void Resume(Routine r)
        {
            try
            {
                if (!r.it.MoveNext())
                {
                    routines.Remove(r);
                    return;
                }
            }
            catch (Exception e)
            {
                routines.Remove(r);
                Debug.LogError(e);
                return;
            }
            r.wake = Time.frameCount + (r.it.Current is WaitForSeconds w ? Frames(w.seconds) : 1);
        }

        // Copies the object, its children and their components; references inside the copy point at the copy.
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(original, null, map);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped))
                            f.SetValue(c, mapped);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.SetParent(parent);
            foreach (var c in original.components.Skip(1))
                copy.components.Add((Component)(map[c] = c.Copy()));
            foreach (var child in original.transform.children)
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // A load takes effect at the end of the frame.
    public static class SceneManager
    {
        internal static int activeIndex;

        public static void LoadScene(int sceneBuildIndex) => Engine.loading = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = activeIndex };
    }
}
