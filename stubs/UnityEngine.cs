// Stand-in for the Unity engine (UnityEngine), the host that is not rebuilt: only the members that
// the game's scripts and the console start call, with the engine behaviour that the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>A component is removed at once, so GetComponent no longer finds it.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is Component component)
                component.gameObject.components.Remove(component);
            else
                ((GameObject)obj).SetActive(false);
        }

        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            // The scene is a UI canvas, so every transform is a RectTransform.
            transform = new RectTransform { gameObject = this };
            PlayerLoop.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>The first object of that name that is active in the hierarchy, or null.</summary>
        public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public T GetComponent<T>() => transform is T self ? self : components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeInHierarchy)
                PlayerLoop.Wake(component);
            return component;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (activeInHierarchy != was)
                PlayerLoop.Activate(this, !was);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Calls the method of that name, private ones too, once the time has passed,
        /// even if this object has been deactivated meanwhile.</summary>
        public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add((PlayerLoop.time + time, this, methodName));

        /// <summary>Drops this script's pending calls of that method.</summary>
        public void CancelInvoke(string methodName) => PlayerLoop.invokes.RemoveAll(i => i.target == this && i.method == methodName);

        /// <summary>Runs the routine to its first yield now, then one step a frame while this
        /// object stays active.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext() && gameObject.activeInHierarchy)
                PlayerLoop.coroutines.Add((this, routine));
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent = newParent;
            newParent.children.Add(this);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => eulerAngles = eulerAngles + new Vector3(xAngle, yAngle, zAngle);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Input
    {
        /// <summary>Set by the start to the point that the pointer is dragged to.</summary>
        public static Vector3 mousePosition;
    }

    /// <summary>Maps screen to world one to one.</summary>
    public class Camera
    {
        public static Camera main { get; } = new Camera();
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    /// <summary>Keeps its keys in a file, one "key=value" a line, so that they outlive the run.</summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";

        static Dictionary<string, int> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static int GetInt(string key) => Read().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            var keys = Read();
            keys[key] = value;
            File.WriteAllLines(path, keys.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>Prints the address instead of opening a browser.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>From min up to, not including, max.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public class BoxCollider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Prints that the object's sound plays.</summary>
        public void Play() => Console.WriteLine(gameObject.name + " sound plays");
    }

    public class Animator : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute
    {
    }

    /// <summary>
    /// The engine's frame loop, driven by the start: the messages that Unity sends to scripts,
    /// Invoke, coroutines and 2D contacts. The editor-only Reset message is never sent.
    /// </summary>
    public static class PlayerLoop
    {
        public const float frameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(double at, MonoBehaviour target, string method)> invokes = new List<(double, MonoBehaviour, string)>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        internal static double time;

        /// <summary>Forgets every object, timer and contact, as a new run starts.</summary>
        public static void Clear()
        {
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            contacts.Clear();
            time = 0;
        }

        /// <summary>Sends a message to every script of the object that has a method of that name.</summary>
        public static void Send(GameObject target, string message, object argument = null)
        {
            foreach (var script in target.components.OfType<MonoBehaviour>().ToList())
                Call(script, message, argument);
        }

        static void Call(MonoBehaviour script, string message, object argument = null)
        {
            var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Wake(Component component)
        {
            if (!(component is MonoBehaviour script))
                return;
            if (!script.awoken)
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            if (script.enabled)
                Call(script, "OnEnable");
        }

        /// <summary>The object has just become active (or inactive) in the hierarchy, and so have
        /// its children that are active themselves.</summary>
        internal static void Activate(GameObject target, bool active)
        {
            foreach (var component in target.components.ToList())
            {
                if (active)
                    Wake(component);
                else if (component is MonoBehaviour script)
                {
                    if (script.enabled)
                        Call(script, "OnDisable");
                    coroutines.RemoveAll(c => c.owner == script);
                }
            }
            for (int i = 0; i < target.transform.childCount; i++)
            {
                var child = target.transform.GetChild(i).gameObject;
                if (child.activeSelf)
                    Activate(child, active);
            }
        }

        /// <summary>One frame: contacts, Start and Update, due invokes, then one step of each coroutine.</summary>
        public static void Frame()
        {
            Time.deltaTime = frameTime;
            time += frameTime;
            Physics();
            var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();
            foreach (var script in live.Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (var script in live)
                if (script.enabled && script.gameObject.activeInHierarchy)
                    Call(script, "Update");
            var due = invokes.Where(i => i.at <= time + 1e-4).OrderBy(i => i.at).ToList();
            invokes.RemoveAll(due.Contains);
            foreach (var invoke in due)
                Call(invoke.target, invoke.method);
            foreach (var coroutine in coroutines.ToList())
                if (coroutines.Contains(coroutine) && !coroutine.routine.MoveNext())
                    coroutines.Remove(coroutine);
        }

        /// <summary>Enabled, solid boxes on active objects that overlap get OnCollisionStay2D each
        /// frame on both objects; a pair that stops touching gets OnCollisionExit2D.</summary>
        static void Physics()
        {
            var solid = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled && !c.isTrigger).ToList();
            var touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < solid.Count; i++)
                for (int j = i + 1; j < solid.Count; j++)
                    if (Overlap(solid[i], solid[j]))
                        touching.Add((solid[i], solid[j]));
            foreach (var (a, b) in contacts.Where(pair => !touching.Contains(pair)).ToList())
                Touch(a, b, "OnCollisionExit2D");
            foreach (var (a, b) in touching)
                Touch(a, b, "OnCollisionStay2D");
            contacts = touching;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position, sa = a.transform.localScale, sb = b.transform.localScale;
            return Math.Abs(pa.x - pb.x) * 2 < a.size.x * sa.x + b.size.x * sb.x
                && Math.Abs(pa.y - pb.y) * 2 < a.size.y * sa.y + b.size.y * sb.y;
        }

        static void Touch(BoxCollider2D a, BoxCollider2D b, string message)
        {
            if (a.gameObject.activeInHierarchy)
                Send(a.gameObject, message, new Collision2D { gameObject = b.gameObject });
            if (b.gameObject.activeInHierarchy)
                Send(b.gameObject, message, new Collision2D { gameObject = a.gameObject });
        }
    }
}
