// Stand-in for the Unity engine: the members that the scripts call, run frame by frame by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static implicit operator bool(Object o)
        {
            // Only a null reference tests false here, unlike Unity, where a destroyed object also
            // tests false.
            return o != null;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return PlayerLoop.objects.Where(go => go.activeSelf).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.SetActive(false);
            copy.tag = original.tag;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // The components are shallow copies, so a list or array field is shared with the
                // original, unlike Unity, which gives the clone its own copies of serialized lists
                // and arrays.
                copy.Attach((Component)c.MemberwiseClone());
            }
            copy.SetActive(original.activeSelf);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform;
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public static GameObject Find(string name)
        {
            return PlayerLoop.objects.Find(go => go.activeSelf && go.name == name);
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
            components.Add(c);
            if (c is MonoBehaviour m)
            {
                m.awoken = m.started = false;
                if (activeSelf)
                {
                    m.Enable();
                }
            }
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // The stand-in keeps no hierarchy, so only the object itself is searched.
        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponent<T>();
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            activeSelf = value;
            foreach (MonoBehaviour m in Behaviours())
            {
                if (value)
                {
                    m.Enable();
                }
                else
                {
                    m.Call("OnDisable");
                }
            }
        }

        public void SendMessage(string methodName, object value)
        {
            // A message that no behaviour handles is dropped silently here, whereas Unity's
            // SendMessage logs an error by default when nothing receives it.
            foreach (MonoBehaviour m in Behaviours())
            {
                m.Call(methodName, value);
            }
        }

        internal List<MonoBehaviour> Behaviours()
        {
            return components.OfType<MonoBehaviour>().ToList();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            Call("OnEnable");
        }

        internal void Call(string methodName, params object[] args)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.invokes.Add((this, methodName, PlayerLoop.now + time));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.Routine r = new PlayerLoop.Routine { routine = routine };
            PlayerLoop.routines.Add(r);
            PlayerLoop.Step(r);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            PlayerLoop.routines.RemoveAll(r => r.routine == routine);
        }
    }

    /// <summary>
    /// What the Unity player does for a scene: it holds the scene's objects and runs its frames.
    /// </summary>
    public static class PlayerLoop
    {
        internal class Routine
        {
            public IEnumerator routine;
            public int frame;
            public float at;
        }

        public static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<Routine> routines = new List<Routine>();
        internal static float now;
        static int frame;

        public static void NewScene()
        {
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            now = 0;
            frame = 0;
            SceneManagement.SceneManager.requestedScene = null;
        }

        public static void RunFrame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            List<MonoBehaviour> active = objects.Where(go => go.activeSelf).SelectMany(go => go.Behaviours()).ToList();
            foreach (MonoBehaviour m in active.Where(m => !m.started))
            {
                m.started = true;
                m.Call("Start");
            }
            foreach (MonoBehaviour m in active.Where(m => m.gameObject.activeSelf))
            {
                m.Call("Update");
            }
            var due = invokes.FindAll(i => i.at <= now);
            invokes.RemoveAll(i => i.at <= now);
            foreach (var i in due)
            {
                i.target.Call(i.method);
            }
            foreach (Routine r in routines.FindAll(r => r.frame < frame && r.at <= now))
            {
                Step(r);
            }
        }

        internal static void Step(Routine r)
        {
            if (!r.routine.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            // Anything yielded other than WaitForSeconds, including a nested IEnumerator, only
            // waits one frame here; Unity would run a nested coroutine to its end first.
            r.at = now + (r.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        // Unity's angles: pitch about x, yaw about y, roll about z, each in 0..360.
        public Vector3 eulerAngles
        {
            get
            {
                Quaternion q = rotation;
                float x = MathF.Asin(Mathf.Clamp(2 * (q.w * q.x - q.y * q.z), -1, 1));
                float y = MathF.Atan2(2 * (q.x * q.z + q.w * q.y), 1 - 2 * (q.x * q.x + q.y * q.y));
                float z = MathF.Atan2(2 * (q.x * q.y + q.w * q.z), 1 - 2 * (q.x * q.x + q.z * q.z));
                return new Vector3(Degrees(x), Degrees(y), Degrees(z));
            }
        }

        static float Degrees(float radians)
        {
            return (radians * 180 / MathF.PI + 360) % 360;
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

        public static Vector3 right => new Vector3(1, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Mathf.Clamp(t, 0, 1);
        }

        public override string ToString()
        {
            return $"({x:F2}, {y:F2}, {z:F2})";
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Rotates about z first, then x, then y, as Unity does.
        public static Quaternion Euler(float x, float y, float z)
        {
            return Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);
        }

        static Quaternion Axis(Vector3 axis, float degrees)
        {
            float half = degrees * MathF.PI / 360;
            Vector3 v = axis * MathF.Sin(half);
            return new Quaternion(v.x, v.y, v.z, MathF.Cos(half));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            // q and -q are the same rotation: take the one nearer to a.
            float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            Quaternion q = new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t);
            float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Cross(u, v) * 2;
            return v + t * q.w + Cross(u, t);
        }

        static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return Math.Clamp(value, min, max);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        // Both ends can come out.
        public static float Range(float min, float max)
        {
            return min + (max - min) * generator.Next(0x1000001) / 0x1000000;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            // Values live only in memory for this process, unlike Unity, which saves PlayerPrefs
            // between runs.
            return ints.GetValueOrDefault(key);
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public class Camera : Component
    {
        public static Camera main => PlayerLoop.objects.Where(go => go.activeSelf && go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation, isKinematic;
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class Renderer : Component
    {
        public Bounds bounds;
    }

    public class Collider : Component
    {
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            // Any parameter name is accepted and stored here, while Unity's Animator only knows
            // parameters defined in its controller and warns about others.
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.GetValueOrDefault(name);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        // There is no sound device here, so the clip is not heard.
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Event
    {
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        float current;
        public float minValue, maxValue = 1;

        public float value
        {
            get => current;
            // Setting the value fires no change event here, unlike Unity's Slider, whose
            // onValueChanged is invoked.
            set => current = Mathf.Clamp(value, minValue, maxValue);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        Drag,
        EndDrag
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
    }

    public class EventTrigger : MonoBehaviour
    {
        public List<Entry> triggers = new List<Entry>();

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public class TriggerEvent
        {
            List<Action<BaseEventData>> listeners = new List<Action<BaseEventData>>();

            public void AddListener(Action<BaseEventData> call)
            {
                listeners.Add(call);
            }

            internal void Invoke(BaseEventData data)
            {
                listeners.ForEach(call => call(data));
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            Send(EventTriggerType.Drag, eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            Send(EventTriggerType.EndDrag, eventData);
        }

        void Send(EventTriggerType id, BaseEventData data)
        {
            triggers.FindAll(entry => entry.eventID == id).ForEach(entry => entry.callback.Invoke(data));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // No scenes are written: the name asked for is kept for the host and the tests.
        public static string requestedScene;

        public static void LoadSceneAsync(string sceneName)
        {
            // Returns nothing and loads nothing, unlike Unity's LoadSceneAsync, which returns an
            // AsyncOperation.
            Debug.Log("Loading scene " + sceneName);
            requestedScene = sceneName;
        }
    }
}

namespace UnityEngine.Playables
{
}
