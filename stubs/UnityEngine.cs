// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): not the engine, only the members the
// scripts in src/ call, plus the Engine class through which the console host (host/) loads scenes
// and runs frames. Nothing is rendered; a frame is 1/60 s of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == is the engine's null check; Equals stays by reference
    public class Object
    {
        internal bool destroyed;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Only a GameObject can be copied here, unlike Unity, which also takes a component. Fields
        /// are copied shallowly, so list fields stay shared, and the copy gets no Awake or OnEnable
        /// when it is made.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Clone(original as GameObject);

        static GameObject Clone(GameObject original)
        {
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components)
            {
                var component = (Component)c.MemberwiseClone();
                component.gameObject = copy;
                copy.components.Add(component);
            }
            foreach (var child in original.transform.children) Clone(child.gameObject).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        public string name;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>() where T : class => transform as T ?? components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Awake and OnEnable come later, from LoadLevel or SetActive, unlike Unity, which calls
        /// them inside AddComponent on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            // The engine's serializer hands every public list field an empty list.
            foreach (var field in typeof(T).GetFields())
                if (field.GetValue(component) is null && field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
            components.Add(component);
            return component;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (!Engine.loading) Engine.Refresh(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);
        /// <summary>
        /// Adds the turns to each Euler angle and wraps each result to 0-360, unlike Unity, which
        /// composes rotations as quaternions.
        /// </summary>
        public void Rotate(float x, float y, float z)
        {
            float Wrap(float a) => ((a % 360f) + 360f) % 360f;
            var e = rotation.eulerAngles;
            rotation.eulerAngles = new Vector3(Wrap(e.x + x), Wrap(e.y + y), Wrap(e.z + z));
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enabledNow, started;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer { owner = this, name = methodName, due = Engine.time + time, repeat = repeatRate });
        public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => t.owner == this && t.name == methodName);
        public bool IsInvoking(string methodName) => Engine.timers.Any(t => t.owner == this && t.name == methodName);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName), methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine { owner = this, name = methodName, routine = routine };
            Engine.coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var c in Engine.coroutines.Where(c => c.owner == this && c.name == methodName)) c.stopped = true;
            Engine.coroutines.RemoveAll(c => c.stopped);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal double due;
        internal bool stopped;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    /// <summary>The engine's part: scene loading, the component lifecycle, frames, Invokes and coroutines.</summary>
    public static class Engine
    {
        internal class Timer { public MonoBehaviour owner; public string name; public double due; public float repeat; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loading;
        static long frame;
        static int pendingLevel = -1;
        /// <summary>Builds a level's objects, by index, as the editor's scene files would hold them.</summary>
        public static Action[] levels;

        internal static double time => frame / 60.0;
        public static IEnumerable<GameObject> Objects => objects;

        public static void LoadLevel(int level)
        {
            foreach (var o in objects.Where(o => o.activeSelf && o.transform.parent is null).ToList()) o.SetActive(false);
            // Objects are marked destroyed without OnDestroy, unlike Unity; the only calls sent
            // are the OnDisable calls from hiding the active roots.
            foreach (var o in objects) { o.destroyed = true; o.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); timers.Clear(); coroutines.Clear();
            loading = true;
            levels[level]();
            loading = false;
            foreach (var o in objects.ToList()) Refresh(o, false);
        }

        internal static void RequestLevel(int level) => pendingLevel = level;

        /// <summary>Gives Awake and OnEnable, or OnDisable, to the components of an object whose state changed.</summary>
        internal static void Refresh(GameObject o, bool withChildren = true)
        {
            foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
            {
                bool active = o.activeInHierarchy;
                if (active == b.enabledNow) continue;
                b.enabledNow = active;
                if (active && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
                Call(b, active ? "OnEnable" : "OnDisable");
            }
            if (withChildren) foreach (var child in o.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static object Call(MonoBehaviour b, string method) =>
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);

        internal static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext() || c.stopped) { coroutines.Remove(c); return; }
            // Any yield other than WaitForSeconds, WaitForEndOfFrame and nested coroutines
            // included, resumes on the next frame; Unity resumes WaitForEndOfFrame within the same
            // frame and waits for a nested coroutine to finish.
            c.due = time + Math.Max(c.routine.Current is WaitForSeconds w ? w.seconds : 0, 1e-6);
        }

        /// <summary>One frame: Start where due, Update, then due Invokes and coroutines, then a level asked for.</summary>
        public static void Frame()
        {
            frame++;
            var behaviours = Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours)
            {
                if (b.started || !b.enabledNow) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            foreach (var b in behaviours.Where(b => b.enabledNow)) Call(b, "Update");
            foreach (var t in timers.Where(t => t.due <= time + 1e-9).OrderBy(t => t.due).ToList())
            {
                if (!timers.Contains(t)) continue;
                if (t.repeat < 0) timers.Remove(t); else t.due += t.repeat;
                Call(t.owner, t.name);
            }
            // Coroutines keep running while their object is inactive, unlike Unity, which stops
            // them when the object is deactivated.
            foreach (var c in coroutines.Where(c => c.due <= time + 1e-9).ToList())
                if (!c.stopped && coroutines.Contains(c)) Step(c);
            if (pendingLevel >= 0) { int level = pendingLevel; pendingLevel = -1; LoadLevel(level); }
        }

        public static void Wait(double seconds)
        {
            for (long end = frame + (long)Math.Round(seconds * 60); frame < end;) Frame();
        }
    }

    public static class Application
    {
        /// <summary>
        /// The level loads at the end of the current Frame and nothing is returned, unlike Unity,
        /// which loads over later frames and returns an AsyncOperation.
        /// </summary>
        public static void LoadLevelAsync(int index) => Engine.RequestLevel(index);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one frame, where Unity's follows the real frame time.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Mathf
    {
        /// <summary>The shortest turn from current to target, -180 to 180 degrees.</summary>
        public static float DeltaAngle(float current, float target)
        {
            float d = ((target - current) % 360f + 360f) % 360f;
            return d > 180f ? d - 360f : d;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    /// <summary>Saved settings, kept in a file when one is opened (one "key\ttype\tvalue" a line).</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        public static void Open(string file)
        {
            values.Clear();
            path = file;
            if (file is null || !File.Exists(file)) return;
            foreach (var parts in File.ReadAllLines(file).Select(l => l.Split('\t', 3)))
                values[parts[0]] = parts[1] == "i" ? int.Parse(parts[2]) : parts[1] == "f" ? float.Parse(parts[2]) : (object)parts[2];
        }

        static void Set(string key, object value)
        {
            // Each set rewrites the whole file at once, where Unity writes to disk on Save or at
            // quit.
            values[key] = value;
            if (path is null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Value));
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    }

    /// <summary>Kept as Euler angles in degrees, each from 0 up to 360.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public class AudioSource : Component
    {
        public bool mute;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Plays nothing, and isPlaying stays true from then on, where Unity's turns false when the
        /// clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Debug.Log("Sound: play " + name + (mute ? " (muted)" : ""));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class InputField : Component
    {
        public string text = "";
    }
}
