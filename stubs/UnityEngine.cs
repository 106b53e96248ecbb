// Stand-in for the Unity engine, which can't be had here. A plain replacement written from the
// mod's calls: GameObjects with components, a fixed-step loop (Engine.Step), Instantiate and
// Destroy, vectors, a placeholder AssetBundle, a little UI and network serialization. Nothing is
// rendered and there is no physics engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Emit(string text, string stack, LogType type) => logMessageReceived?.Invoke(text, stack, type);
    }

    public static class Debug
    {
        /// <summary>
        /// The stub passes an empty stack trace to logMessageReceived, while Unity passes the
        /// captured stack trace for Log, LogWarning and LogError.
        /// </summary>
        public static void Log(object message) => Application.Emit(message?.ToString(), "", LogType.Log);
        public static void LogWarning(object message) => Application.Emit(message?.ToString(), "", LogType.Warning);
        public static void LogError(object message) => Application.Emit(message?.ToString(), "", LogType.Error);
        public static void LogException(Exception e) => Application.Emit(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime = 0.02f;
        public static float fixedTime;
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random();
        public static float value => (float)rng.NextDouble();
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max) => rng.Next(min, max);
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static float Clamp(float v, float min, float max) => v < min ? min : (v > max ? max : v);
        public static int Clamp(int v, int min, int max) => v < min ? min : (v > max ? max : v);
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
        public static float Ceil(float v) => (float)Math.Ceiling(v);
        public static float Floor(float v) => (float)Math.Floor(v);
        public static int CeilToInt(float v) => (int)Math.Ceiling(v);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Abs(float v) => Math.Abs(v);
        public static float Sqrt(float v) => (float)Math.Sqrt(v);
        public static float Pow(float a, float b) => (float)Math.Pow(a, b);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        /// <summary>
        /// Vector2 equality here compares x and y exactly, unlike Unity, where the operator counts
        /// two vectors as equal when their difference has a squared length under about 1e-10.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override bool Equals(object o) => o is Vector2 v && v == this;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() << 2;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => Mathf.Sqrt(sqrMagnitude);
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1f / m) : zero; } }
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Angle(Vector3 a, Vector3 b)
        {
            float d = a.magnitude * b.magnitude;
            return d < 1e-5f ? 0f : (float)Math.Acos(Mathf.Clamp(Dot(a, b) / d, -1f, 1f)) * Mathf.Rad2Deg;
        }
        /// <summary>
        /// A zero normal divides by a zero squared length here and gives NaN components, unlike
        /// Unity, which returns v unchanged when the normal's squared length is below its epsilon.
        /// </summary>
        public static Vector3 ProjectOnPlane(Vector3 v, Vector3 normal) => v - normal * (Dot(v, normal) / normal.sqrMagnitude);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>The rotation that turns +z onto forward (about the shortest arc).</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            // The stub has no up-vector parameter and takes the shortest arc from +z, so roll
            // about the forward axis can differ from Unity, whose LookRotation keeps the result's
            // up as close to world up as it can.
            Vector3 f = forward.normalized;
            if (f == Vector3.zero) return identity;
            float d = Vector3.Dot(Vector3.forward, f);
            if (d < -0.9999f) return new Quaternion(0, 1, 0, 0);
            Vector3 c = Vector3.Cross(Vector3.forward, f);
            var q = new Quaternion(c.x, c.y, c.z, 1f + d);
            float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            return 2f * Vector3.Dot(u, v) * u + (q.w * q.w - Vector3.Dot(u, u)) * v + 2f * q.w * Vector3.Cross(u, v);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
        /// <summary>
        /// The conversion truncates and does not clamp, so 0.999 becomes 254 and values above 1
        /// wrap around, unlike Unity, which clamps each channel to 0..1 and rounds to the nearest
        /// byte.
        /// </summary>
        public static implicit operator Color32(Color c) => new Color32((byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), (byte)(c.a * 255));
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, false);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Engine.Clone(original, null, false);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        /// <summary>Destroyed at the end of the current step, or once t seconds have passed.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.fixedTime + t));
        }
        public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).persistent = true;
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.ToArray().Where(g => g).SelectMany(g => g.components).OfType<T>().Where(c => c).ToArray();
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// The stub only calls the constructor, while Unity's CreateInstance also runs the new
        /// object's Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class Shader : Object { }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool prefab, persistent;
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            this.prefab = prefab;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (!prefab) Engine.objects.Add(this);
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                // A RectTransform takes the Transform's place, as in the engine.
                var rect = new RectTransform { gameObject = this };
                rect.TakePlaceOf(transform);
                components[components.IndexOf(transform)] = rect;
                transform = rect;
                return rect;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            // Only Awake is called here, with no OnEnable, and no Update or LateUpdate is ever
            // called by the stub's loop, unlike Unity, which also sends OnEnable and runs Update
            // every frame.
            if (!prefab) Engine.Call(c, "Awake");
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>() => transform.SelfAndDescendants().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject?.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public Vector3 position
        {
            // World position and rotation ignore every localScale here, unlike Unity, where a
            // parent's scale stretches its children's local positions, so a scaled parent gives
            // different world positions in the stub.
            get => parentTransform ? parentTransform.position + parentTransform.rotation * localPosition : localPosition;
            set => localPosition = parentTransform ? Inverse(parentTransform.rotation) * (value - parentTransform.position) : value;
        }
        public Quaternion rotation
        {
            get => parentTransform ? Multiply(parentTransform.rotation, localRotation) : localRotation;
            set => localRotation = parentTransform ? Multiply(Inverse(parentTransform.rotation), value) : value;
        }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 up => rotation * Vector3.up;

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        /// <summary>A direct child by name; a path with '/' walks down one name at a time.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t?.children.FirstOrDefault(c => c.gameObject.name == part);
            }
            return t;
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in children.ToArray())
                foreach (Transform d in c.SelfAndDescendants()) yield return d;
        }

        internal void TakePlaceOf(Transform old)
        {
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            localScale = old.localScale;
            parentTransform = old.parentTransform;
            if (parentTransform) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            children = old.children;
            foreach (Transform c in children) c.parentTransform = this;
        }

        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        static Quaternion Multiply(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax, sizeDelta, anchoredPosition;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
    }

    public class Renderer : Component
    {
        public Material material;
    }

    /// <summary>No animation is played; it keeps the parameters and the last state asked for.</summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, int> integers = new Dictionary<string, int>();
        public string currentState;
        public void SetInteger(string n, int v) => integers[n] = v;
        public int GetInteger(string n) => integers.TryGetValue(n, out int v) ? v : 0;
        public void Play(string state) => currentState = state;
        public void PlayInFixedTime(string state, int layer) => currentState = state;
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>
        /// Only assets put into the assets dictionary can be found, and any other path gives null,
        /// while Unity loads from the project's Resources folders.
        /// </summary>
        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object o) ? o as T : null;
    }

    /// <summary>
    /// Reads the placeholder bundle: a text file, one asset a line ("sprite NAME", "material NAME",
    /// "prefab NAME: Component, ..." or "prefab NAME = OTHER" for a copy of another prefab), and
    /// under a prefab its children, indented two spaces a level ("NAME: Component, ...").
    /// Components are named by type name; the art itself is blank.
    /// </summary>
    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static AssetBundle LoadFromStream(Stream stream)
        {
            var bundle = new AssetBundle();
            var open = new List<GameObject>();
            using (var reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                    int depth = (line.Length - line.TrimStart().Length) / 2;
                    string text = line.Trim();
                    if (depth == 0)
                    {
                        string kind = text.Substring(0, text.IndexOf(' '));
                        text = text.Substring(kind.Length + 1);
                        open.Clear();
                        if (kind == "sprite") bundle.loaded[text] = new Sprite { name = text };
                        else if (kind == "material") bundle.loaded[text] = new Material { name = text };
                        else if (text.Contains("="))
                        {
                            string[] parts = text.Split('=');
                            GameObject copy = Engine.Clone((GameObject)bundle.loaded[parts[1].Trim()], null, true);
                            copy.name = parts[0].Trim();
                            bundle.loaded[copy.name] = copy;
                        }
                        else
                        {
                            GameObject root = Node(text, null);
                            bundle.loaded[root.name] = root;
                            open.Add(root);
                        }
                        continue;
                    }
                    while (open.Count > depth) open.RemoveAt(open.Count - 1);
                    open.Add(Node(text, open[depth - 1].transform));
                }
            }
            return bundle;
        }

        static GameObject Node(string text, Transform parent)
        {
            string[] parts = text.Split(':');
            var go = new GameObject(parts[0].Trim(), true);
            go.transform.SetParent(parent, false);
            if (parts.Length > 1)
                foreach (string c in parts[1].Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
                    go.AddComponent(Engine.FindType(c) ?? throw new InvalidDataException("unknown component " + c));
            return go;
        }

        public T LoadAsset<T>(string assetName) where T : Object => loaded.TryGetValue(assetName, out Object o) ? o as T : null;
    }

    /// <summary>
    /// The stand-in's own loop, in the engine's order: Awake when a component is added to a live
    /// object (or when its object is instantiated), Start before its first FixedUpdate, FixedUpdate
    /// every fixed step, OnDestroy when destroyed. An exception from one of these is logged and the
    /// loop goes on.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs fixed steps of Time.fixedDeltaTime for the given number of seconds.</summary>
        public static void Step(float seconds)
        {
            int steps = Math.Max(1, (int)Math.Round(seconds / Time.fixedDeltaTime));
            for (int i = 0; i < steps; i++) StepOnce();
        }

        public static void StepOnce()
        {
            // What was destroyed since the last step is gone before this one starts.
            FlushDestroyed();
            Time.deltaTime = Time.fixedDeltaTime;
            var live = objects.ToArray().Where(g => g).SelectMany(g => g.components.ToArray()).OfType<Behaviour>().ToArray();
            foreach (Behaviour b in live)
            {
                if (b && b.enabled && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (Behaviour b in live)
            {
                if (b && b.enabled && b.started) Call(b, "FixedUpdate");
            }
            Time.fixedTime += Time.fixedDeltaTime;
            FlushDestroyed();
        }

        /// <summary>Destroys every live object not kept with DontDestroyOnLoad, as loading a new scene does.</summary>
        public static void ClearScene() => Clear(false);

        /// <summary>A new game: no object is kept and the clock starts again.</summary>
        public static void Reset()
        {
            Clear(true);
            Time.fixedTime = 0f;
        }

        static void Clear(bool all)
        {
            foreach (GameObject g in objects.ToArray()) if (g && !g.transform.parent && (all || !g.persistent)) DestroyNow(g);
            objects.RemoveAll(g => !g);
            destroyQueue.Clear();
        }

        internal static void FlushDestroyed()
        {
            foreach (var pair in destroyQueue.ToArray())
            {
                if (pair.Value <= Time.fixedTime + 1e-4f)
                {
                    destroyQueue.Remove(pair);
                    DestroyNow(pair.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                foreach (Transform t in g.transform.SelfAndDescendants().ToArray())
                {
                    foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                g.transform.parentTransform?.children.Remove(g.transform);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (!c.gameObject.prefab) Call(c, "OnDestroy");
            c.destroyed = true;
        }

        internal static void Call(Component c, string method)
        {
            var key = (c.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));

        /// <summary>
        /// Copies a hierarchy. Each component is made anew (so its non-serialized fields take their
        /// initial values) and gets the original's serialized fields; references that point inside
        /// the copied hierarchy are pointed at the copies.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent, bool asPrefab) where T : Object
        {
            GameObject source = original is GameObject go ? go : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyTree(source, map, pairs, asPrefab);
            copy.name = asPrefab ? source.name : source.name + "(Clone)";
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            if (parent) copy.transform.SetParent(parent, false);
            if (!asPrefab)
                foreach (var pair in pairs) if (!(pair.Value is Transform)) Call(pair.Value, "Awake");
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs, bool asPrefab)
        {
            var copy = new GameObject(source.name, asPrefab);
            if (source.transform is RectTransform) copy.AddComponent<RectTransform>();
            map[source] = copy;
            map[source.transform] = copy.transform;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, copy.transform));
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map, pairs, asPrefab).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType)) continue;
                    if (t == typeof(Behaviour) && f.Name == "started") continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            if (from is Transform a && to is Transform b)
            {
                b.localPosition = a.localPosition;
                b.localRotation = a.localRotation;
                b.localScale = a.localScale;
            }
        }

        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Namespace != "System")
            || (t.IsArray && Serializable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]))
            || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in list) l.Add(Remap(e, map));
                    return l;
            }
            Type type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string || !type.IsValueType || type.Namespace == "UnityEngine") return v;
            object boxed = v;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(boxed, Remap(f.GetValue(boxed), map));
            return boxed;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }
    public class Text : Graphic
    {
        public string text = "";
    }
    public class GraphicRaycaster : Behaviour { }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }
}

