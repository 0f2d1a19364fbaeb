// Stands in for Unity's engine: the host-facing side of the stand-in, the scenes, the prefabs and the frame loop.
// Not Unity's code; a program that plays Unity's part calls it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 0.02f;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        internal static string activeScene;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static bool loading;

        /// <summary>
        /// Registers a scene under its name; LoadScene runs build, then wakes its objects.
        /// </summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>
        /// Takes a hierarchy out of the scene as a prefab, registered for Resources.Load under the
        /// name if one is given.
        /// </summary>
        public static GameObject Prefab(GameObject root, string name = null)
        {
            List<GameObject> hierarchy = Hierarchy(root);
            scene.RemoveAll(hierarchy.Contains);
            if (name != null) Resources.prefabs[name] = root;
            return root;
        }

        /// <summary>
        /// One frame: Start for new behaviours, FixedUpdate and the physics step, Update, animation
        /// events, then the destroys that are due.
        /// </summary>
        public static void Frame()
        {
            foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.awoken && !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.started)) b.Call("FixedUpdate");
            Physics2D.Step(step);
            foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.started)) b.Call("Update");
            foreach (Animator a in Active<Animator>()) a.SendEvents();
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                if (d.obj is GameObject go) Remove(go);
                else if (d.obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
            }
            Time.time += step;
            Time.frameCount++;
        }

        /// <summary>
        /// A snapshot of the components of the live, active scene objects, safe to iterate while scripts change the scene.
        /// </summary>
        internal static List<T> Active<T>() => scene.Where(g => g.activeInHierarchy && !g.destroyed).SelectMany(g => g.components.OfType<T>()).ToList();

        internal static void Load(string name)
        {
            foreach (GameObject go in scene.ToList()) Remove(go);
            destroys.Clear();
            activeScene = name;
            loading = true;
            scenes[name]();
            loading = false;
            Wake();
        }

        /// <summary>
        /// Awake for every behaviour of an active scene object that has not had it yet.
        /// </summary>
        internal static void Wake()
        {
            if (loading) return;
            foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => !b.awoken))
            {
                b.awoken = true;
                b.Call("Awake");
            }
        }

        static List<GameObject> Hierarchy(GameObject root) => root.transform.children.SelectMany(c => Hierarchy(c.gameObject)).Prepend(root).ToList();

        static void Remove(GameObject root)
        {
            root.transform.parent?.children.Remove(root.transform);
            foreach (GameObject go in Hierarchy(root))
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
                scene.Remove(go);
            }
        }
    }
}
