// Stand-in for the Unity engine (namespace UnityEngine), which is a host and is not rebuilt here. It holds only
// the members that the scripts in src/ and the other stand-ins call, plus the frame loop a host runs (Engine).
// There is no physics, rendering or real audio: the host delivers physics messages with SendMessage, a child's
// position follows its parent's without turning with it, and Quaternion only carries Euler angles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        // The engine's null test: a destroyed object tests false and equals null.
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object obj) => (obj as GameObject ?? ((Component)obj).gameObject).kept = true;

        // Copies the object of the original (a GameObject or one of its components) with its components and children.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            // Unity runs Awake of a copied active object during Instantiate and points references
            // inside the copied hierarchy at the copies; here Awake waits for the next
            // Engine.Frame and each component's fields are copied shallowly, so they still point
            // at the original's objects.
            GameObject copy = source.Copy(null);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes: Unity's SetActive also calls OnEnable or OnDisable and wakes a
        /// script activated for the first time, while here SetActive calls no script method and
        /// Awake and Start wait for the next frame.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public T AddComponent<T>() where T : Component, new()
        {
            // In Unity, AddComponent on an active object runs Awake before it returns; here Awake
            // waits for the next Engine.Frame, so fields set right after AddComponent are already
            // in place when Awake runs.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Finds active objects only, as the engine does.
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        // Calls the method, private too, on each script of the object; one that returns IEnumerator runs as a coroutine.
        public void SendMessage(string methodName, object value)
        {
            // A method that no script has is skipped without a message, where Unity's default
            // SendMessage reports an error when nothing receives it.
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(script, methodName, value);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.eulerAngles = transform.eulerAngles;
            foreach (Component c in components)
            {
                Component clone = c.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform)
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone()
        {
            Component clone = (Component)MemberwiseClone();
            if (clone is MonoBehaviour script)
                script.awoken = script.started = false;
            return clone;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // The first step runs at once; later steps run in the frame loop.
        public void StartCoroutine(IEnumerator routine) => Engine.Advance(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        public Quaternion rotation { get => new Quaternion { eulerAngles = eulerAngles }; set => eulerAngles = value.eulerAngles; }
        public Transform GetChild(int index) => children[index];
        public Transform FindChild(string n) => children.FirstOrDefault(c => c.name == n);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            eulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
        public void Rotate(Vector3 angles) => eulerAngles = eulerAngles + angles;

        // Space.Self moves along the facing, turned by the y angle.
        public void Translate(Vector3 v, Space relativeTo)
        {
            double yaw = eulerAngles.y * Math.PI / 180;
            if (relativeTo == Space.Self)
                v = new Vector3((float)(v.x * Math.Cos(yaw) + v.z * Math.Sin(yaw)), v.y, (float)(v.z * Math.Cos(yaw) - v.x * Math.Sin(yaw)));
            position = position + v;
        }
    }

    public enum Space { World, Self }

    /// <summary>The host's frame loop: Awake, Start, Update, LateUpdate, then coroutines and delayed destroys.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator body, float until, int frame)> routines = new List<(MonoBehaviour, IEnumerator, float, int)>();
        static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frameCount;

        public static void Frame(float seconds = 1f / 60)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour s in Live().Where(s => !s.awoken))
            {
                s.awoken = true;
                Call(s, "Awake");
            }
            foreach (MonoBehaviour s in Live().Where(s => s.enabled && !s.started))
            {
                s.started = true;
                Call(s, "Start");
            }
            foreach (MonoBehaviour s in Live().Where(s => s.enabled && s.started))
                Call(s, "Update");
            foreach (MonoBehaviour s in Live().Where(s => s.enabled && s.started))
                Call(s, "LateUpdate");
            // Coroutines resume after LateUpdate here; in Unity a coroutine that yields null
            // resumes after Update and before LateUpdate.
            foreach (var r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (r.frame < frameCount && Time.time >= r.until)
                {
                    routines.Remove(r);
                    Advance(r.owner, r.body);
                }
            }
            foreach (var d in doomed.Where(d => d.time <= Time.time).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++)
                Frame();
        }

        // Destroys every object and coroutine, and sets time back, for a new start of the program.
        public static void Reset()
        {
            foreach (GameObject o in objects.ToList())
                DestroyNow(o);
            routines.Clear();
            doomed.Clear();
            Time.timeScale = 1;
            Time.time = 0;
        }

        static IEnumerable<MonoBehaviour> Live() => objects.ToList()
            .SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).Where(s => s && s.gameObject.activeInHierarchy);

        internal static void Call(Component c, string name, params object[] args)
        {
            if (!methods.TryGetValue((c.GetType(), name), out MethodInfo m))
                methods[(c.GetType(), name)] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                if (m?.Invoke(c, m.GetParameters().Length == 0 ? null : args) is IEnumerator routine)
                    Advance((MonoBehaviour)c, routine);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // Runs a coroutine to its next yield, and has it wait for the time or frame that it yields.
        internal static void Advance(MonoBehaviour owner, IEnumerator body)
        {
            // Only WaitForSeconds delays; any other yielded value, a nested IEnumerator included,
            // waits one frame and is not run, where Unity would run a yielded IEnumerator as a
            // nested coroutine.
            if (body.MoveNext())
                routines.Add((owner, body, Time.time + ((body.Current as WaitForSeconds)?.seconds ?? 0), frameCount));
        }

        internal static void Destroy(Object obj, float t) => doomed.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform)
                    DestroyNow(child.gameObject);
                foreach (MonoBehaviour s in g.components.OfType<MonoBehaviour>().ToList())
                    Call(s, "OnDestroy");
                g.components.ForEach(c => c.destroyed = true);
                g.transform.parent = null;
                objects.Remove(g);
            }
            else
                ((Component)obj).gameObject.components.Remove((Component)obj);
            obj.destroyed = true;
        }
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();
        public static int Range(int min, int max) => source.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Saved values. Save writes them to the file that PLAYERPREFS_FILE names (PlayerPrefs.txt by default),
    /// which the next run reads back.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, double> values = File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => double.Parse(p[1], CultureInfo.InvariantCulture))
            : new Dictionary<string, double>();
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";

        public static int GetInt(string key) => (int)GetFloat(key);
        public static float GetFloat(string key) => values.TryGetValue(key, out double v) ? (float)v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
        public static void Save() => File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value.ToString("R", CultureInfo.InvariantCulture)));
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float d = Distance(current, target);
            return d <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / d);
        }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        float end = -1;
        public void Play() => end = Time.time + (clip ? clip.length : 0);
        public bool isPlaying => Time.time < end;
    }

    public class Animation : Behaviour
    {
        string playing;
        /// <summary>
        /// The fade length is ignored, and IsPlaying stays true for the last name crossfaded to
        /// until another is played, where Unity's turns false when a clip that does not loop ends.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) => playing = animation;
        public bool IsPlaying(string animation) => playing == animation;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }
    public class BoxCollider : Collider { }
    public class CapsuleCollider : Collider { }

    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true, isKinematic;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class ParticleSystem : Component { }
    public class Sprite : Object { }

    // The alpha of a canvas, which FadeManager fades.
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}
