// Stand-in for the Unity player loop, the host's side of the engine stand-in: scenes and frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 0.02f;
        public static float time;
        public static bool quit;
        public static readonly List<(string name, Action make)> scenes = new List<(string, Action)>();
        public static readonly List<Transform> roots = new List<Transform>();
        internal static string scene;
        internal static int pending = -1;
        internal static readonly List<(MonoBehaviour script, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(GameObject obj, float at)> destroys = new List<(GameObject, float)>();

        // The scene's active objects, parents before their children.
        public static IEnumerable<GameObject> Active() => roots.ToList().SelectMany(Tree);
        static IEnumerable<GameObject> Tree(Transform t) =>
            t.gameObject.activeSelf ? t.children.ToList().SelectMany(Tree).Prepend(t.gameObject) : Enumerable.Empty<GameObject>();

        public static void Load(int index)
        {
            foreach (Transform t in roots.ToList())
                if (!t.gameObject.kept)
                    Kill(t.gameObject);
            scene = scenes[index].name;
            scenes[index].make();
            foreach (Transform t in roots.ToList())
                Wake(t);
        }

        public static void Frame()
        {
            time += step;
            foreach (Component c in Scripts().Where(c => !c.started))
            {
                c.started = true;
                Call(c, "Start");
            }
            // Every frame calls Update and then FixedUpdate once each, unlike Unity, which runs
            // FixedUpdate before Update on its own fixed step, possibly several times or not at
            // all in a frame.
            foreach (string method in new[] { "Update", "FixedUpdate" })
                foreach (Component c in Scripts())
                    Call(c, method);
            foreach (var i in invokes.Where(i => i.at <= time + 0.001f).ToList())
            {
                invokes.Remove(i);
                if (i.script)
                    Call(i.script, i.method);
            }
            DG.Tweening.DOTween.Step(step);
            foreach (var d in destroys.Where(d => d.at <= time + 0.001f).ToList())
            {
                destroys.Remove(d);
                Kill(d.obj);
            }
            Input.down = Input.up = false;
            if (pending >= 0)
            {
                int index = pending;
                pending = -1;
                Load(index);
            }
        }

        // A template's copy with its children and components, fields as they are, in the loaded scene.
        internal static Transform Copy(Transform t, Transform parent)
        {
            var g = new GameObject(t.name) { tag = t.gameObject.tag };
            g.SetActive(t.gameObject.activeSelf);
            g.transform.parent = parent;
            g.transform.localPosition = t.localPosition;
            g.transform.localEulerAngles = t.localEulerAngles;
            g.transform.localScale = t.localScale;
            g.components.AddRange(t.gameObject.components.Select(c => c.Clone(g)));
            foreach (Transform child in t.children)
                Copy(child, g.transform);
            return g.transform;
        }

        internal static void Wake(Transform t)
        {
            foreach (Component c in Tree(t).SelectMany(g => g.components).Where(c => !c.awake).ToList())
            {
                c.awake = true;
                Call(c, "Awake");
            }
        }

        /// <summary>
        /// Components are gathered whether enabled or not, so a disabled script still gets Start
        /// and Update here, unlike Unity.
        /// </summary>
        static List<Component> Scripts() => Active().SelectMany(g => g.components).ToList();

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            g.transform.Siblings().Remove(g.transform);
        }

        static void Call(Component c, string method) =>
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
    }
}