namespace UnityEngine.Networking
{
    public struct NetworkInstanceId
    {
        public uint Value;
        public NetworkInstanceId(uint value) { Value = value; }
        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) => a.Value == b.Value;
        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) => a.Value != b.Value;
        public override bool Equals(object o) => o is NetworkInstanceId n && n.Value == Value;
        public override int GetHashCode() => (int)Value;
        public override string ToString() => Value.ToString();
    }

    /// <summary>One machine here, which is both the server and the only client.</summary>
    public class NetworkIdentity : Behaviour
    {
        static uint next;
        public NetworkInstanceId netId { get; private set; }
        /// <summary>
        /// The id comes from a static counter when Awake runs, so the first NetworkIdentity created
        /// gets 1, unlike UNET, where the server assigns netId when the object is spawned.
        /// </summary>
        private void Awake() => netId = new NetworkInstanceId(++next);
    }

    public static class NetworkServer
    {
        /// <summary>
        /// The stub always reports an active server, and Spawn below only writes a log line, while
        /// the real NetworkServer sends the object to connected clients.
        /// </summary>
        public static bool active = true;
        public static void Spawn(GameObject obj) => Debug.Log("[network] spawned " + obj.name);
    }

    public class NetworkWriter
    {
        readonly BinaryWriter writer = new BinaryWriter(new MemoryStream());
        public void Write(int value) => writer.Write(value);
        /// <summary>
        /// The id is written as a fixed four-byte uint, unlike UNET's NetworkWriter, which writes
        /// it in its packed variable-length form; ReadNetworkId below reads the same four bytes, so
        /// the stub's two ends agree with each other but not with the real byte format.
        /// </summary>
        public void Write(NetworkInstanceId value) => writer.Write(value.Value);
        public byte[] ToArray() => ((MemoryStream)writer.BaseStream).ToArray();
    }

    public class NetworkReader
    {
        readonly BinaryReader reader;
        public NetworkReader(byte[] buffer) { reader = new BinaryReader(new MemoryStream(buffer)); }
        public int ReadInt32() => reader.ReadInt32();
        public NetworkInstanceId ReadNetworkId() => new NetworkInstanceId(reader.ReadUInt32());
    }
}
