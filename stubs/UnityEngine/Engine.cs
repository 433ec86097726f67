// Stand-in for the Unity engine: the host's side, which loads scenes, runs frames, passes touches and keeps
// a log of what was heard, felt and triggered. It is not Unity; it only calls the scripts as Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // What each scene name builds, the live objects in the order they were made, and the log.
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly List<string> Log = new List<string>();
        public static string Scene { get; private set; }

        internal static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static bool loading;
        static float fixedTime;
        internal static bool pressed, released;

        // Keeps the object and its children out of the scene, as a prefab asset.
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in go.Tree())
            {
                g.prefab = true;
                Objects.Remove(g);
            }
            return go;
        }

        public static void Load(string name)
        {
            foreach (GameObject go in Objects.Where(g => !g.kept).ToList())
            {
                Kill(go);
            }
            Action build = Scenes[name];
            Scene = name;
            loading = true;
            build();
            loading = false;
            Wake(Objects);
        }

        // Awake, once, on the scripts of each given object that is live and active.
        internal static void Wake(IEnumerable<GameObject> objects)
        {
            if (loading)
            {
                return;
            }
            foreach (GameObject go in objects.Where(g => !g.prefab && !g.destroyed && g.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>().Where(s => !s.awake))
                {
                    script.awake = true;
                    Call(script, "Awake");
                }
            }
        }

        // Calls a script's method by name, with or without the one argument, on a live and active object.
        internal static bool Call(MonoBehaviour script, string method, object arg = null)
        {
            MethodInfo m = script.GetType().GetMethod(method, Any);
            if (m == null || script.destroyed || !script.gameObject.activeInHierarchy)
            {
                return false;
            }
            m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
            return true;
        }

        public static void Press(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            pressed = true;
        }

        public static void Release(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            released = true;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Step); i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                Each("FixedUpdate");
            }
            Each("Update");
            foreach (var r in routines.ToList().Where(r => r.due <= Time.time))
            {
                routines.Remove(r);
                Resume(r.owner, r.routine);
            }
            pressed = released = false;
            foreach (var d in doomed.ToList().Where(d => d.due <= Time.time))
            {
                doomed.Remove(d);
                Kill(d.obj);
            }
        }

        static List<MonoBehaviour> Scripts() =>
            Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(s => s.awake).ToList();

        static void Each(string method)
        {
            foreach (MonoBehaviour script in Scripts().Where(s => s.started))
            {
                Call(script, method);
            }
        }

        // Runs a coroutine to its next yield; WaitForSeconds counts game time. It stops with its object.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.gameObject.activeInHierarchy && !owner.destroyed && routine.MoveNext())
            {
                routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                Objects.Remove(go);
                go.transform.SetParent(null);
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
                foreach (Transform child in go.transform.children.ToList())
                {
                    Kill(child.gameObject);
                }
            }
        }
    }
}
