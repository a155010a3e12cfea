// Stand-in for the Unity engine: only the members that src/ calls, plus the little that the host in
// example/ needs to build a scene in code and run frames. It draws nothing: sounds and logs print a
// line, GUI.Label keeps its text for the host, and an Animator plays no animation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o)
        {
            return o is not null && !o.destroyed;
        }

        /// <summary>
        /// Copies the object with its children and components as a new root; the copy wakes if it
        /// is active.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = Copy(original);
            copy.name = original.name + "(Clone)";
            SceneManager.Awake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original)
        {
            var copy = new GameObject(original.name) { active = original.active };
            Transform from = original.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.turn = from.turn;
            // MemberwiseClone copies every field as it stands, so a field of a copied script that
            // points at the original or one of its parts still points there. Unity's Instantiate
            // redirects such references to the matching parts of the copy.
            foreach (Component c in original.components.Skip(1))
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
            }
            foreach (Transform child in from)
            {
                Copy(child.gameObject).transform.Attach(to);
            }
            return copy;
        }

        public static void Destroy(Object o)
        {
            // Acts at once and accepts only a GameObject, since a Component fails this cast; it
            // sends no OnDestroy. Unity waits until the end of the frame, removes just the
            // component when given one, and sends OnDestroy.
            var gameObject = (GameObject)o;
            gameObject.transform.Attach(null);
            SceneManager.roots.Remove(gameObject);
            foreach (GameObject part in SceneManager.Below(gameObject))
            {
                part.destroyed = true;
                part.components.ForEach(c => c.destroyed = true);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        /// <summary>
        /// A new object is a root of the current scene, as in Unity.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            SceneManager.roots.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            SceneManager.Awake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            SceneManager.Awake(this);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            // Compares whole names only, whereas Unity reads a name containing '/' as a path
            // through the hierarchy.
            return SceneManager.Active().FirstOrDefault(o => o.name == name);
        }
    }

    public class Component : Object
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Calls the script's own method of that name, public or not, as Unity sends a message.
        /// </summary>
        internal void Send(string message)
        {
            if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
            {
                method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                messages[(GetType(), message)] = method;
            }
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so switching it sends no OnEnable or OnDisable, which Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>
    /// 2D transform: position and scale, and a turn about z in degrees.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        internal float turn;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public int childCount
        {
            get { return children.Count; }
        }

        float worldTurn
        {
            get { return (parent == null ? 0 : parent.worldTurn) + turn; }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Turned(Vector3.Scale(parent.lossyScale, localPosition), parent.worldTurn); }
            set
            {
                Vector3 scale = parent == null ? Vector3.one : parent.lossyScale;
                Vector3 local = parent == null ? value : Turned(value - parent.position, -parent.worldTurn);
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        /// <summary>
        /// The world turn, from 0 to 360.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, (worldTurn % 360 + 360) % 360); }
            set { turn = value.z - (parent == null ? 0 : parent.worldTurn); }
        }

        static Vector3 Turned(Vector3 v, float degrees)
        {
            double a = degrees * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)), v.z);
        }

        internal void Attach(Transform to)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            SceneManager.roots.Remove(gameObject);
            parent = to;
            if (to != null)
            {
                to.children.Add(this);
            }
            else
            {
                SceneManager.roots.Add(gameObject);
            }
        }

        /// <summary>
        /// Keeps the world position and turn.
        /// </summary>
        public void SetParent(Transform to)
        {
            Vector3 world = position;
            float worldAngle = worldTurn;
            Attach(to);
            position = world;
            turn = worldAngle - (to == null ? 0 : to.worldTurn);
        }

        public void SetSiblingIndex(int index)
        {
            // Works only under a parent, whereas Unity also reorders the root objects of a scene.
            parent.children.Remove(this);
            parent.children.Insert(index, this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Rotate(Vector3 axis, float angle)
        {
            // Only axis.z counts, as a turn about z; Unity turns about the whole axis.
            turn += axis.z * angle;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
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

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        /// <summary>
        /// The angle between the two in degrees, from 0 to 180.
        /// </summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            double lengths = Math.Sqrt((from.x * from.x + from.y * from.y + from.z * from.z) * (to.x * to.x + to.y * to.y + to.z * to.z));
            if (lengths == 0)
            {
                return 0;
            }
            double cos = (from.x * to.x + from.y * to.y + from.z * to.z) / lengths;
            return (float)(Math.Acos(Math.Clamp(cos, -1, 1)) * 180 / Math.PI);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1); }
        }

        public static Color red
        {
            get { return new Color(1, 0, 0); }
        }
    }

    public struct Rect
    {
        /// <summary>
        /// Keeps none of its arguments, whereas Unity's Rect stores x, y, width and height.
        /// </summary>
        public Rect(float x, float y, float width, float height)
        {
        }
    }

    public enum TextAnchor
    {
        LowerRight
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// The texts that Label drew this frame, for the host to print.
        /// </summary>
        public static readonly List<string> Labels = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Labels.Add(text);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed numbers, whereas Unity reports the device's screen size.
        /// </summary>
        public const int width = 1080;
        public const int height = 1920;
    }

    /// <summary>
    /// Each frame is 1/60 s long.
    /// </summary>
    public static class Time
    {
        internal const float Frame = 1f / 60;
        public static float timeScale = 1;

        public static float deltaTime
        {
            get { return Frame * timeScale; }
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("log: " + message);
        }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        /// <summary>
        /// Fingers 1 and 2 as the host sets them, in screen points; null is a lifted finger.
        /// </summary>
        public static readonly Vector2?[] Fingers = new Vector2?[2];

        public static int touchCount
        {
            get { return Fingers.Count(f => f != null); }
        }

        public static Touch GetTouch(int index)
        {
            return new Touch { position = Fingers.Where(f => f != null).ElementAt(index).Value };
        }
    }

    /// <summary>
    /// Maps a screen point to the world point with the same x and y.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            // Takes the first enabled camera in scene order, whereas Unity takes the enabled
            // camera tagged MainCamera.
            get { return SceneManager.Active().Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    /// <summary>
    /// Keeps its bool parameters; there is no animation to play or stop.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void Stop()
        {
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    /// <summary>
    /// Finger 1 going down inside it, in world units, sends OnMouseDown to its object's behaviours.
    /// </summary>
    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>
    /// Sits beside the Transform as one more component, whereas in Unity a RectTransform is the
    /// object's Transform.
    /// </summary>
    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    /// <summary>
    /// Keeps its keys in PlayerPrefs.txt in the working folder, one "key=value" a line.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Writes the file on every set, whereas Unity writes its prefs to disk on Save or at
            // quit.
            File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(FileName);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call)
        {
            calls += call;
        }

        public void Invoke(T0 arg0)
        {
            calls?.Invoke(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public enum EventTriggerType
    {
        BeginDrag
    }

    /// <summary>
    /// The host calls the entries of the event that a finger makes.
    /// </summary>
    public class EventTrigger : MonoBehaviour
    {
        public List<Entry> triggers = new List<Entry>();

        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class GridLayoutGroup : Behaviour
    {
        public int constraintCount;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Holds the current scene's root objects and runs its frames. A scene is built by the host's
    /// Builder, as Unity loads a scene file; a load asked for takes effect at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static string pending;
        static bool building, fingerWasDown;

        public static Action<string> Builder;

        public static string Current { get; private set; }

        public static bool Pending
        {
            get { return pending != null; }
        }

        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        /// <summary>
        /// Drops the current objects and tweens, builds the named scene, then wakes it.
        /// </summary>
        public static void Load(string sceneName)
        {
            foreach (GameObject root in roots.ToArray())
            {
                Object.Destroy(root);
            }
            LeanTween.Clear();
            pending = null;
            Current = sceneName;
            building = true;
            Builder(sceneName);
            building = false;
            foreach (GameObject root in roots.ToArray())
            {
                Awake(root);
            }
        }

        /// <summary>
        /// Sends Awake once to each component of the active objects from o down.
        /// </summary>
        internal static void Awake(GameObject o)
        {
            if (building)
            {
                return;
            }
            foreach (GameObject part in Below(o).Where(p => p.activeInHierarchy))
            {
                foreach (Component c in part.components.Where(c => !c.awoken).ToList())
                {
                    c.awoken = true;
                    c.Send("Awake");
                }
            }
        }

        internal static List<GameObject> Below(GameObject o)
        {
            var list = new List<GameObject> { o };
            foreach (Transform child in o.transform)
            {
                list.AddRange(Below(child.gameObject));
            }
            return list;
        }

        /// <summary>
        /// The active objects of the scene, parents before children, in order.
        /// </summary>
        public static List<GameObject> Active()
        {
            return roots.ToList().SelectMany(Below).Where(o => o.activeInHierarchy).ToList();
        }

        static List<Behaviour> Running()
        {
            return Active().SelectMany(o => o.components.OfType<Behaviour>()).Where(b => b.enabled).ToList();
        }

        /// <summary>
        /// One frame: OnMouseDown for finger 1 going down, Start once, Update, the tweens, OnGUI,
        /// then the scene load asked for.
        /// </summary>
        public static void Frame()
        {
            if (Input.Fingers[0] != null && !fingerWasDown)
            {
                MouseDown(Input.Fingers[0].Value);
            }
            fingerWasDown = Input.Fingers[0] != null;
            List<Behaviour> running = Running();
            foreach (Behaviour b in running.Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (Behaviour b in running.Where(b => b && b.enabled && b.gameObject.activeInHierarchy))
            {
                b.Send("Update");
            }
            LeanTween.Update();
            GUI.Labels.Clear();
            Running().ForEach(b => b.Send("OnGUI"));
            if (pending != null)
            {
                Load(pending);
            }
        }

        static void MouseDown(Vector2 point)
        {
            foreach (GameObject o in Active())
            {
                BoxCollider2D box = o.GetComponent<BoxCollider2D>();
                Vector3 at = o.transform.position, scale = o.transform.lossyScale;
                // The box ignores its object's turn and any depth. The first object in scene order
                // whose unturned box holds the point gets OnMouseDown, whereas Unity turns the box
                // with its object and picks the collider that a ray from the camera hits.
                if (box && box.enabled && Math.Abs(point.x - at.x) * 2 < box.size.x * scale.x && Math.Abs(point.y - at.y) * 2 < box.size.y * scale.y)
                {
                    o.components.OfType<Behaviour>().Where(b => b.enabled).ToList().ForEach(b => b.Send("OnMouseDown"));
                    return;
                }
            }
        }
    }
}
