// Stand-in for the Unity engine's player loop: scenes registered by the host, Awake/Start/Update
// on active objects, coroutines, delayed Destroy and the engine's clock. No renderer, physics or
// editor is rebuilt; the example host drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static float clock;
        public static bool quit;
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<(GameObject obj, float at)> destroys = new List<(GameObject, float)>();
        internal static List<Routine> routines = new List<Routine>();
        internal static AsyncOperation loading;
        static bool building;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public float until;
        }

        public static void Reset()
        {
            roots.Clear();
            destroys.Clear();
            routines.Clear();
            loading = null;
            clock = 0;
            quit = false;
        }

        // Every object of the loaded scenes, parents before children.
        public static IEnumerable<GameObject> All()
        {
            var stack = new Stack<GameObject>();
            for (int i = roots.Count - 1; i >= 0; i--)
            {
                stack.Push(roots[i]);
            }
            while (stack.Count > 0)
            {
                GameObject o = stack.Pop();
                yield return o;
                for (int i = o.transform.children.Count - 1; i >= 0; i--)
                {
                    stack.Push(o.transform.children[i].gameObject);
                }
            }
        }

        // An object made by the host outside any scene, for Instantiate to copy.
        public static GameObject Prefab(GameObject obj)
        {
            roots.Remove(obj);
            return obj;
        }

        public static void LoadScene(int index)
        {
            foreach (GameObject o in roots.ToArray())
            {
                // Objects of the old scene are only unlisted and flagged destroyed; unlike Unity,
                // no OnDisable or OnDestroy is sent to them.
                if (!o.keep)
                {
                    roots.Remove(o);
                    o.destroyed = true;
                }
            }
            building = true;
            scenes[index]();
            building = false;
            foreach (GameObject o in roots.ToArray())
            {
                Wake(o);
            }
        }

        // Runs Awake once on each behaviour of an object that is active in a loaded scene, then
        // its not-paused callback, as the engine does when an object starts.
        internal static void Wake(GameObject obj)
        {
            if (building || !obj.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in obj.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                    Send(b, "OnApplicationPause", false);
                }
            }
            foreach (Transform child in obj.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        // A message to one component, by name with or without its one parameter.
        internal static void Send(Component c, string method, object value = null)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        // A script's exception is logged and the frame goes on, as in the engine.
        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Resume(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    routines.Remove(r);
                    return;
                }
            }
            catch (Exception e)
            {
                routines.Remove(r);
                Debug.LogException(e);
                return;
            }
            r.wait = r.body.Current;
            if (r.wait is WaitForSeconds w)
            {
                r.until = clock + w.seconds;
            }
            if (!routines.Contains(r))
            {
                routines.Add(r);
            }
        }

        public static bool Busy
        {
            get
            {
                if (routines.Count > 0 || destroys.Count > 0 || loading != null)
                {
                    return true;
                }
                foreach (MonoBehaviour b in Behaviours())
                {
                    if (b.Busy)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject o in All())
            {
                if (o.activeInHierarchy)
                {
                    foreach (Component c in o.components)
                    {
                        if (c is MonoBehaviour b)
                        {
                            list.Add(b);
                        }
                    }
                }
            }
            return list;
        }

        public static void Frame()
        {
            if (loading != null)
            {
                AsyncOperation op = loading;
                loading = null;
                // Unlike Unity's asynchronous loading, which spreads over frames, the requested
                // scene loads whole at the start of the next Frame, and isDone is already true
                // when waiting coroutines are checked later in that frame.
                LoadScene(op.level);
                op.isDone = true;
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.awoken && !b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.gameObject.activeInHierarchy && b.gameObject.components.Contains(b))
                {
                    Send(b, "Update");
                }
            }
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.destroyed || r.owner.gameObject.destroyed || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                }
                else if (r.wait is WaitForSeconds ? clock >= r.until : !(r.wait is AsyncOperation op) || op.isDone)
                {
                    Resume(r);
                }
            }
            foreach (var d in destroys.ToArray())
            {
                if (clock >= d.at)
                {
                    destroys.Remove(d);
                    if (d.obj.transform.parent != null)
                    {
                        d.obj.transform.parent.children.Remove(d.obj.transform);
                    }
                    roots.Remove(d.obj);
                    // Unlike Unity, no OnDisable or OnDestroy is sent, and only this object is
                    // flagged destroyed; its children just drop out of All with it.
                    d.obj.destroyed = true;
                }
            }
            Input.EndFrame();
            clock += FrameTime;
        }

        public static void SendToAll(string method, object value = null)
        {
            foreach (GameObject o in All())
            {
                o.SendMessage(method, value);
            }
        }
    }

    public class AsyncOperation
    {
        public bool isDone;
        internal int level;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception);
        }
    }
}
