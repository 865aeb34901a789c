// Stand-in for the Unity engine: the members that the game's scripts call, plain, and Engine, the
// host's side of it (a frame loop over one static world). No renderer, sound or device: a played
// sound is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The objects in the world; one the host removes is kept out of it, as a prefab is.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(Object, double)> doomed = new List<(Object, double)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static double now;
        internal static int frame;

        /// <summary>Starts again from an empty world at time 0.</summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            touching.Clear();
            now = 0;
            frame = 0;
        }

        /// <summary>Runs one frame of that length, with that button or key pressed in it.</summary>
        public static void Frame(float deltaTime, string button, KeyCode key)
        {
            frame++;
            now += deltaTime;
            Time.deltaTime = deltaTime;
            Input.button = button;
            Input.key = key;
            foreach (var script in Live<MonoBehaviour>())
            {
                if (script.enabled && !script.started)
                {
                    script.started = true;
                    if (Send(script, "Start") is IEnumerator routine)
                        script.StartCoroutine_Auto(routine);
                }
            }
            // Bodies here only drift at their velocity, with no gravity or collision response,
            // unlike Unity, where a Rigidbody falls under gravity by default.
            foreach (var body in Live<Rigidbody>())
                body.transform.position += body.velocity * deltaTime;
            Touch();
            foreach (var script in Live<MonoBehaviour>())
            {
                if (script.enabled && script.gameObject.active)
                    Send(script, "Update");
            }
            foreach (var routine in routines.ToArray())
            {
                if (!routine.owner || !routine.owner.gameObject.active)
                    routines.Remove(routine);
                else if (routine.Ready())
                    routine.Step();
            }
            routines.RemoveAll(routine => routine.done);
            foreach (var (target, due) in doomed.ToArray())
            {
                if (due <= now + 1e-5)
                {
                    doomed.Remove((target, due));
                    // Only a doomed GameObject is removed here; a component passed to Destroy
                    // stays on its object, unlike Unity, which removes the component.
                    if (target is GameObject gameObject && gameObject)
                        Remove(gameObject);
                }
            }
        }

        internal static List<T> Live<T>() where T : Component
        {
            var found = new List<T>();
            foreach (var gameObject in objects)
            {
                if (gameObject.active)
                    found.AddRange(gameObject.components.FindAll(c => c is T).ConvertAll(c => (T)c));
            }
            return found;
        }

        static object Send(Component script, string message, Collider other = null)
        {
            var method = script.GetType().GetMethod(message);
            if (method == null)
                return null;
            var arguments = method.GetParameters().Length == 0 ? null : new object[] { other };
            return method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        // Sends OnTriggerEnter and OnTriggerExit to every script of both objects when two active
        // colliders begin or stop overlapping.
        static void Touch()
        {
            var colliders = Live<Collider>();
            var overlapping = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Any two overlapping active colliders count here, unlike Unity, which sends
                    // trigger messages only when one collider is a trigger and one of the objects
                    // has a Rigidbody.
                    if (colliders[i].Overlaps(colliders[j]))
                        overlapping.Add((colliders[i], colliders[j]));
                }
            }
            foreach (var pair in touching)
            {
                if (!overlapping.Contains(pair) && colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2))
                    Tell(pair, "OnTriggerExit");
            }
            foreach (var pair in overlapping)
            {
                if (!touching.Contains(pair))
                    Tell(pair, "OnTriggerEnter");
            }
            touching = overlapping;
        }

        static void Tell((Collider, Collider) pair, string message)
        {
            foreach (var script in pair.Item1.gameObject.components.FindAll(c => c is MonoBehaviour))
                Send(script, message, pair.Item2);
            foreach (var script in pair.Item2.gameObject.components.FindAll(c => c is MonoBehaviour))
                Send(script, message, pair.Item1);
        }

        static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (var child in gameObject.transform.children)
                Remove(child.gameObject);
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Gone => destroyed;

        public static implicit operator bool(Object o) => o != null && !o.Gone;

        /// <summary>Destroys the object and its children at the end of the frame, or after t seconds.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.doomed.Add((obj, Engine.now + t));
        }

        /// <summary>A copy of the object with its components and children, at that position.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var component = original as Component;
            var copy = Copy(component != null ? component.gameObject : (GameObject)original);
            copy.transform.position = position;
            return component != null ? copy.GetComponent(component.GetType()) : copy;
        }

        static GameObject Copy(GameObject original)
        {
            var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            copy.transform.position = original.transform.position;
            copy.transform.localEulerAngles = original.transform.localEulerAngles;
            foreach (var component in original.components.GetRange(1, original.components.Count - 1))
            {
                var clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject).transform.parent = copy.transform;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public Light light => GetComponent<Light>();
        public GameObject gameObject => this;

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (var child in transform.children)
                child.gameObject.SetActiveRecursively(state);
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.active && o.name == name);

        /// <summary>
        /// An unknown tag gives null here, unlike Unity, which throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.Find(o => o.active && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();
        public AudioSource audio => GetComponent<AudioSource>();
        public GUITexture guiTexture => GetComponent<GUITexture>();

        internal override bool Gone => gameObject.destroyed;

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 place;
        Transform up;
        /// <summary>
        /// Setting these does not swing the children's positions, unlike Unity, where turning a
        /// parent carries its children round with it; only TransformDirection reads them.
        /// </summary>
        public Vector3 localEulerAngles;

        /// <summary>The position in the world; moving an object moves its children with it.</summary>
        public Vector3 position
        {
            get { return place; }
            set
            {
                var move = value - place;
                place = value;
                foreach (var child in children)
                    child.position += move;
            }
        }

        public Transform parent
        {
            get { return up; }
            set
            {
                up?.children.Remove(this);
                up = value;
                up?.children.Add(this);
            }
        }

        public Vector3 forward => TransformDirection(Vector3.forward);

        /// <summary>Turns the direction by the euler angles of this object and its parents, z, then x, then y.</summary>
        public Vector3 TransformDirection(Vector3 direction)
        {
            for (var t = this; t != null; t = t.up)
            {
                double z = t.localEulerAngles.z * Math.PI / 180, x = t.localEulerAngles.x * Math.PI / 180, y = t.localEulerAngles.y * Math.PI / 180;
                var d = direction;
                d = new Vector3((float)(d.x * Math.Cos(z) - d.y * Math.Sin(z)), (float)(d.x * Math.Sin(z) + d.y * Math.Cos(z)), d.z);
                d = new Vector3(d.x, (float)(d.y * Math.Cos(x) - d.z * Math.Sin(x)), (float)(d.y * Math.Sin(x) + d.z * Math.Cos(x)));
                direction = new Vector3((float)(d.x * Math.Cos(y) + d.z * Math.Sin(y)), d.y, (float)(d.z * Math.Cos(y) - d.x * Math.Sin(y)));
            }
            return direction;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>Runs the routine at once up to its first yield; the frames resume it after that.</summary>
        public Coroutine StartCoroutine_Auto(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            coroutine.Step();
            if (!coroutine.done)
                Engine.routines.Add(coroutine);
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object waiting;
        int frame;
        double since;

        internal void Step()
        {
            done = !routine.MoveNext();
            waiting = routine.Current;
            frame = Engine.frame;
            since = Engine.now;
        }

        internal bool Ready()
        {
            if (waiting is WaitForSeconds wait)
                return Engine.now + 1e-5 >= since + wait.seconds;
            if (waiting is Coroutine other)
                return other.done;
            return Engine.frame > frame;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Collider : Component
    {
        /// <summary>The box's size, centred on its object.</summary>
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(Collider other)
        {
            var gap = transform.position - other.transform.position;
            var reach = (size + other.size) * 0.5f;
            return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y && Math.Abs(gap.z) < reach.z;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>Mass 1 and one physics step of 0.02 s.</summary>
        public void AddForce(Vector3 force)
        {
            velocity += force * 0.02f;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public static class Physics
    {
        /// <summary>The nearest box that the ray enters, leaving out one that the origin is inside.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            var nearest = maxDistance;
            var found = false;
            foreach (var box in Engine.Live<Collider>())
            {
                float[] o = (origin - box.transform.position).Axes(), d = direction.Axes(), half = (box.size * 0.5f).Axes();
                float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
                int face = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (d[i] == 0)
                    {
                        if (Math.Abs(o[i]) >= half[i])
                            leave = float.NegativeInfinity;
                        continue;
                    }
                    float near = (-Math.Sign(d[i]) * half[i] - o[i]) / d[i], far = (Math.Sign(d[i]) * half[i] - o[i]) / d[i];
                    if (near > enter)
                    {
                        enter = near;
                        face = i;
                    }
                    leave = Math.Min(leave, far);
                }
                if (enter > 0 && enter <= leave && enter <= nearest)
                {
                    nearest = enter;
                    found = true;
                    var normal = new float[3];
                    normal[face] = -Math.Sign(d[face]);
                    hitInfo.point = origin + direction * enter;
                    hitInfo.normal = new Vector3(normal[0], normal[1], normal[2]);
                }
            }
            return found;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        internal float[] Axes() => new[] { x, y, z };

        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);

        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        /// <summary>
        /// NextDouble never gives 1, unlike Unity's Random.value, which can return 1 as well as 0.
        /// </summary>
        public static float value => (float)source.NextDouble();
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        None,
        F1,
        F2
    }

    public static class Input
    {
        internal static string button;
        internal static KeyCode key;

        /// <summary>
        /// Any button name is accepted and compared with the pressed one, unlike Unity, which
        /// throws for a button not set up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == button;

        public static bool GetKeyDown(KeyCode code) => code == key;
    }

    public enum WrapMode
    {
        Default,
        Loop
    }

    public class Camera : Behaviour
    {
    }

    public class Light : Behaviour
    {
    }

    public class GUIText : Behaviour
    {
        public string text = string.Empty;
    }

    public class GUITexture : Behaviour
    {
        public Color color;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class Material : Object
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        public bool isPlaying;

        /// <summary>
        /// This only sets the flag: no clip runs, and isPlaying stays true until Stop, unlike
        /// Unity, where it turns false once a non-looping clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            PlayOneShot(clip);
        }

        /// <summary>The stand-in's sound: prints the clip's name.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("(" + clip.name + ")");
        }
    }
}
