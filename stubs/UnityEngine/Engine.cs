// Stand-in for the Unity engine (a plain one, not Unity): the object model, script messages,
// coroutines and a player loop that the host steps one frame at a time. No physics, rendering or
// audio; the host says what touched what. Host holds what the real engine does on its own side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Clones a whole GameObject hierarchy; the clone lands in the active scene.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject clone = ((GameObject)(Object)original).Clone();
            clone.name = original.name + "(Clone)";
            clone.transform.localPosition = position;
            clone.transform.localRotation = rotation;
            clone.WakeUp();
            return (T)(Object)clone;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is Component c)
                Host.destroyed.Add(c);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Host.Scene home;
        internal bool prefab, destroyed;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            home = Host.building ?? Host.scenes.FirstOrDefault();
            Host.objects.Add(this);
        }

        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>In a loaded scene and not a prefab: gets messages and is found by Find.</summary>
        internal bool live => !destroyed && !Root.prefab;

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
                WakeUp();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (CanWake && activeInHierarchy)
                Host.Wake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                Host.Call(mb, methodName, value);
        }

        /// <summary>The first active object of a loaded scene with this name.</summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.live && o.activeInHierarchy);

        bool CanWake => live && Root.home != Host.building;

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        /// <summary>Awake, once, for every script of this subtree that is active in the hierarchy.</summary>
        internal void WakeUp()
        {
            if (!CanWake || !activeInHierarchy)
                return;
            foreach (Component c in components.ToArray())
                Host.Wake(c);
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.WakeUp();
        }

        internal GameObject Clone()
        {
            GameObject g = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            g.transform.localPosition = transform.localPosition;
            g.transform.localRotation = transform.localRotation;
            g.transform.localScale = transform.localScale;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                            f.SetValue(copy, f.GetValue(c));
                g.Attach(copy);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Clone().transform.SetParent(g.transform, false);
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        /// <summary>This object or the nearest parent that holds one; active objects only.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && t.gameObject.activeInHierarchy)
                    return c;
            }
            return default(T);
        }

        /// <summary>This object or its children, depth first; active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!gameObject.activeInHierarchy)
                return default(T);
            T c = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (c == null)
                    c = child.GetComponentInChildren<T>();
            return c;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Local position, rotation and scale are kept as set, whatever the flag.</summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        public void Rotate(Vector3 eulers) => localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Host.Routine r = new Host.Routine { owner = this, routine = routine };
            if (Host.Step(r))
                Host.routines.Add(r);
            return new Coroutine();
        }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    /// <summary>The engine's own side: scenes, the player loop and what the host hands the scripts.</summary>
    public static class Host
    {
        internal class Scene { public int buildIndex; }
        internal class Routine { public MonoBehaviour owner; public IEnumerator routine; public double until; public int frame; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Scene> scenes = new List<Scene>();
        internal static readonly List<Component> destroyed = new List<Component>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<int> toLoad = new List<int>();
        internal static readonly List<Scene> toUnload = new List<Scene>();
        internal static Scene building;
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static List<Action> posted = new List<Action>();
        /// <summary>The main thread's context, as Unity's: what is posted to it runs on the next frame.</summary>
        class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Host.Post(() => d(state));
        }
        static readonly SynchronizationContext mainThread = new MainThreadContext();
        static double time;
        static int frameCount;

        /// <summary>Game time of one frame, before Time.timeScale.</summary>
        public static float frameStep = 1f / 60;
        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested;
        /// <summary>The text the last GUI.Label drew.</summary>
        public static string guiText = "";
        /// <summary>What the scripts asked of sounds, particles and animators, in order.</summary>
        public static readonly List<string> played = new List<string>();

        /// <summary>Registers what builds the scene of a build index.</summary>
        public static void RegisterScene(int buildIndex, Action build) => builders[buildIndex] = build;

        /// <summary>Marks an object built in a scene as a prefab: in no scene, no messages.</summary>
        public static void Prefab(GameObject root) => root.prefab = true;

        /// <summary>Sets a field as the scene loader does, [SerializeField] private ones too.</summary>
        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

        /// <summary>The key goes down on the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.down.Add(key);

        /// <summary>A touch, and the mouse it simulates, begins on the next frame.</summary>
        public static void Touch(bool overUI)
        {
            Input.touchList = new[] { new Touch { phase = TouchPhase.Began } };
            Input.mouseDown = true;
            EventSystems.EventSystem.pointerOverUI = overUI;
        }

        /// <summary>Runs on the main thread at the start of the next frame.</summary>
        internal static void Post(Action action)
        {
            lock (posted)
                posted.Add(action);
        }

        public static void Frame()
        {
            frameCount++;
            SynchronizationContext.SetSynchronizationContext(mainThread);
            Time.deltaTime = frameStep * Time.timeScale;
            time += Time.deltaTime;
            foreach (int index in toLoad.ToArray())
                Load(index);
            toLoad.Clear();
            List<Action> due;
            lock (posted)
            {
                due = posted;
                posted = new List<Action>();
            }
            foreach (Action action in due)
                Guard(action);
            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started && b.isActiveAndEnabled))
            {
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started && b.isActiveAndEnabled))
                Call(mb, "Update");
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner.gameObject.live || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (r.frame != frameCount && time >= r.until - 1e-6 && !Step(r))
                    routines.Remove(r);
            }
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.isActiveAndEnabled))
                Call(mb, "OnGUI");
            foreach (Component c in destroyed)
                c.gameObject.components.Remove(c);
            destroyed.Clear();
            foreach (Scene s in toUnload)
            {
                scenes.Remove(s);
                foreach (GameObject o in objects.Where(o => o.Root.home == s).ToList())
                {
                    o.destroyed = true;
                    objects.Remove(o);
                }
            }
            toUnload.Clear();
            Input.down.Clear();
            Input.touchList = new Touch[0];
            Input.mouseDown = false;
            EventSystems.EventSystem.pointerOverUI = false;
        }

        static void Load(int buildIndex)
        {
            building = new Scene { buildIndex = buildIndex };
            scenes.Add(building);
            builders[buildIndex]();
            Scene built = building;
            building = null;
            foreach (GameObject o in objects.Where(o => o.home == built && o.transform.parent == null).ToList())
                o.WakeUp();
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.live && o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
        }

        /// <summary>Calls a script message by name, private ones too, as Unity does.</summary>
        internal static void Call(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == args.Length)
                Guard(() => m.Invoke(mb, args));
        }

        /// <summary>Moves a coroutine to its next yield; false once it has ended.</summary>
        internal static bool Step(Routine r)
        {
            bool more = false;
            Guard(() => more = r.routine.MoveNext());
            r.frame = frameCount;
            r.until = more && r.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
            return more;
        }

        /// <summary>An exception in a script is logged and the frame goes on, as in Unity.</summary>
        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
            }
        }
    }
}
