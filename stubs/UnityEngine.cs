// Stand-in for the Unity engine (UnityEngine): the members that the game's scripts and the start
// call, doing their work in plain .NET. Engine, Resources.Add, LayerMask.layerNames and
// PlayerPrefs.all are the stand-in's own, not Unity's: the start and the tests run frames and fill
// the asset table through them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        // A copy of the GameObject with copies of its components.
        public static Object Instantiate(Object original)
        {
            // Unlike Unity, which also clones any Object and the whole child hierarchy, this stub
            // throws on anything but a GameObject. It copies only the object itself, its active
            // flag, its localPosition and shallow copies of its non-Transform components, with no
            // children and no parent.
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.active = source.active;
            copy.transform.localPosition = source.transform.localPosition;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                copy.Attach((Component)c.MemberwiseClone());
            }
            return copy;
        }

        // Done at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Unity's Destroy also takes a single Component and removes just that component. Here
            // the cast throws for anything but a GameObject.
            Engine.destroying.Add((GameObject)obj);
        }

        // The stand-in loads one scene only, so nothing is ever unloaded.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }
    }

    public class GameObject : Object
    {
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            c.awoken = c.started = false;
            components.Add(c);
            Engine.Wake(this);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public void SetActive(bool value)
        {
            active = value;
            Engine.Wake(this);
        }

        public static GameObject Find(string name)
        {
            // Unity treats a name containing '/' as a hierarchy path, but this stub compares whole
            // names only, so such a path finds nothing.
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            // Unity does not send messages to inactive objects. This stub sends to every component
            // whatever the active state, and the Call method below picks the first method with
            // that name and at most one parameter, whatever its parameter type.
            foreach (Component c in components.ToArray())
            {
                received |= Engine.Call(c, methodName, value);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        // Follows a path of child names such as "a/b/c".
        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(this, routine);
        }

        public void StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;

        // The camera whose object is tagged "MainCamera".
        public static Camera main
        {
            // Unity's Camera.main takes only an enabled camera. Here the enabled flag of the
            // camera is not checked, and the first active tagged object wins even if it has no
            // Camera, which gives null.
            get { return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(); }
        }
    }

    public struct LayerMask
    {
        // Unity's built-in layers; a game names the others.
        public static readonly string[] layerNames = new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }
            .Concat(new string[26]).ToArray();
        int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layerNames, layerName);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // A download through HttpClient; a coroutine that yields it waits until it is done.
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task download;
        HttpResponseMessage response;

        public WWW(string url)
        {
            download = Load(url);
        }

        async Task Load(string url)
        {
            try
            {
                response = await client.GetAsync(url);
                bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone { get { return download.IsCompleted; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return new Texture2D(bytes); } }

        public void Dispose()
        {
            if (response != null) response.Dispose();
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Width and height from a PNG's header.
        internal Texture2D(byte[] png) : this(BigEndian(png, 16), BigEndian(png, 20))
        {
        }

        static int BigEndian(byte[] b, int at)
        {
            return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Unity cuts the sprite from the given rect and pivot; this stub ignores both and
            // keeps the whole texture.
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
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
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

        public override string ToString()
        {
            return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("PlayOneShot " + clip.name);
        }
    }

    public struct Touch
    {
    }

    public class Collider : Component
    {
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int RandomRange(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    // Kept in memory.
    public static class PlayerPrefs
    {
        public static readonly Dictionary<string, object> all = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            object v;
            return all.TryGetValue(key, out v) && v is int ? (int)v : 0;
        }

        public static void SetInt(string key, int value)
        {
            all[key] = value;
        }

        public static string GetString(string key)
        {
            object v;
            return all.TryGetValue(key, out v) && v is string ? (string)v : "";
        }

        public static void SetString(string key, string value)
        {
            all[key] = value;
        }

        public static bool HasKey(string key)
        {
            return all.ContainsKey(key);
        }
    }

    // The asset table, filled by the start as the engine's asset database would be.
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            assets.TryGetValue(path, out asset);
            return asset;
        }

        // An asset is no part of the scene.
        public static void Add(string path, GameObject asset)
        {
            Engine.objects.Remove(asset);
            assets[path] = asset;
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            // Unity opens the URL, but here it is only logged.
            Debug.Log("OpenURL " + url);
        }
    }

    public class HideInInspector : Attribute
    {
    }

    // The stand-in's driver, not a Unity API: the scene's objects, and frames run as Unity runs them.
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float waited;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();

        // Runs one frame: Start before a script's first Update, Update, coroutines, then Destroy.
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            MonoBehaviour[] live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour b in live.Where(b => b.enabled && !b.started && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in live.Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy))
            {
                Call(b, "Update");
            }
            foreach (Routine r in routines.ToArray())
            {
                // Unity stops a behaviour's coroutines when its object is destroyed. Remove leaves
                // a destroyed root with active set and no parent, so its coroutines keep running
                // here; only deactivation stops them.
                if (!r.owner.gameObject.activeInHierarchy || (!Waiting(r) && !Advance(r))) routines.Remove(r);
            }
            foreach (GameObject go in destroying.ToArray())
            {
                Remove(go);
            }
            destroying.Clear();
        }

        // Empties the scene and the stored prefs, and lets time run again: a new start of the game.
        public static void Clear()
        {
            objects.Clear();
            destroying.Clear();
            routines.Clear();
            PlayerPrefs.all.Clear();
            Time.timeScale = 1f;
        }

        static void Remove(GameObject go)
        {
            foreach (Transform child in go.transform) Remove(child.gameObject);
            go.transform.parent = null;
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            objects.Remove(go);
        }

        // Awake, once, for the components of an object that is now active, and of its children.
        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.Where(c => !c.awoken).ToArray())
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            foreach (Transform child in go.transform) Wake(child.gameObject);
        }

        // A coroutine runs to its first yield at once.
        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Advance(r)) routines.Add(r);
        }

        static bool Waiting(Routine r)
        {
            WaitForSeconds seconds = r.body.Current as WaitForSeconds;
            if (seconds != null)
            {
                r.waited += Time.deltaTime;
                return r.waited < seconds.seconds;
            }
            WWW www = r.body.Current as WWW;
            return www != null && !www.isDone;
        }

        static bool Advance(Routine r)
        {
            r.waited = 0;
            try
            {
                return r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
        }

        // Calls the target's method of that name, as Unity calls a script's messages; false when it
        // has none.
        internal static bool Call(object target, string methodName, object value = null)
        {
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
            if (m == null) return false;
            ParameterInfo[] p = m.GetParameters();
            if (p.Length == 1 && value != null && p[0].ParameterType.IsEnum) value = Enum.ToObject(p[0].ParameterType, value);
            try
            {
                m.Invoke(target, p.Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }
    }
}
