// Stand-in for the Unity player's internals: object registry, life-cycle messages (found by reflection at any
// access level, never `Reset`), the frame loop, coroutines, invokes by name, destruction at the end of the frame,
// Instantiate's deep clone and the filling of serialized references that a scene file would hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator routine;
        internal object wait;
        internal double resumeAt;
        internal int steppedFrame = -1;
        internal bool done;
    }
    /// <summary>
    /// This wait runs on the real clock, because Advance sets its resume time from Now and nothing
    /// scales it. In Unity, WaitForSeconds counts scaled time, so Time.timeScale stretches or
    /// freezes it.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    /// <summary>
    /// Unity's AsyncOperation makes isDone and progress public and also has allowSceneActivation
    /// and a completed event. This stub keeps isDone and progress internal and has none of the
    /// others, so scripts can only yield on it.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> doneCheck = () => true;
        internal Func<float> progressCheck;
        internal bool isDone { get { return doneCheck(); } }
        internal float progress { get { return isDone ? 1f : progressCheck == null ? 0f : progressCheck(); } }
    }

    internal static class Runtime
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<KeyValuePair<double, Object>> timedDestroy = new List<KeyValuePair<double, Object>>();
        internal static readonly HashSet<Behaviour> awoken = new HashSet<Behaviour>();
        internal static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        internal static readonly HashSet<Behaviour> enabledCalled = new HashSet<Behaviour>();
        internal static readonly List<string> errors = new List<string>();
        internal static int loading;
        internal static int frame;
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static double lastFrameTime;
        internal static double Now { get { return clock.Elapsed.TotalSeconds; } }

        internal sealed class InvokeEntry { public MonoBehaviour owner; public string method; public double due; public float repeat; public int frame; }

        internal static void Reset()
        {
            foreach (GameObject g in all.ToList()) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            all.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); timedDestroy.Clear();
            awoken.Clear(); started.Clear(); enabledCalled.Clear(); errors.Clear(); loading = 0; lastFrameTime = Now;
        }

        // ---------- registry ----------
        internal static void Register(GameObject g) { all.Add(g); }
        internal static bool IsPrefab(GameObject g) { return g.transform.root.gameObject.isPrefab; }
        internal static IEnumerable<GameObject> SceneObjects() { return all.Where(g => !g.destroyed && !IsPrefab(g)).ToList(); }
        internal static List<GameObject> SceneRoots() { return all.Where(g => !g.destroyed && !g.isPrefab && g.transform.parent == null).ToList(); }
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).Cast<Object>().ToList();
        }
        internal static GameObject FindPath(GameObject root, string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            if (root.name != parts[0]) return null;
            if (parts.Length == 1) return root;
            Transform t = root.transform.Find(parts[1]);
            return t == null ? null : t.gameObject;
        }

        // ---------- messages ----------
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, params Type[] args)
        {
            string key = type.FullName + "." + name + "/" + args.Length;
            MethodInfo m;
            if (methodCache.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Select(p => p.ParameterType).SequenceEqual(args));
                if (m != null) break;
            }
            methodCache[key] = m;
            return m;
        }
        internal static void Send(Object target, string message, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), message, args.Select(a => a.GetType()).ToArray());
            if (m != null) Call(target, m, args);
        }
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException, target, m.Name); }
            catch (Exception e) { LogException(e, target, m.Name); }
            return null;
        }
        internal static void LogException(Exception e, object target, string where)
        {
            string msg = "Exception in " + target.GetType().Name + "." + where + ": " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            errors.Add(msg);
            Debug.LogError(msg);
        }

        static void AwakeAndEnable(Behaviour b)
        {
            if (b.destroyed) return;
            if (!awoken.Contains(b))
            {
                awoken.Add(b);
                if (!behaviours.Contains(b)) behaviours.Add(b);
                Send(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && !enabledCalled.Contains(b))
            {
                enabledCalled.Add(b);
                Send(b, "OnEnable");
            }
        }
        static void Disable(Behaviour b)
        {
            if (enabledCalled.Remove(b)) Send(b, "OnDisable");
        }

        internal static void ComponentAdded(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || loading > 0 || IsPrefab(c.gameObject) || !c.gameObject.activeInHierarchy) return;
            AwakeAndEnable(b);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || loading > 0 || !awoken.Contains(b) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) AwakeAndEnable(b); else Disable(b);
        }
        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            if (loading > 0 || IsPrefab(g)) return;
            Walk(g, nowActive);
        }
        static void Walk(GameObject g, bool nowActive)
        {
            if (g.destroyed) return;
            foreach (Component c in g.components.ToList())
            {
                Behaviour b = c as Behaviour;
                if (b == null) continue;
                if (nowActive) { if (g.activeInHierarchy) AwakeAndEnable(b); }
                else
                {
                    Disable(b);
                    MonoBehaviour mb = b as MonoBehaviour;
                    if (mb != null) StopAllCoroutines(mb);
                }
            }
            foreach (Transform t in g.transform.children.ToList())
                if (t.gameObject.activeSelf) Walk(t.gameObject, nowActive);
        }
        /// <summary>Ends loading: Awake/OnEnable for every active scene behaviour, parents before children.</summary>
        internal static void AwakeScene()
        {
            foreach (GameObject root in SceneRoots()) if (root.activeSelf) Walk(root, true);
        }

        // ---------- destruction ----------
        internal static void ScheduleDestroy(Object o, float t)
        {
            if (t > 0) timedDestroy.Add(new KeyValuePair<double, Object>(Now + t, o));
            else if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o);
        }
        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                if (g.activeInHierarchy && !IsPrefab(g)) Walk(g, false);
                DestroyTree(g);
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                return;
            }
            Component c = o as Component;
            if (c != null)
            {
                // Unity logs an error when asked to destroy a Transform. This stub returns
                // silently and leaves the object whole.
                if (c is Transform) return;
                Behaviour b = c as Behaviour;
                if (b != null) Forget(b);
                if (c.gameObject != null) c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            o.destroyed = true;
        }
        static void DestroyTree(GameObject g)
        {
            foreach (Transform t in g.transform.children.ToList()) DestroyTree(t.gameObject);
            foreach (Component c in g.components.ToList())
            {
                Behaviour b = c as Behaviour;
                if (b != null) Forget(b);
                c.destroyed = true;
            }
            g.destroyed = true;
            all.Remove(g);
        }
        static void Forget(Behaviour b)
        {
            Disable(b);
            if (awoken.Contains(b)) Send(b, "OnDestroy");
            awoken.Remove(b); started.Remove(b); behaviours.Remove(b);
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null) { StopAllCoroutines(mb); invokes.RemoveAll(i => i.owner == mb); }
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.gameObject != null && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && c.routine == routine)) co.done = true;
        }
        internal static void StopCoroutine(Coroutine co) { if (co != null) co.done = true; }
        internal static void StopAllCoroutines(MonoBehaviour owner) { foreach (Coroutine co in coroutines.Where(c => c.owner == owner)) co.done = true; }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w == null) return co.steppedFrame != frame;
            if (w is WaitForSeconds || w is WaitForSecondsRealtime) return Now >= co.resumeAt;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
            if (w is Coroutine) return ((Coroutine)w).done;
            return co.steppedFrame != frame;
        }
        static void Advance(Coroutine co)
        {
            co.steppedFrame = frame;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e, co.owner, "coroutine"); co.done = true; return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator && !(cur is CustomYieldInstruction)) { co.stack.Push((IEnumerator)cur); continue; }
                co.wait = cur;
                if (cur is WaitForSeconds) co.resumeAt = Now + ((WaitForSeconds)cur).seconds;
                if (cur is WaitForSecondsRealtime) co.resumeAt = Now + ((WaitForSecondsRealtime)cur).seconds;
                return;
            }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || (co.owner.gameObject != null && !co.owner.gameObject.activeInHierarchy)) { co.done = true; continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---------- invokes ----------
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            // The delay is counted from the frame's real-clock time, and nothing scales it.
            // Unity's Invoke counts scaled time instead, so a time scale of zero holds it back
            // there.
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = lastFrameTime + Math.Max(0f, time), repeat = repeat, frame = frame });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method)); }
        internal static bool IsInvoking(MonoBehaviour owner, string method) { return invokes.Any(i => i.owner == owner && i.method == method); }
        static void RunInvokes()
        {
            double now = lastFrameTime;      // the frame's time: it stands still within a frame
            foreach (InvokeEntry e in invokes.Where(i => i.due <= now && i.frame != frame).ToList())
            {
                if (!invokes.Contains(e)) continue;
                if (e.repeat > 0) e.due = now + e.repeat; else invokes.Remove(e);
                if (e.owner.destroyed) { invokes.Remove(e); continue; }
                MethodInfo m = FindMethod(e.owner.GetType(), e.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Call(e.owner, m, new object[0]);
            }
        }

        // ---------- the frame ----------
        internal static void Frame()
        {
            EndOfFrame();       // what input destroyed between frames is gone before this frame runs anything
            frame++;
            double now = Now;
            // Here deltaTime is the real gap between frames, clamped to 0.1 s, with no time scale
            // applied. For example, a 0.25 s gap gives 0.1 here. Unity caps deltaTime at
            // Time.maximumDeltaTime, which is a third of a second by default, and multiplies it by
            // Time.timeScale.
            Time.deltaTime = (float)Math.Min(0.1, Math.Max(0.0, now - lastFrameTime));
            if (lastFrameTime == 0) Time.deltaTime = 1f / 30f;
            lastFrameTime = now;
            Input.BeginFrame();
            StartPending();
            // Unity also sends FixedUpdate on its physics steps. This loop never sends
            // FixedUpdate, so such methods are never called here.
            foreach (Behaviour b in behaviours.ToList())
                if (started.Contains(b) && !b.destroyed && b.isActiveAndEnabled) Send(b, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (Behaviour b in behaviours.ToList())
                if (started.Contains(b) && !b.destroyed && b.isActiveAndEnabled) Send(b, "LateUpdate");
            GUI.BeginFrame();
            foreach (Behaviour b in behaviours.ToList())
                if (started.Contains(b) && !b.destroyed && b.isActiveAndEnabled) Send(b, "OnGUI");
            GUI.EndFrame();
            RunCoroutines(true);
            EndOfFrame();
        }
        static void EndOfFrame()
        {
            foreach (var kv in timedDestroy.Where(k => k.Key <= Now).ToList()) { timedDestroy.Remove(kv); pendingDestroy.Add(kv.Value); }
            foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
        }
        /// <summary>Start, before anything else of the frame reaches them, for the behaviours enabled since the last frame.</summary>
        internal static void StartPending()
        {
            foreach (Behaviour b in behaviours.ToList())
                if (!started.Contains(b) && !b.destroyed && b.isActiveAndEnabled && awoken.Contains(b)) { started.Add(b); Send(b, "Start"); }
        }
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (Behaviour b in behaviours.ToList()) if (!b.destroyed && awoken.Contains(b)) Send(b, message, args);
        }
    }
}
