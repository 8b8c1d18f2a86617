// Stand-in for the Unity engine's object model (GameObject, Component, Transform, MonoBehaviour),
// its life cycle, coroutines and frame loop. Our own small code, written from what the game calls;
// Engine runs simulated frames, 30 a second, in place of the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) return c;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType(typeof(T)) as T;

        /// <summary>
        /// Gives only the name, while Unity's Object.ToString adds the type in parentheses.
        /// </summary>
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        public Transform transform { get; }
        public string tag = "Untagged";

        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type type in types) AddComponent(type);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (!before && activeInHierarchy) Engine.Activate(this);
            else if (before && !value) Engine.Deactivate(this);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy) Engine.Wake(b);
            return c;
        }

        /// <summary>Calls the method on every script of this object, with the argument when it takes one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no script has is ignored silently here, while Unity by default logs an
            // error when SendMessage finds no receiver.
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = Engine.Method(c.GetType(), methodName);
                if (m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        /// <summary>Finds an object by its path of names from a root, "A/B/C".</summary>
        public static GameObject Find(string path)
        {
            // A name without a slash matches only root objects here, and inactive objects are
            // returned too; Unity's GameObject.Find returns only active objects and finds a plain
            // name at any depth.
            string[] names = path.Split('/', 2);
            GameObject root = Engine.objects.FirstOrDefault(o => o.transform.parent == null && o.name == names[0]);
            if (root == null || names.Length == 1) return root;
            return root.transform.Find(names[1])?.gameObject;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        private Transform _parent;
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;

        public Transform parent { get => _parent; set => SetParent(value); }

        public void SetParent(Transform p)
        {
            // Reparenting here keeps localPosition, so the world position moves, and it calls no
            // OnEnable or OnDisable. Unity's parent setter keeps the world position and updates
            // activation when it changes.
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// A root object always gives 0 here, while Unity gives its index among the scene's roots.
        /// </summary>
        public int GetSiblingIndex() => _parent == null ? 0 : _parent.children.IndexOf(this);

        public Vector3 position
        {
            // Only parent positions are added, so parent scale is ignored as well as rotation,
            // unlike Unity.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        // No rotation is simulated, so directions are the same in every space.
        public Vector3 InverseTransformDirection(Vector3 direction) => direction;

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string n in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == n);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool awoken, live, started;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!gameObject.activeInHierarchy) return;
                if (value) Engine.Wake(this);
                else Engine.Sleep(this, false);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal bool done;
        private object wait;
        private float until;

        internal void Step()
        {
            if (wait is Coroutine c && !c.done) return;
            if (wait is WaitForSeconds && Time.time < until - 0.0001f) return;
            if (!routine.MoveNext()) { done = true; return; }
            wait = routine.Current;
            if (wait is WaitForSeconds w) until = Time.time + w.seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
            => Engine.Start(this, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null), methodName);

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.coroutines)
                if (c.owner == this && c.methodName == methodName) c.done = true;
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime = 1f / Engine.FPS;
    }

    /// <summary>The frame loop: Start, Update and coroutines on simulated time.</summary>
    public static class Engine
    {
        public const int FPS = 30;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static int frame;

        /// <summary>Forgets every object and coroutine and sets the clock to zero.</summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            frame = 0;
            Time.time = 0;
        }

        public static GameObject[] All() => objects.ToArray();

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds * FPS); n > 0; n--) Frame();
        }

        public static void Frame()
        {
            frame++;
            Time.time = frame / (float)FPS;
            List<Behaviour> live = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Behaviour>()).Where(b => b.live).ToList();
            foreach (Behaviour b in live)
                if (!b.started && b.live) { b.started = true; Call(b, "Start"); }
            foreach (Behaviour b in live)
                if (b.live) Call(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done) c.Step();
            coroutines.RemoveAll(c => c.done);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static MethodInfo Method(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (m != null) return m;
            }
            return null;
        }

        internal static void Call(Behaviour b, string name)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null || m.GetParameters().Length > 0) return;
            if (m.Invoke(b, null) is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
        }

        private static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
                for (int j = 0; j < list[i].transform.childCount; j++)
                    if (list[i].transform.GetChild(j).gameObject.activeSelf) list.Add(list[i].transform.GetChild(j).gameObject);
            return list;
        }

        /// <summary>Awake once for the whole subtree first, then OnEnable for each enabled script.</summary>
        internal static void Activate(GameObject go)
        {
            List<Behaviour> all = Subtree(go).SelectMany(o => o.components.OfType<Behaviour>()).ToList();
            foreach (Behaviour b in all)
                if (!b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
            foreach (Behaviour b in all)
                if (b.gameObject.activeInHierarchy) Wake(b);
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (!b.enabled || b.live || !b.gameObject.activeInHierarchy) return;
            b.live = true;
            Call(b, "OnEnable");
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Behaviour b in Subtree(go).SelectMany(o => o.components.OfType<Behaviour>()).ToList())
                Sleep(b, true);
        }

        internal static void Sleep(Behaviour b, bool stopCoroutines)
        {
            if (stopCoroutines)
                foreach (Coroutine c in coroutines)
                    if (c.owner == b) c.done = true;
            if (!b.live) return;
            b.live = false;
            Call(b, "OnDisable");
        }
    }
}
