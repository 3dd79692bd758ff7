// Stand-in for the Unity engine (UnityEngine), not Unity itself: plain objects, components and their
// lifecycle in Unity's order, coroutines on a simulated frame clock that the host advances
// (Host.Advance), blank Resources placeholders and PlayerPrefs kept in memory or in a file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject can be cloned here: passing a component throws
            // InvalidCastException, whereas Unity clones that component's whole object and returns
            // the copied component.
            GameObject go = (GameObject)(Object)original;
            GameObject clone = go.Clone(parent, worldPositionStays);
            clone.name = go.name + "(Clone)";
            Host.Wake(clone);
            return (T)(Object)clone;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (IsNull(obj)) return;
            // With no delay the object is gone before the caller's next line, whereas Unity waits
            // until the end of the current frame; a component passed here throws at the GameObject
            // cast in DestroyNow, whereas Unity removes just that component.
            if (t > 0) Host.destroyAt.Add(new KeyValuePair<Object, float>(obj, Host.time + t));
            else Host.DestroyNow(obj);
        }

        /// <summary>
        /// A component argument throws at the cast, whereas Unity keeps that component's object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).keep = true;
        }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            // The scene's own objects come before those kept across scenes.
            return Host.objects.Where(g => g.activeInHierarchy).OrderBy(g => g.keep)
                .SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, asset;
        public bool activeSelf { get; private set; }
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            activeSelf = true;
            // Every object gets a RectTransform, even one built from code, whereas Unity gives it
            // a plain Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            if (!asset) Host.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return !asset && !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType) ?? AddComponent(type);
        }

        /// <summary>Adds the component when the object has none: the prefab that would carry it is an engine asset.</summary>
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        /// <summary>
        /// Unlike Unity, inactive children are searched too, the includeInactive overload ignores
        /// its flag, and a miss adds the component to this object instead of giving null.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            Component c = FindInChildren(typeof(T));
            return (T)(object)(c ?? AddComponent(typeof(T)));
        }

        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentInChildren<T>(); }

        Component FindInChildren(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType)
                ?? transform.children.Select(t => t.gameObject.FindInChildren(type)).FirstOrDefault(c => c != null);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Host.WakeComponent(c);
            return c;
        }

        /// <summary>
        /// OnDisable is never sent, neither here nor on destroy, whereas Unity sends it on
        /// deactivation and before OnDestroy; only activation runs Awake and OnEnable.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Host.Wake(this);
        }

        /// <summary>Finds an active object by name, or by a path of names such as "Canvas/Cards".</summary>
        public static GameObject Find(string path)
        {
            // A leading '/' is trimmed, so "/Canvas" also matches a Canvas that has a parent,
            // whereas Unity then matches only root objects.
            string[] names = path.Trim('/').Split('/');
            foreach (GameObject g in Host.objects.ToList())
            {
                if (!g.activeInHierarchy) continue;
                Transform t = g.transform;
                int i = names.Length - 1;
                while (i >= 0 && t != null && t.name == names[i]) { t = t.parent; i--; }
                if (i < 0) return g;
            }
            return null;
        }

        internal GameObject Clone(Transform parent, bool worldPositionStays)
        {
            GameObject clone = new GameObject(name);
            clone.activeSelf = activeSelf;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            ((RectTransform)clone.transform).sizeDelta = ((RectTransform)transform).sizeDelta;
            foreach (Component c in components.Skip(1)) clone.components.Add(c.CloneFor(clone));
            if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
            foreach (Transform child in transform.children) child.gameObject.Clone(clone.transform, false);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal virtual Component CloneFor(GameObject owner)
        {
            // MemberwiseClone copies fields shallowly, so a field pointing into the original's
            // hierarchy, or a list, stays shared with the original; Unity remaps such references
            // to the copies in the clone.
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            if (c is MonoBehaviour m) m.awoken = m.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled sends no OnEnable or OnDisable, unlike Unity's property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = this, routine = routine };
            if (co.Step()) Host.coroutines.Add(co);
            return co;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        object _wait;
        float _resumeAt;

        internal bool Ready
        {
            get
            {
                // Only WaitForSeconds and WaitUntil hold a routine back; any other yielded value,
                // a Coroutine or nested IEnumerator included, resumes it on the next frame,
                // whereas Unity waits for the nested routine to end.
                if (_wait is WaitForSeconds) return Host.time >= _resumeAt;
                if (_wait is WaitUntil w) return w.predicate();
                return true;
            }
        }

        /// <summary>Runs to the next yield; false when the routine has ended.</summary>
        internal bool Step()
        {
            if (!routine.MoveNext()) return false;
            _wait = routine.Current;
            if (_wait is WaitForSeconds s) _resumeAt = Host.time + s.seconds;
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // World position is the parent's position plus the local one, with no scale or
            // rotation applied, whereas Unity applies the parent's full transform.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// Only a direct child with that exact name is found; Unity's Find also accepts paths such
        /// as "a/b".
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            if (parent != null) parent.children.Remove(this);
            parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) position = world;
            if (!was && gameObject.activeInHierarchy) Host.Wake(gameObject);
        }

        public void SetAsFirstSibling() { if (parent != null) { parent.children.Remove(this); parent.children.Insert(0, this); } }
        public void SetAsLastSibling() { if (parent != null) { parent.children.Remove(this); parent.children.Add(this); } }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one { get { return new Vector2(1, 1); } }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public enum HorizontalWrapMode { Wrap, Overflow }

    public class Sprite : Object
    {
        internal Sprite() { }
        public float pixelsPerUnit { get { return 100; } }
    }

    public class AudioClip : Object
    {
        internal AudioClip() { }
        /// <summary>
        /// Always 0, so Play on a clip that does not loop ends at once; Unity gives the clip's real
        /// length.
        /// </summary>
        public float length { get { return 0; } }
    }

    public class AudioSource : Behaviour
    {
        float _until;
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get { return _until > Host.time || (loop && _until >= 0 && clip != null); } }
        public void Play() { _until = Host.time + (clip == null ? 0 : clip.length); }
        public void PlayOneShot(AudioClip c) { _until = Math.Max(_until, Host.time + c.length); }
        public void Stop() { _until = -1; }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public string sortingLayerName;
        public int sortingOrder;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("ERROR: " + message); }
    }

    public static class SystemInfo
    {
        /// <summary>This machine's id.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
        }
    }

    public static class Application
    {
        /// <summary>The game's version, set in its build file (Directory.Build.props).</summary>
        public static string version { get { return typeof(Application).Assembly.GetName().Version.ToString(2); } }
        public static string identifier { get { return "com.example.game"; } }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public static class Random
    {
        static System.Random _random = new System.Random();
        /// <summary>
        /// A seed gives System.Random's sequence, not Unity's, so seeded results repeat only within
        /// this stub.
        /// </summary>
        public static void InitState(int seed) { _random = new System.Random(seed); }
        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }
        /// <summary>
        /// max is excluded here too, whereas Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return (float)(min + (max - min) * _random.NextDouble()); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        /// <summary>A blank placeholder asset named after the path; the same one on every load.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Any path yields an asset and never null, whereas Unity returns null when no asset is
            // at that path.
            string key = typeof(T).Name + ":" + path;
            if (!_loaded.TryGetValue(key, out Object asset))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                asset = typeof(T) == typeof(GameObject) ? new GameObject(name, true) : (Object)Activator.CreateInstance(typeof(T), true);
                asset.name = name;
                _loaded[key] = asset;
            }
            return (T)asset;
        }

        public static Object Load(string path) { return Load<GameObject>(path); }

        /// <summary>One placeholder per file of Resources/folder, in name order.</summary>
        public static T[] LoadAll<T>(string folder) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", folder);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.Ordinal)
                .Select(n => Load<T>(folder + "/" + n)).ToArray();
        }
    }

    /// <summary>
    /// The host's side of the engine (the example and the tests): it advances the frame clock, hears
    /// which scene to build, and can clear everything between tests.
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 1f / 30;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> destroyAt = new List<KeyValuePair<Object, float>>();
        internal static int sceneIndex, pendingScene = -1;
        static readonly Dictionary<string, MethodInfo> _messages = new Dictionary<string, MethodInfo>();

        internal static float time;

        /// <summary>Called with a scene's build index when that scene loads: the host builds its objects.</summary>
        public static Action<int> BuildScene;

        /// <summary>Every live object of the scene, active or not.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed).ToList(); } }

        /// <summary>Runs frames until that much simulated time has passed (one frame at least).</summary>
        public static void Advance(float seconds)
        {
            float end = time + seconds;
            do Frame(); while (time < end - FrameTime / 2);
        }

        /// <summary>
        /// Start is the only per-frame message; Update, LateUpdate and FixedUpdate are never sent,
        /// whereas Unity calls them every frame.
        /// </summary>
        static void Frame()
        {
            time += FrameTime;
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                foreach (GameObject g in objects.ToList()) if (!g.keep && g.transform.parent == null) DestroyNow(g);
                sceneIndex = index;
                if (BuildScene != null) BuildScene(index);
            }
            foreach (MonoBehaviour m in objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>())
            {
                if (m.awoken && !m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy)
                {
                    m.started = true;
                    Send(m, "Start");
                }
            }
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) coroutines.Remove(co);
                else if (co.Ready && !co.Step()) coroutines.Remove(co);
            }
            foreach (KeyValuePair<Object, float> d in destroyAt.ToList())
            {
                if (d.Value <= time) { destroyAt.Remove(d); DestroyNow(d.Key); }
            }
        }

        /// <summary>Destroys every object, kept ones too, and drops every coroutine: a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) if (g.transform.parent == null) DestroyNow(g);
            coroutines.Clear();
            destroyAt.Clear();
            pendingScene = -1;
            sceneIndex = 0;
        }

        internal static void RequestScene(int index) { pendingScene = index; }

        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
            {
                if (!go.activeInHierarchy) return;
                WakeComponent(c);
            }
            foreach (Transform child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void WakeComponent(Component c)
        {
            MonoBehaviour m = c as MonoBehaviour;
            if (m == null || m.destroyed) return;
            if (!m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Send(m, "OnEnable");
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (m.awoken) Send(m, "OnDestroy");
                m.destroyed = true;
            }
            go.transform.SetParent(null, false);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Send(MonoBehaviour target, string message)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + message;
            if (!_messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                _messages[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(target, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>The setting that names the file the prefs are kept in; unset, they live in memory only.</summary>
        public const string FileSetting = "PLAYERPREFS_FILE";

        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store _store = Load();

        static string FilePath { get { return Environment.GetEnvironmentVariable(FileSetting); } }

        static Store Load()
        {
            string path = FilePath;
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return new Store();
            return System.Text.Json.JsonSerializer.Deserialize<Store>(File.ReadAllText(path));
        }

        public static int GetInt(string key, int defaultValue = 0) { return _store.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { _store.Strings.Remove(key); _store.Ints[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return _store.Strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { _store.Ints.Remove(key); _store.Strings[key] = value; }
        public static bool HasKey(string key) { return _store.Ints.ContainsKey(key) || _store.Strings.ContainsKey(key); }
        public static void DeleteAll() { _store = new Store(); }

        /// <summary>
        /// Prefs reach the file only through Save, whereas Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            string path = FilePath;
            if (!string.IsNullOrEmpty(path)) File.WriteAllText(path, System.Text.Json.JsonSerializer.Serialize(_store));
        }
    }
}
