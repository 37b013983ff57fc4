// Stand-in for the Unity player loop: scenes, frames (Start, Invoke, coroutines, tweens, messages from the
// Android app, Update, destroys, scene loads), and the hooks the host uses to build scenes and feed input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float waitUntil;
        internal Func<bool> waitFor;
        internal bool done;
    }

    public static class Player
    {
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour mb, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        private static readonly Queue<Action> later = new Queue<Action>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly List<Component> loaded = new List<Component>();
        private static string pendingScene;

        /// <summary>True while the host builds a scene: Awake and OnEnable wait until the scene is complete.</summary>
        public static bool Loading { get; internal set; }
        /// <summary>True while the host builds prefabs (assets): they stay out of the scene.</summary>
        public static bool CreatingAssets { get; set; }
        public static bool QuitRequested { get; internal set; }

        internal static IEnumerable<GameObject> Roots() => roots.Where(r => !r.destroyed).ToList();

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        /// <summary>All live scene objects, roots first, depth first: the order in which they are drawn.</summary>
        public static IEnumerable<GameObject> AllObjects(bool activeOnly) => Roots().SelectMany(r => r.Walk(activeOnly)).ToList();

        public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;

        /// <summary>Builds the named scene now: everything but DontDestroyOnLoad objects is destroyed first.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject root in Roots().Where(r => !r.persistent).ToList())
            {
                root.DestroyNow();
            }
            Loading = true;
            try
            {
                sceneBuilders[name]();
            }
            finally
            {
                Loading = false;
            }
            foreach (GameObject go in AllObjects(true))
            {
                foreach (Component c in go.components.ToList())
                {
                    if (go.activeInHierarchy)
                    {
                        c.RunAwakeAndEnable();
                    }
                }
            }
        }

        internal static void RequestScene(string name) => pendingScene = name;

        /// <summary>Runs an action on the next frame, before Update (replies from the app, downloads).</summary>
        public static void RunLater(Action a)
        {
            lock (later)
            {
                later.Enqueue(a);
            }
        }

        /// <summary>The app's UnityPlayer.UnitySendMessage: delivered on a later frame to the named object's method.</summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            RunLater(() =>
            {
                GameObject go = GameObject.Find(objectName);
                if (go == null)
                {
                    Debug.LogError("SendMessage: no object " + objectName);
                    return;
                }
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    MethodInfo mi = Behaviour.FindMethod(mb.GetType(), methodName, 1);
                    if (mi != null)
                    {
                        bool isParams = mi.GetParameters()[0].ParameterType == typeof(object[]);
                        mb.Call(methodName, isParams ? new object[] { message } : (object)message);
                    }
                }
            });
        }

        /// <summary>The app's page opening or closing: OnApplicationFocus on a later frame, one change a frame.</summary>
        public static void SetFocusLater(bool focus)
        {
            RunLater(() => RunLater(() => RunLater(() => Broadcast("OnApplicationFocus", focus))));
        }

        private static void Broadcast(string method, params object[] args)
        {
            foreach (GameObject go in AllObjects(true))
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.isActiveAndEnabled)
                    {
                        mb.Call(method, args);
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object o, float t) => destroys.Add((o, Time.time + t));

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // A coroutine on an inactive object is begun and stepped once here, whereas Unity
            // refuses to start it and logs an error.
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float t) => invokes.Add((mb, method, Time.time + t));

        internal static void CancelInvoke(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(i => ReferenceEquals(i.mb, mb) && (method == null || i.method == method));

        private static void Step(Coroutine co)
        {
            if (co.waitFor != null && !co.waitFor())
            {
                return;
            }
            co.waitFor = null;
            if (Time.time < co.waitUntil)
            {
                return;
            }
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.stack.Clear();
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        co.waitUntil = Time.time + w.seconds;
                        return;
                    case AsyncOperation op:
                        co.waitFor = () => op.isDone;
                        return;
                    case Coroutine other:
                        co.waitFor = () => other.done;
                        return;
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
            co.done = true;
        }

        /// <summary>One frame of deltaTime seconds.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;

            foreach (GameObject go in AllObjects(true))
            {
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
                {
                    if (!b.started && b.awoken && b.isActiveAndEnabled)
                    {
                        b.started = true;
                        b.Call("Start");
                    }
                }
            }

            foreach (var inv in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (inv.mb != null)
                {
                    inv.mb.Call(inv.method);
                }
            }

            // Coroutines resume here before Update, whereas Unity resumes a coroutine waiting on
            // yield null or WaitForSeconds after all Update calls of the frame.
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(co);
                    continue;
                }
                Step(co);
                if (co.done)
                {
                    coroutines.Remove(co);
                }
            }

            LeanTween.Advance(deltaTime);

            List<Action> now;
            lock (later)
            {
                now = later.ToList();
                later.Clear();
            }
            foreach (Action a in now)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            foreach (GameObject go in AllObjects(true))
            {
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
                {
                    if (b.started && b.isActiveAndEnabled)
                    {
                        b.Call("Update");
                    }
                }
            }
            Input.EndFrame();

            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                Object.DestroyImmediate(d.obj);
            }

            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }
    }
}
