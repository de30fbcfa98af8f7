// Stand-in for Unity's player loop: the one static world, the frame loop with simulated time,
// messages found by name, coroutines, Invoke, deferred Destroy and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        /// <summary>The simulated length of one frame, in seconds.</summary>
        public const float FrameStep = 0.02f;

        static List<GameObject> world = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<InvokeEntry> invokes = new List<InvokeEntry>();
        static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingScene;
        static AsyncOperation pendingSceneOp;
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Raised each frame after the behaviours' Update, for plug-ins that tick (tweens, timers).</summary>
        public static event Action OnUpdate;
        /// <summary>Raised when the world is reset, for plug-ins that keep static state.</summary>
        public static event Action OnReset;

        internal static string CurrentScene = "";

        /// <summary>Registers the builder of a scene's root objects under its name.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Starts a fresh world: no objects, no coroutines, time at zero. Tests call it first.</summary>
        public static void Reset()
        {
            foreach (GameObject go in world)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            world = new List<GameObject>();
            coroutines = new List<Coroutine>();
            invokes = new List<InvokeEntry>();
            destroyQueue = new List<(Object, float)>();
            pendingScene = null;
            pendingSceneOp = null;
            CurrentScene = "";
            scenes.Clear();
            Resources.assets.Clear();
            Time.Reset();
            OnReset?.Invoke();
        }

        /// <summary>Loads a scene at once, as the player does for the first scene.</summary>
        public static void LoadFirstScene(string name)
        {
            pendingScene = name;
            LoadPendingScene();
        }

        /// <summary>Runs frames until the given simulated seconds have passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - FrameStep / 2) Step();
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Frames(int count) { for (int i = 0; i < count; i++) Step(); }

        public static void Step()
        {
            Time.Advance(FrameStep);
            foreach (Behaviour b in Live())
            {
                if (b.started || !b.isActiveAndEnabled) continue;
                b.started = true;
                Message(b, "Start");
            }
            // FixedUpdate runs once each frame, just before Update, and fixedDeltaTime is never
            // read; Unity may run it zero or several times a frame at its own fixed step.
            foreach (Behaviour b in Live()) if (b.started && b.isActiveAndEnabled) Message(b, "FixedUpdate");
            foreach (Behaviour b in Live()) if (b.started && b.isActiveAndEnabled) Message(b, "Update");
            RunInvokes();
            RunCoroutines(false);
            Safe(() => OnUpdate?.Invoke());
            foreach (Behaviour b in Live()) if (b.started && b.isActiveAndEnabled) Message(b, "LateUpdate");
            RunCoroutines(true);
            foreach (var entry in destroyQueue.Where(d => d.at <= Time.time).ToList())
            {
                destroyQueue.Remove(entry);
                if (entry.obj) entry.obj.DestroyNow();
            }
            if (pendingScene != null) LoadPendingScene();
        }

        static List<Behaviour> Live()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in world.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is Behaviour b && !b.destroyed) list.Add(b);
            }
            return list;
        }

        internal static IEnumerable<GameObject> AllObjects() => world.Where(g => !g.destroyed).ToArray();
        internal static void Register(GameObject go) { if (!world.Contains(go)) world.Add(go); }
        internal static void Unregister(GameObject go) { world.Remove(go); }
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is GameObject go && !go.inWorld) { obj.DestroyNow(); return; }
            destroyQueue.Add((obj, Time.time + delay));
        }

        internal static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methodCache[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a Unity message by name, as Unity does; an exception it throws is logged.</summary>
        public static void Message(Component target, string name, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            Safe(() =>
            {
                object r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            });
        }

        // ---- Invoke ----
        class InvokeEntry { public MonoBehaviour owner; public string method; public float at; public float repeat; }
        internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
            => invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + delay, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.at > Time.time) continue;
                if (!i.owner) { invokes.Remove(i); continue; }
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                if (i.owner.isActiveAndEnabled || i.repeat <= 0) Message(i.owner, i.method);
            }
        }

        // ---- Coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; coroutines.Remove(co); } }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && c.root == routine).ToList()) StopCoroutine(c);
        }
        internal static void StopCoroutinesOf(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner).ToList()) StopCoroutine(c);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { StopCoroutine(co); continue; }
                if (co.waitEndOfFrame != endOfFrame) continue;
                if (co.startedFrame == Time.frameCount && co.waitFor == null && co.until == null && !endOfFrame) continue;
                if (co.until != null && Time.time < co.until) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (co.waitOp != null && !co.waitOp.isDone) continue;
                Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            co.until = null; co.waitFor = null; co.waitOp = null; co.waitEndOfFrame = false;
            co.startedFrame = Time.frameCount;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    StopCoroutine(co);
                    return;
                }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is WWW www) www.Wait();
                switch (y)
                {
                    case null: return;
                    case WaitForSeconds w: co.until = Time.time + w.seconds; return;
                    case WaitForEndOfFrame _: co.waitEndOfFrame = true; return;
                    // Resumes like null, after the next frame's Update, while Unity resumes it
                    // after the next FixedUpdate.
                    case WaitForFixedUpdate _: return;
                    case Coroutine other: co.waitFor = other; return;
                    case AsyncOperation op: op.Wait(); co.waitOp = op; return;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    default: return;
                }
            }
            co.done = true;
            coroutines.Remove(co);
        }

        // ---- Scenes ----
        internal static AsyncOperation RequestScene(string name)
        {
            // An unknown name throws here, while Unity logs this as an error and loads nothing,
            // with LoadSceneAsync returning null.
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            pendingScene = name;
            pendingSceneOp = new AsyncOperation();
            return pendingSceneOp;
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            AsyncOperation op = pendingSceneOp;
            pendingScene = null;
            pendingSceneOp = null;
            foreach (GameObject go in world.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) go.DestroyNow();
            CurrentScene = name;
            Debug.Log("Scene loaded: " + name);
            Safe(scenes[name]);
            op?.Complete();
            Safe(() => SceneManager.RaiseLoaded(name));
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, waitEndOfFrame;
        internal float? until;
        internal Coroutine waitFor;
        internal AsyncOperation waitOp;
        internal int startedFrame;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>An operation a coroutine can wait on. Work done off the loop (a web request) is waited for in real time.</summary>
    public class AsyncOperation : YieldInstruction
    {
        bool done;
        public bool isDone => done;
        internal void Complete() { done = true; }
        /// <summary>Blocks until off-loop work has finished; scene loads complete at the end of the frame instead.</summary>
        internal virtual void Wait() { }
    }

    public static partial class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Follows simulated unscaled time, not the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float fixedDeltaTime { get; set; } = EngineLoop.FrameStep;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; }
        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
        public static Scene GetActiveScene() => new Scene { name = EngineLoop.CurrentScene };
        public static void LoadScene(string name) => EngineLoop.RequestScene(name);
        public static AsyncOperation LoadSceneAsync(string name) => EngineLoop.RequestScene(name);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    /// <summary>
    /// The persistent calls wired in the inspector (a prefab's file) run in order before the
    /// listeners that code adds; a copy of the event (Instantiate) keeps only the persistent calls.
    /// </summary>
    public class UnityEventBase
    {
        internal readonly List<(Object target, MethodInfo method, object arg)> persistent = new List<(Object, MethodInfo, object)>();
        protected void InvokePersistent()
        {
            foreach (var call in persistent.ToArray())
            {
                try { call.method.Invoke(call.target, call.method.GetParameters().Length == 0 ? null : new[] { call.arg }); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
        internal UnityEventBase Copy(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var call in persistent) copy.persistent.Add((remap(call.target), call.method, call.arg is Object o ? remap(o) : call.arg));
            return copy;
        }
    }
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() { InvokePersistent(); foreach (UnityAction a in listeners.ToArray()) a(); }
    }
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0) { InvokePersistent(); foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
    /// <summary>
    /// Lacks the AddListener, RemoveListener and Invoke methods that Unity's two-argument
    /// UnityEvent has.
    /// </summary>
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();
    }
}
