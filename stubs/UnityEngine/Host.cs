// Stand-in for the Unity engine's player loop: the frame loop, messages (Awake, OnEnable, Start,
// Update, OnDisable, OnDestroy, application pause and quit), coroutines, end-of-frame destruction,
// cloning for Instantiate, scene loading through builders that the host registers, and a
// single-threaded TaskScheduler so that ContinueWith callbacks run on the frame loop; the loop's
// SynchronizationContext, as Unity's main thread has one, posts onto that scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame passes this same step to Time.Advance, a fixed 30 frames a second, whereas
        /// Unity's frame time varies from frame to frame.
        /// </summary>
        public const float FrameStep = 1f / 30f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, Action<string>> builders = new Dictionary<string, Action<string>>();
        static readonly List<(string name, bool additive)> pendingScenes = new List<(string, bool)>();
        static readonly FrameScheduler scheduler = new FrameScheduler();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        public static int Frame { get; private set; }

        static readonly List<Action> nextFrame = new List<Action>();
        /// <summary>Runs an action at the start of the next frame (a service's answer arriving).</summary>
        public static void NextFrame(Action a) { nextFrame.Add(a); }

        /// <summary>Runs a ticker each frame until it answers false (DOTween).</summary>
        public static void AddTicker(Func<bool> t) { tickers.Add(t); }
        public static string ActiveScene = "";
        public static readonly List<string> Output = new List<string>();

        /// <summary>Prints a line that a player or the host would see (OpenURL, FB.Canvas.Pay...).</summary>
        public static void Print(string line) { Output.Add(line); Console.WriteLine(line); }

        public static void RegisterScene(string name, Action<string> builder) { builders[name] = builder; }

        /// <summary>Stand-ins forget what a process would forget at a new run.</summary>
        public static event Action Resetting;

        /// <summary>Forgets every object, coroutine and pending work: a fresh engine, as at a new run.</summary>
        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (var g in objects.ToList()) Kill(g, false);
            objects.Clear(); coroutines.Clear(); toDestroy.Clear(); tickers.Clear(); nextFrame.Clear(); pendingScenes.Clear();
            Time.Reset(); Input.Reset(); ActiveScene = ""; Output.Clear();
        }

        internal static void Register(GameObject g) { objects.Add(g); }

        /// <summary>Host side: makes a root object a prefab asset, outside every scene; Instantiate makes live copies.</summary>
        public static GameObject Asset(GameObject g) { g.asset = true; g.keep = true; return g; }
        internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed).ToList(); }
        internal static IEnumerable<GameObject> Hierarchy(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (var d in Hierarchy(c.gameObject)) yield return d;
        }

        static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
            return methods[(t, name)] = m;
        }

        /// <summary>Calls a message method by name, as Unity's SendMessage does; starts it as a coroutine when it returns IEnumerator.</summary>
        public static void Send(Component c, string name, params object[] args)
        {
            if (c.destroyed) return;
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return;
            object[] a = m.GetParameters().Length == 0 ? null : args.Length > 0 ? args : new object[] { null };
            object r;
            try { r = m.Invoke(c, a); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
            if (r is IEnumerator e2 && c is MonoBehaviour mb) StartCoroutine(mb, e2);
        }

        static List<Component> deferred;

        internal static void Wake(Component c)
        {
            if (deferred != null) { deferred.Add(c); return; }
            if (!(c is Behaviour b) || b.awoken || c.destroyed) return;
            b.awoken = true;
            Send(c, "Awake");
            if (b.enabled && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            foreach (var x in Hierarchy(g).Where(h => h.activeSelf).ToList())
                foreach (var c in x.components.OfType<Behaviour>().ToList())
                {
                    if (nowActive) { if (!c.awoken) Wake(c); else if (c.enabled) Send(c, "OnEnable"); }
                    else if (c.awoken && c.enabled) Send(c, "OnDisable");
                }
        }

        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && which(c))) c.done = true;
        }

        internal static void Destroy(Object o) { if (o != null && !toDestroy.Contains(o)) toDestroy.Add(o); }

        static void Kill(Object o, bool messages = true)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform c in g.transform.children.ToList()) Kill(c.gameObject, messages);
                foreach (var c in g.components.ToList()) Kill(c, messages);
                g.transform._parent?.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (messages && c is Behaviour b && b.awoken)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
                    Send(c, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                foreach (var co in coroutines.Where(x => x.owner == (object)c)) co.done = true;
            }
            else o.destroyed = true;
        }

        // ---------- cloning ----------
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(src, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc && !(sc is Transform))
                    CopyFields(sc, (Component)pair.Value, map);
            ((RectTransform)copy.transform).sizeDelta = ((RectTransform)src.transform).sizeDelta;
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.name = src.name + "(Clone)";
            if (copy.activeInHierarchy) ActivationChanged(copy, true);
            return original is GameObject ? (Object)copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) g.SetActive(false);
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localScale = src.transform.localScale;
            g.transform.localRotation = src.transform.localRotation;
            map[src] = g; map[src.transform] = g.transform;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.AddRaw(n);
                map[c] = n;
            }
            foreach (Transform ch in src.transform.children)
            {
                GameObject cg = CopyTree(ch.gameObject, map);
                cg.transform._parent = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            // Every instance field below Component is copied, private and unserialized ones
            // included, and references to objects inside the copied tree are remapped to their
            // copies; Unity's Instantiate carries over only serialized fields, so a private field
            // set at run time keeps its value in a copy here but is reset in Unity.
            for (Type t = src.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "awoken" || f.Name == "started") continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            // C# delegates are copied as well, and each target that was copied is swapped for its
            // copy; Unity does not serialize delegate fields, so its copies start without them.
            if (v is Delegate d)
                return Delegate.Combine(d.GetInvocationList().Select(x => x.Target != null && map.TryGetValue(x.Target, out var nt)
                    ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x).ToArray());
            if (v is Events.UnityEventBase ev) { var n = (Events.UnityEventBase)Activator.CreateInstance(ev.GetType()); n.CopyFrom(ev, x => (Delegate)Remap(x, map)); return n; }
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) n.Add(Remap(x, map));
                return n;
            }
            return v;
        }

        // ---------- frames ----------
        /// <summary>Runs one frame inside the frame scheduler, then every continuation it queued.</summary>
        public static void Step() { Run(FrameBody); }

        /// <summary>Runs simulated seconds at once.</summary>
        public static void Wait(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / FrameStep));
            for (int i = 0; i < n; i++) Step();
        }

        /// <summary>Runs code on the frame loop (inside the scheduler), e.g. a host command; its own exception is thrown to the host.</summary>
        public static void Run(Action a)
        {
            var t = new Task(a);
            scheduler.hostTask = t;
            var caller = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try { t.Start(scheduler); scheduler.Drain(); }
            finally { SynchronizationContext.SetSynchronizationContext(caller); }
            if (t.IsFaulted) throw t.Exception.InnerException;
        }

        static readonly LoopContext context = new LoopContext();
        sealed class LoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                Task.Factory.StartNew(() =>
                {
                    d(state);
                    if (state is Task t && t.IsFaulted) Debug.LogException(t.Exception.InnerException);
                }, CancellationToken.None, TaskCreationOptions.None, scheduler);
            }
        }

        static void FrameBody()
        {
            Frame++;
            Time.Advance(FrameStep);
            var answers = nextFrame.ToList(); nextFrame.Clear();
            foreach (var a in answers) a();
            scheduler.DrainInline();
            foreach (var b in Behaviours())
                if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Send(b, "Start"); }
            Physics2D.Simulate();
            scheduler.DrainInline();
            // The frame loop never sends FixedUpdate or LateUpdate, which Unity also sends to
            // behaviours.
            foreach (var b in Behaviours())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, "Update");
            scheduler.DrainInline();
            // OnGUI is sent once a frame, before any coroutine resumes; Unity sends it once for
            // each GUI event, often more than once a frame, and resumes coroutines that yielded
            // null right after Update.
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Send(b, "OnGUI");
            foreach (var t in tickers.ToList()) if (!t()) tickers.Remove(t);
            foreach (var co in coroutines.ToList()) if (!co.endOfFrame) co.Step();
            scheduler.DrainInline();
            foreach (var co in coroutines.ToList()) if (co.endOfFrame) co.Step();
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
            EndOfFrame();
        }

        static List<Behaviour> Behaviours()
        {
            return objects.ToList().Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.awoken).ToList();
        }

        static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToList(); toDestroy.Clear();
                foreach (var o in list) Kill(o);
            }
            while (pendingScenes.Count > 0)
            {
                var (name, additive) = pendingScenes[0];
                pendingScenes.RemoveAt(0);
                if (!additive)
                    foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) Kill(g);
                ActiveScene = additive ? ActiveScene : name;
                // A name with no registered builder throws here, at the end of the frame, after a
                // non-additive load has already destroyed the old roots and changed ActiveScene;
                // Unity reports an unknown scene when LoadScene is called and keeps the current
                // scene.
                if (!builders.TryGetValue(name, out var build)) throw new InvalidOperationException("no scene named " + name);
                // As a scene loads: every object exists before the first Awake.
                deferred = new List<Component>();
                try { build(name); }
                finally
                {
                    var made = deferred; deferred = null;
                    foreach (var c in made) if (c.gameObject.activeInHierarchy) Wake(c);
                }
            }
        }

        internal static void QueueScene(string name, bool additive) { pendingScenes.Add((name, additive)); }

        /// <summary>Sends an application message (OnApplicationPause, OnApplicationQuit) to every live behaviour.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            Run(() => { foreach (var b in Behaviours()) Send(b, message, args); });
        }

        sealed class FrameScheduler : TaskScheduler
        {
            readonly Queue<Task> queue = new Queue<Task>();
            int owner = -1;
            protected override void QueueTask(Task task) { lock (queue) queue.Enqueue(task); }
            protected override bool TryExecuteTaskInline(Task task, bool prev)
            {
                return Environment.CurrentManagedThreadId == owner && TryExecuteTask(task);
            }
            protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }
            Task Next() { lock (queue) return queue.Count > 0 ? queue.Dequeue() : null; }
            public void Drain()
            {
                owner = Environment.CurrentManagedThreadId;
                DrainInline();
            }
            /// <summary>Runs what is queued; an exception in a continuation is logged, as Unity logs it.</summary>
            public void DrainInline()
            {
                for (Task t; (t = Next()) != null;)
                    if (TryExecuteTask(t) && t.IsFaulted && t != hostTask) Debug.LogException(t.Exception.InnerException);
            }
            public Task hostTask;
        }
    }

    public class YieldInstruction { }
    public class CustomYieldInstruction : YieldInstruction { public virtual bool keepWaiting { get { return false; } } }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> p) { predicate = p; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        object waiting;
        float until;
        int yieldFrame = -1;

        internal void Step()
        {
            if (done) return;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
            if (yieldFrame == Host.Frame && !endOfFrame) return;
            if (waiting is WaitForSeconds && Time.time < until) return;
            if (waiting is CustomYieldInstruction cy && cy.keepWaiting) return;
            if (waiting is Coroutine c && !c.done) return;
            endOfFrame = false;
            waiting = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                if (y is WaitForSeconds w) until = Time.time + w.seconds;
                if (y is WaitForEndOfFrame) endOfFrame = true;
                waiting = y;
                yieldFrame = Host.Frame;
                return;
            }
            done = true;
        }
    }
}
