// Stand-in for the Unity engine (not Unity's code): the lifecycle calls, coroutines, Time and the
// small frame driver the start calls to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Runtime
    {
        internal static bool buildingAsset;
        static List<Coroutine> nextFrame = new List<Coroutine>(), endOfFrame = new List<Coroutine>();
        internal static void Queue(Coroutine co, bool atEndOfFrame) => (atEndOfFrame ? endOfFrame : nextFrame).Add(co);
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<(float at, Action act)> delayed = new List<(float, Action)>();
        static readonly List<(MonoBehaviour mb, string method, MonoBehaviour.Timer timer)> timers = new List<(MonoBehaviour, string, MonoBehaviour.Timer)>();
        static readonly Queue<Action> mainThread = new Queue<Action>();
        public static int MainThreadId { get; private set; } = Thread.CurrentThread.ManagedThreadId;

        /// <summary>Seconds of game time one frame lasts.</summary>
        public static float FrameTime = 1f / 30f;
        /// <summary>Real seconds slept per game second (1 = real time, 0 = as fast as possible).</summary>
        public static float RealTimeScale = 1f;

        public static void Post(Action a) { lock (mainThread) mainThread.Enqueue(a); }
        internal static void Delay(float t, Action a) => delayed.Add((Time.time + t, a));
        internal static void AddTimer(MonoBehaviour mb, string m, MonoBehaviour.Timer t) => timers.Add((mb, m, t));
        internal static void QueueStart(MonoBehaviour mb) { if (!mb.started && !startQueue.Contains(mb)) startQueue.Add(mb); }

        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Find(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out var m)) return m;
            for (var tt = t; tt != null && tt != typeof(MonoBehaviour) && m == null; tt = tt.BaseType)
                m = tt.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methodCache[(t, name)] = m;
        }
        internal static object Call(MonoBehaviour mb, string name)
        {
            var m = Find(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }
        internal static void Report(Exception e)
        {
            Debug.LogException(e);
        }

        /// <summary>Awake and OnEnable of one component on an active object.</summary>
        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) { Call(mb, "OnEnable"); QueueStart(mb); }
        }
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            }
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed && go.activeInHierarchy) { Call(mb, "OnEnable"); QueueStart(mb); }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    mb.StopAllCoroutines();
                    if (mb.enabled) Call(mb, "OnDisable");
                }
        }

        static IEnumerable<MonoBehaviour> Active()
        {
            var list = new List<MonoBehaviour>();
            foreach (var root in SceneManagement.SceneManager.AllRoots()) Collect(root, list);
            return list;
        }
        static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            if (go.destroyed || !go.activeSelf) return;
            foreach (var c in go.components) if (c is MonoBehaviour mb && mb.enabled && mb.awoken) list.Add(mb);
            foreach (var child in go.transform.children) Collect(child.gameObject, list);
        }

        /// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
        public static void Frame()
        {
            Time.BeginFrame(FrameTime);
            while (true)
            {
                Action a;
                lock (mainThread) { if (mainThread.Count == 0) break; a = mainThread.Dequeue(); }
                try { a(); } catch (Exception e) { Report(e); }
            }
            RunStarts();
            foreach (var (at, act) in delayed.Where(d => d.at <= Time.time).ToArray())
            {
                delayed.Remove((at, act));
                try { act(); } catch (Exception e) { Report(e); }
            }
            foreach (var t in timers.ToArray())
            {
                if (t.timer.cancelled || t.mb.destroyed) { timers.Remove(t); continue; }
                if (t.timer.at > Time.time || !t.mb.isActiveAndEnabled) continue;
                Call(t.mb, t.method);
                if (t.timer.repeat > 0) t.timer.at += t.timer.repeat; else timers.Remove(t);
            }
            var active = Active().ToList();
            foreach (var mb in active) if (!mb.destroyed && mb.isActiveAndEnabled && mb.started) Call(mb, "Update");
            // As in Unity, waiting coroutines resume in the order they last yielded.
            var frameQueue = nextFrame;
            nextFrame = new List<Coroutine>();
            foreach (var co in frameQueue) if (!co.done) co.Step();
            RunStarts();
            foreach (var mb in Active().ToList()) if (!mb.destroyed && mb.isActiveAndEnabled && mb.started) Call(mb, "LateUpdate");
            var endQueue = endOfFrame;
            endOfFrame = new List<Coroutine>();
            foreach (var co in endQueue) if (!co.done) co.Step();
            FlushDestroy();
            SceneManagement.SceneManager.ApplyPendingLoad();
            Time.frameCount++;
        }
        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                var batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (var mb in batch)
                {
                    if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    var r = Call(mb, "Start");
                    if (r is IEnumerator e && !mb.destroyed && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
                }
            }
        }
        internal static void FlushDestroy()
        {
            var list = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (var o in list) Object.DestroyImmediate(o);
        }

        /// <summary>Runs frames for the given game seconds (at least one frame).</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            do
            {
                var started = DateTime.UtcNow;
                Frame();
                int sleep = (int)(FrameTime * RealTimeScale * 1000) - (int)(DateTime.UtcNow - started).TotalMilliseconds;
                Thread.Sleep(Math.Max(sleep, RealTimeScale > 0 ? 1 : 0));
            } while (Time.time < end);
        }

        /// <summary>Runs frames until the condition holds or the game seconds run out; says whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            float end = Time.time + seconds;
            while (!condition())
            {
                if (Time.time >= end) return false;
                Run(FrameTime / 2);
            }
            return true;
        }

        /// <summary>Forgets every scene object and queued call, as a fresh start of the app does.</summary>
        public static void Reset()
        {
            foreach (var root in SceneManagement.SceneManager.AllRoots().ToArray()) root.DestroyNow();
            pendingDestroy.Clear(); startQueue.Clear(); delayed.Clear(); timers.Clear(); nextFrame.Clear(); endOfFrame.Clear();
            lock (mainThread) mainThread.Clear();
            SceneManagement.SceneManager.ResetScenes();
            MainThreadId = Thread.CurrentThread.ManagedThreadId;
        }
    }

    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
        internal static void BeginFrame(float dt) { deltaTime = dt * timeScale; time += deltaTime; }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        volatile bool done;
        public bool isDone { get => done; internal set { done = value; if (value) Runtime.Post(() => completed?.Invoke(this)); } }
        public virtual float progress => done ? 1f : 0f;
        public event Action<AsyncOperation> completed;
    }

    /// <summary>A running coroutine: a stack of nested enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, EndOfFrame }
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait waitsFor = Wait.Frame;
        float waitUntil;
        Func<bool> waitCondition;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; root = routine; stack.Push(routine); }

        internal void Step()
        {
            if (done) return;
            if (Time.time < waitUntil || waitCondition != null && !waitCondition()) { Runtime.Queue(this, false); return; }
            waitCondition = null;
            waitsFor = Wait.Frame;
            Advance();
            if (!done) Runtime.Queue(this, waitsFor == Wait.EndOfFrame);
        }
        void Advance()
        {
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Runtime.Report(e); Finish(); return; }
                if (done) return;
                if (!moved) { stack.Pop(); continue; }
                var y = top.Current;
                switch (y)
                {
                    case null: return;
                    case WaitForSeconds w: waitUntil = Time.time + w.seconds - 0.0001f; return;
                    case WaitForEndOfFrame _: waitsFor = Wait.EndOfFrame; return;
                    case Coroutine c: waitCondition = () => c.done; return;
                    case AsyncOperation op: waitCondition = () => op.isDone; return;
                    case CustomYieldInstruction cy: waitCondition = () => !cy.keepWaiting; return;
                    case IEnumerator nested: stack.Push(nested); continue;
                    default: return;
                }
            }
            Finish();
        }
        void Finish() { done = true; owner.coroutines.Remove(this); }
    }
}
