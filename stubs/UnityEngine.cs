// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI and UnityEngine.SceneManagement), which
// can't be had here. It holds only the members that the game's scripts, the start in example/ and
// the tests call. It does the engine's part in plain code: objects and components, a player loop
// run one frame at a time in simulated time, coroutines, contacts made by the start, input, scenes
// and resources. Nothing is rendered or played, and physics is not simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // a destroyed object equals null, as in the engine
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        // takes effect at the end of the frame
        public static void Destroy(Object obj) { Engine.doomed.Add(obj); }

        public static void DestroyImmediate(Object obj) { Engine.Kill(obj); }

        /// <summary>
        /// Unity copies the whole hierarchy, points references inside it at the copies and sends
        /// Awake at once; this copies only the object's own components, shallowly, ignores the
        /// rotation, and the copies get Awake and Start in the next frame.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return SceneManager.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Unity sends Awake from AddComponent on an active object at once; here a new behaviour's
        /// Awake waits for the next RunFrame.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            foreach (Type type in components)
                AddComponent(type);
            SceneManager.objects.Add(this);
        }

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Only the flag changes here; no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        // sees active objects only
        public static GameObject Find(string name) { return SceneManager.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this))
                c.done = true;
        }
    }

    // Positions are world positions; a parent's move does not carry its children.
    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Vector3 localEulerAngles;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Only the z angle is used, unlike Unity, which uses the full rotation; at z = 90 this
        /// gives (-1, 0, 0).
        /// </summary>
        public Vector3 up
        {
            get
            {
                double angle = localEulerAngles.z * Math.PI / 180;
                return new Vector3((float)-Math.Sin(angle), (float)Math.Cos(angle), 0);
            }
        }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static Vector2 ClampMagnitude(Vector2 vector, float maxLength)
        {
            return vector.magnitude > maxLength ? vector * (maxLength / vector.magnitude) : vector;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public override bool Equals(object other) { return other is Vector2 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

        // unsigned, in degrees
        public static float Angle(Vector3 from, Vector3 to)
        {
            double cos = (from.x * to.x + from.y * to.y + from.z * to.z) / (from.magnitude * to.magnitude);
            return (float)(Math.Acos(Math.Clamp(cos, -1, 1)) * 180 / Math.PI);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Quaternion
    {
        /// <summary>
        /// This stub's Quaternion holds no values, unlike Unity's identity with w = 1, and
        /// Instantiate ignores any rotation anyway.
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        public static float PingPong(float t, float length)
        {
            t -= (float)Math.Floor(t / (length * 2)) * length * 2;
            return length - Math.Abs(t - length);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }

        // max is excluded
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, fixedDeltaTime = 0.02f;
        internal static double time, unscaledTime;
        internal static int frameCount;
    }

    /// <summary>
    /// Only B and Escape exist here, unlike Unity's full key list, so the key command accepts just
    /// these two names.
    /// </summary>
    public enum KeyCode { B, Escape }

    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        // The start's side: the key is down in the next frame only.
        public static void Press(KeyCode key) { pressed.Add(key); }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }
    }

    public static class Application
    {
        public static bool quitRequested;
        public static bool isPlaying { get { return true; } }

        /// <summary>
        /// Unity ends the player; here only the flag is set, and Program's loops check it before
        /// reading a line or running more frames.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) { return assets.GetValueOrDefault(path); }

        // The scene code's side: an asset is kept out of the scene.
        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject prefab)
                SceneManager.objects.Remove(prefab);
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Goes to standard error here, which keeps standard output for Program's replies; Unity
        /// writes to its console and log.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        // Only impulses are used: the velocity changes at once by force / mass.
        public void AddForce(Vector2 force, ForceMode2D mode) { velocity += force / mass; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1), offset;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
        public Collider2D collider;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class LineRenderer : Component
    {
        public int positionCount;
        Vector3[] positions = new Vector3[0];

        public void SetPositions(Vector3[] positions) { this.positions = positions; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) { integers[name] = value; }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop, isPlaying;
        public float volume = 1;

        /// <summary>
        /// isPlaying is only ever set here and stays true, unlike Unity, where it turns false once
        /// a clip that does not loop has ended.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
    }

    // waits scaled time
    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object wait;
        int frame;
        double until;

        // runs to the next yield
        internal void Step()
        {
            done = !routine.MoveNext();
            wait = routine.Current;
            frame = Time.frameCount;
            if (wait is WaitForSeconds scaled)
                until = Time.time + scaled.seconds;
            else if (wait is WaitForSecondsRealtime realtime)
                until = Time.unscaledTime + realtime.seconds;
        }

        internal bool Ready
        {
            get
            {
                if (wait is WaitForSeconds)
                    return Time.time >= until - 1e-4;
                if (wait is WaitForSecondsRealtime)
                    return Time.unscaledTime >= until - 1e-4;
                if (wait is Coroutine other)
                    return other.done;
                return Time.frameCount > frame;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    // The engine's player loop and physics reports, driven by the start.
    public static class Engine
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<Contact> contacts = new List<Contact>();
        static double fixedTime;

        class Contact
        {
            public Collider2D a, b;
            public Vector2 normal;
            public bool touching;
        }

        // One frame of the given length: a pending scene load, the Awakes still pending, the Starts,
        // FixedUpdate and the contacts for each fixed step of scaled time, Update, the coroutines,
        // then the Destroys.
        public static void RunFrame(float seconds)
        {
            SceneManager.LoadPending();
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += seconds;
            Input.NextFrame();
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                if (Send(b, "Start") is IEnumerator routine)
                    b.StartCoroutine(routine);
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-5; fixedTime -= Time.fixedDeltaTime)
            {
                foreach (MonoBehaviour b in Behaviours())
                    Send(b, "FixedUpdate");
                foreach (Contact c in contacts.ToArray())
                    Step(c);
            }
            foreach (MonoBehaviour b in Behaviours())
                Send(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.Ready)
                    c.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (Object o in doomed.ToArray())
                Kill(o);
            doomed.Clear();
        }

        // Makes the colliders of a and b touch; normal is the contact normal as seen from a.
        public static void Touch(GameObject a, GameObject b, Vector2 normal)
        {
            contacts.Add(new Contact { a = a.GetComponent<Collider2D>(), b = b.GetComponent<Collider2D>(), normal = normal });
        }

        public static void Part(GameObject a, GameObject b)
        {
            foreach (Contact c in contacts.Where(c => c.a.gameObject == a && c.b.gameObject == b).ToList())
            {
                contacts.Remove(c);
                if (c.touching)
                    Report(c, "Exit");
            }
        }

        static void Step(Contact c)
        {
            if (c.a.destroyed || c.b.destroyed)
                contacts.Remove(c);
            else if (c.a.enabled && c.b.enabled)
            {
                if (!c.touching)
                    Report(c, "Enter");
                c.touching = true;
                Report(c, "Stay");
            }
        }

        static void Report(Contact c, string phase)
        {
            bool trigger = c.a.isTrigger || c.b.isTrigger;
            Tell(c.a, c.b, c.normal, trigger, phase);
            // reversed for the other side; 0 - 0 keeps a zero component positive
            Tell(c.b, c.a, Vector2.zero - c.normal, trigger, phase);
        }

        static void Tell(Collider2D self, Collider2D other, Vector2 normal, bool trigger, string phase)
        {
            object argument = trigger ? (object)other
                : new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { normal = normal, collider = other } } };
            foreach (MonoBehaviour b in self.gameObject.GetComponents<MonoBehaviour>().Where(b => b.enabled))
                Send(b, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", argument);
        }

        // the enabled behaviours on active objects
        static List<MonoBehaviour> Behaviours()
        {
            return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();
        }

        // calls a message by name, private or public, as the engine does
        static object Send(MonoBehaviour b, string message, params object[] arguments)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || b.destroyed || !b.gameObject.activeInHierarchy)
                return null;
            return method.Invoke(b, arguments);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform)
                    Kill(child.gameObject);
                g.components.ForEach(c => c.destroyed = true);
                g.transform.parent = null;
                SceneManager.objects.Remove(g);
            }
            else if (o is Component component)
                component.gameObject.components.Remove(component);
            foreach (Coroutine c in coroutines.Where(c => c.owner.destroyed))
                c.done = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public SpriteState spriteState;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        // The start's side: the objects of the current scene, active or not, and the scenes in build
        // order, each built by its code.
        public static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Scene> scenes = new List<Scene>();
        static readonly List<Action> builders = new List<Action>();
        static Scene active;
        static int pending = -1;

        public static void AddScene(string name, Action build)
        {
            scenes.Add(new Scene { name = name, buildIndex = scenes.Count });
            builders.Add(build);
        }

        // takes effect at the start of the next frame
        public static void LoadScene(string name) { pending = scenes.FindIndex(s => s.name == name); }

        public static void LoadScene(int buildIndex) { pending = buildIndex; }

        public static Scene GetActiveScene() { return active; }

        internal static void LoadPending()
        {
            if (pending < 0)
                return;
            foreach (GameObject g in objects.ToArray())
                Engine.Kill(g);
            active = scenes[pending];
            pending = -1;
            builders[active.buildIndex]();
        }
    }
}
