// Stand-in for the Unity engine, not the engine itself: only the members that src/ and the start call,
// doing for them what the engine does. Sound is a line of text naming the clip; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public struct Quaternion
    {
        /// <summary>
        /// Here identity is a field-less default value, while Unity's Quaternion.identity is the
        /// rotation (0,0,0,1).
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// This stub never returns max, unlike Unity, whose float Random.Range can return either
        /// bound.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>
        /// An axis that was never set reads 0 here, while Unity throws ArgumentException for an
        /// axis name not set up in its Input Manager.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process, unlike Unity, which saves PlayerPrefs
        /// across runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static void SetInt(string key, int value) => ints[key] = value;
        public static int GetInt(string key, int defaultValue) => ints.GetValueOrDefault(key, defaultValue);
    }

    public class HideInInspector : Attribute { }

    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, Quaternion.identity);

        /// <summary>An active copy, even of an inactive prefab; its components wake once all are copied.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name, false) { tag = original.tag };
            copy.transform.position = position;
            foreach (var component in original.components.Skip(1))
            {
                var added = copy.Add(component.GetType());
                foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(added, field.GetValue(component));
            }
            copy.SetActive(true);
            return copy;
        }

        /// <summary>
        /// Only whole GameObjects can be destroyed here, since a component argument fails the cast;
        /// Unity's Destroy on a component removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).destroyed = true;
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Live().SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active, destroyed, kept;
        public string tag;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            this.active = active;
            Add(typeof(Transform));
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => o.name == name);

        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy)
                foreach (var component in components.ToList()) component.Wake();
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        internal Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy) component.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the method on each behaviour, handing the value on only where it takes one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method no behaviour has is skipped silently, while Unity's default SendMessage
            // logs an error when there is no receiver.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        bool awake;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name => gameObject.name;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

        internal void Wake()
        {
            if (!awake) { awake = true; Call("Awake"); }
        }

        internal void Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        public Vector3 position, localEulerAngles;
        public void SetParent(Transform p) => parent = p;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Rigidbody2D : Component
    {
        public void MovePosition(Vector2 position) => transform.position = position;
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The empty body sets nothing, while Unity sets the named trigger parameter on the
        /// animator.
        /// </summary>
        public void SetTrigger(string name) { }
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>The speaker's stand-in: each Play or Stop is a line naming the clip.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public void Play() => Console.WriteLine($"sound: {clip.name} pitch {pitch:0.00}");
        public void Stop() => Console.WriteLine($"sound stopped: {clip.name}");
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        /// <summary>The nearest enabled collider whose 1x1 box, centred on its object, the segment meets.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
        {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (var collider in Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled))
            {
                float enter = 0, leave = 1;
                var centre = collider.transform.position;
                // Every collider counts as a 1x1 box at its object's position, whatever its size
                // or offset, while Unity tests the collider's own shape.
                if (Clip(start.x, end.x, centre.x, ref enter, ref leave) && Clip(start.y, end.y, centre.y, ref enter, ref leave) && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = collider;
                }
            }
            return hit;
        }

        // Narrows [enter, leave] to the part of the segment from a to b within half a cell of the centre.
        static bool Clip(float a, float b, float centre, ref float enter, ref float leave)
        {
            float low = centre - 0.5f - a, high = centre + 0.5f - a, d = b - a;
            if (d == 0) return low <= 0 && high >= 0;
            enter = Math.Max(enter, Math.Min(low / d, high / d));
            leave = Math.Min(leave, Math.Max(low / d, high / d));
            return enter <= leave;
        }
    }

    /// <summary>The host's side, which Unity does without a public call: scenes, input and frames.</summary>
    public static class Engine
    {
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour behaviour, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static double time;
        internal static int? sceneToLoad;

        internal static List<GameObject> Live() => objects.Where(o => o.activeInHierarchy).ToList();

        public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;

        /// <summary>Drops what DontDestroyOnLoad did not keep, builds the scene, then tells the kept behaviours.</summary>
        public static void Load(int buildIndex)
        {
            var kept = objects.Where(o => o.kept).ToList();
            objects.Clear();
            objects.AddRange(kept);
            Scenes[buildIndex]();
            foreach (var component in kept.SelectMany(o => o.components).ToList()) component.Call("OnLevelWasLoaded");
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours) behaviour.Call("Update");
            foreach (var invoke in invokes.Where(i => i.due <= time).ToList())
            {
                invokes.Remove(invoke);
                invoke.behaviour.Call(invoke.method);
            }
            objects.RemoveAll(o => o.destroyed);
            if (sceneToLoad is int buildIndex)
            {
                sceneToLoad = null;
                Load(buildIndex);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component { }
}
