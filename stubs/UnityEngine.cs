// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement):
// only the members the game's scripts call; Engine.cs runs its frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;
        internal virtual bool Alive => !destroyed;
        public static implicit operator bool(Object o) => o != null && o.Alive;

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a Transform can be copied here, unlike Unity, which also copies a GameObject or
            // any component.
            Transform copy = Engine.Copy(original as Transform, null);
            Engine.Wake(copy);
            return copy as T;
        }
        /// <summary>
        /// The rotation is ignored here, so the copy keeps the original's angles, unlike Unity,
        /// which applies it.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            (copy as Transform).position = position;
            return copy;
        }
        /// <summary>
        /// The cast makes passing a component throw here; Unity then removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add(((GameObject)obj, Engine.time + t));
        /// <summary>
        /// The cast makes passing a GameObject throw here, unlike Unity, which takes either a
        /// GameObject or a component.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((Component)target).gameObject.kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;
        internal override bool Alive => !destroyed && (transform.parent == null || transform.parent.gameObject.Alive);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.roots.Add(transform);
        }
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => transform is T t ? t : components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Awake is not called here, only later through Engine.Wake at a scene load or Instantiate,
        /// unlike Unity, which calls it at once on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awake, started;
        internal override bool Alive => gameObject.Alive;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            c.awake = c.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);
        Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();

        // Keeps the local values, unlike Unity, which keeps the world ones.
        public Transform parent
        {
            get => parent_;
            set { Siblings().Remove(this); parent_ = value; Siblings().Add(this); }
        }
        internal List<Transform> Siblings() => parent_ == null ? Engine.roots : parent_.children;
        public Transform GetChild(int index) => children[index];
        public Vector3 position
        {
            get => parent_ == null ? localPosition : parent_.position + parent_.Turn(localPosition);
            // The scripts set positions only under parents that are not turned.
            set => localPosition = parent_ == null ? value : value - parent_.position;
        }

        // Turns a direction by this transform's world rotation: Z, then X, then Y, then the parent's.
        internal Vector3 Turn(Vector3 v)
        {
            Vector3 e = localEulerAngles;
            v = Spin(Spin(Spin(v, 2, e.z), 0, e.x), 1, e.y);
            return parent_ == null ? v : parent_.Turn(v);
        }
        static Vector3 Spin(Vector3 v, int axis, float degrees)
        {
            float c = (float)Math.Cos(degrees * Math.PI / 180), s = (float)Math.Sin(degrees * Math.PI / 180);
            if (axis == 0)
                return new Vector3(v.x, v.y * c - v.z * s, v.y * s + v.z * c);
            if (axis == 1)
                return new Vector3(v.x * c + v.z * s, v.y, v.z * c - v.x * s);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Exact comparison, unlike Unity, which counts vectors a tiny distance apart as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public override string ToString() => $"({x:0.#}, {y:0.#}, {z:0.#})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Quaternion { }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and are lost at exit, unlike Unity, which saves them.
        /// </summary>
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Input
    {
        static bool held;
        internal static bool down, up;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// The button argument is ignored, so every button reports button 0's state, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonUp(int button) => up;

        // The host's side: button 0 pressed, moved and released.
        public static void Press(Vector3 position) { mousePosition = position; held = down = true; }
        public static void Move(Vector3 position) => mousePosition = position;
        public static void Release() { held = false; up = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 and writable, unlike Unity, which reports the real window size.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Active().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault();

        // Orthographic: 100 pixels a world unit, the screen's centre on the camera's axis.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 right = transform.Turn(new Vector3(1, 0, 0)), up = transform.Turn(new Vector3(0, 1, 0));
            Vector3 origin = transform.position + right * ((pos.x - Screen.width / 2) / 100) + up * ((pos.y - Screen.height / 2) / 100);
            return new Ray { origin = origin, direction = transform.Turn(new Vector3(0, 0, 1)) };
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
        public Collider collider;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        // The nearest axis-aligned box that the ray meets.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = float.MaxValue;
            foreach (GameObject g in Engine.Active())
            {
                // The box's size is not scaled by its transform here, unlike Unity.
                BoxCollider box = g.GetComponent<BoxCollider>();
                if (box == null)
                    continue;
                float near = 0, far = best;
                for (int i = 0; i < 3; i++)
                {
                    float low = g.transform.position[i] - box.size[i] / 2 - ray.origin[i], high = low + box.size[i];
                    float t1 = low / ray.direction[i], t2 = high / ray.direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    best = near;
                    hit = new RaycastHit { point = ray.origin + ray.direction * near, transform = g.transform, collider = box };
                }
            }
            return hit.transform != null;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// Only the velocity moves the body, with no gravity or collisions, unlike Unity, which
        /// applies gravity by default.
        /// </summary>
        void FixedUpdate() => transform.position += velocity * Engine.step;
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class Animator : Behaviour
    {
        public readonly List<int> played = new List<int>();
        public void Play(int stateNameHash) => played.Add(stateNameHash);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
    }

    public class Button : Behaviour
    {
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
        public static void LoadScene(string sceneName) => Engine.pending = Engine.scenes.FindIndex(s => s.name == sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.scene };
    }
}
