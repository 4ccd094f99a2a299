// Stand-in for the Unity engine (UnityEngine): EngineHost, the host's frame loop (messages, fixed steps, triggers, coroutines, destroys)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Collider> colliders = new List<Collider>();
        private static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly HashSet<Object> queued = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> messages = new Dictionary<(Type, string, bool), MethodInfo>();
        private static HashSet<long> contacts = new HashSet<long>(), touching = new HashSet<long>();
        private static readonly List<(Collider c, Vector3 min, Vector3 max, Rigidbody rb, Vector3[] axes)> live = new List<(Collider, Vector3, Vector3, Rigidbody, Vector3[])>();
        private static readonly List<(Collider, Collider)> fire = new List<(Collider, Collider)>();
        private static double frameTime, fixedTime;
        private static int fixedCount;
        private static bool inFrame;

        /// <summary>Empty world: every object gone, time, input, prefab cache, PlayerPrefs state and coroutines reset.</summary>
        public static void Reset()
        {
            foreach (var g in objects)
                Silence(g);
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            starts.Clear();
            destroyQueue.Clear();
            queued.Clear();
            coroutines.Clear();
            contacts.Clear();
            Resources.Clear();
            PlayerPrefs.Forget();
            Input.Clear();
            Time.Clear();
            frameTime = fixedTime = 0;
            fixedCount = 0;
            inFrame = false;
        }

        internal static void Silence(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components)
                c.destroyed = true;
            foreach (var t in g.transform.children)
                Silence(t.go);
        }

        /// <summary>Runs one frame of dt seconds (unscaled).</summary>
        public static void Frame(float dt = 1f / 60)
        {
            inFrame = true;
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledNow += dt;
            float sdt = dt * Time.timeScale;
            frameTime += sdt;
            Time.now = frameTime;
            Time.deltaTime = sdt;
            RunStarts();
            float fdt = Time.fixedDeltaTime;
            // Fixed steps are not capped here, and dt is used whole: a 1 s frame with a 0.02 s
            // fixed step runs 50 FixedUpdate steps in one frame. Unity clamps the frame's time to
            // Time.maximumDeltaTime, which limits that catch-up.
            while (fdt > 0 && fixedTime + fdt <= frameTime + 1e-6)
            {
                fixedTime += fdt;
                Time.now = fixedTime;
                Time.deltaTime = fdt;
                Each("FixedUpdate");
                Triggers();
                fixedCount++;
                Resume(0);
            }
            Time.now = frameTime;
            Time.deltaTime = sdt;
            RunStarts();
            Each("Update");
            Resume(1);
            Each("LateUpdate");
            Resume(2);
            for (int guard = 0; destroyQueue.Count > 0 && guard < 100; guard++)
            {
                var list = destroyQueue.ToArray();
                destroyQueue.Clear();
                queued.Clear();
                foreach (var o in list)
                    if (!o.destroyed)
                        DestroyNow(o);
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.done);
            inFrame = false;
        }

        /// <summary>Runs frames of 1/60 s for that many seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60.0); i > 0; i--)
                Frame(1f / 60);
        }

        internal static void Track(Component c)
        {
            if (c is MonoBehaviour b)
                behaviours.Add(b);
            else if (c is Collider col)
                colliders.Add(col);
        }

        private static MethodInfo Message(Type type, string name, bool withCollider)
        {
            var key = (type, name, withCollider);
            if (messages.TryGetValue(key, out var m))
                return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (mi.Name != name || mi.ContainsGenericParameters)
                        continue;
                    var ps = mi.GetParameters();
                    if (withCollider ? ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(typeof(Collider)) : ps.Length == 0)
                    {
                        m = mi;
                        break;
                    }
                }
            }
            messages[key] = m;
            return m;
        }

        private static object Send(MonoBehaviour b, string name, Collider other = null)
        {
            var m = Message(b.GetType(), name, other is not null);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(b, other is null ? null : new object[] { other });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>Sends a message to every live script on the object (SendMessage, OnTriggerEnter).</summary>
        internal static void SendAll(GameObject g, string name, Collider other = null)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    Send(mb, name, other);
        }

        private static void Each(string name)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                var b = behaviours[i];
                if (b.started && b.onEnabled && !b.destroyed)
                    Send(b, name);
            }
        }

        private static void RunStarts()
        {
            for (int i = 0; i < starts.Count; i++)
            {
                var b = starts[i];
                if (b.destroyed || b.started || !b.onEnabled)
                    continue;
                b.started = true;
                if (Send(b, "Start") is IEnumerator e)
                    StartCoroutine(b, e);
            }
            starts.RemoveAll(b => b.started || b.destroyed);
        }

        /// <summary>Brings one script's Awake/OnEnable/OnDisable up to date with its object's active state and enabled flag.</summary>
        internal static void SyncBehaviour(MonoBehaviour b)
        {
            var g = b.go;
            if (g == null || g.prefab || g.dying || b.destroyed)
                return;
            if (!b.awoken && g.activeInHierarchy)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool on = b.awoken && !b.destroyed && b.enabledFlag && g.activeInHierarchy;
            if (on && !b.onEnabled)
            {
                b.onEnabled = true;
                if (!b.started && !b.startQueued)
                {
                    b.startQueued = true;
                    starts.Add(b);
                }
                Send(b, "OnEnable");
            }
            else if (!on && b.onEnabled)
            {
                b.onEnabled = false;
                if (!g.activeInHierarchy)
                    StopCoroutines(b);
                Send(b, "OnDisable");
            }
        }

        internal static void SyncTree(GameObject g)
        {
            if (g.prefab || g.destroyed)
                return;
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour b)
                    SyncBehaviour(b);
            foreach (var t in g.transform.children.ToArray())
                SyncTree(t.go);
        }

        internal static void QueueDestroy(Object o)
        {
            if (queued.Add(o))
                destroyQueue.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                Kill(g);
                g.transform.Link(null);
            }
            else if (o is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                Kill(c);
                c.go.components.Remove(c);
            }
            else
                o.destroyed = true;
        }

        private static void Kill(GameObject g)
        {
            if (g.dying)
                return;
            g.dying = true;
            foreach (var c in g.components.ToArray())
                Kill(c);
            foreach (var t in g.transform.children.ToArray())
                Kill(t.go);
            g.destroyed = true;
        }

        private static void Kill(Component c)
        {
            if (c.destroyed)
                return;
            if (c is MonoBehaviour b && !c.go.prefab)
            {
                if (b.onEnabled)
                {
                    b.onEnabled = false;
                    Send(b, "OnDisable");
                }
                StopCoroutines(b);
                if (b.awoken)
                    Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (b.go == null || !b.go.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + b.go?.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(b, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void StopCoroutines(MonoBehaviour b)
        {
            foreach (var c in coroutines)
                if (ReferenceEquals(c.owner, b))
                    c.done = true;
        }

        private static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (c.done)
                    return;
                if (!more)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator inner)
                {
                    c.stack.Push(inner);
                    continue;
                }
                c.wait = y;
                c.frame = y is WaitForFixedUpdate ? fixedCount : y is WaitForEndOfFrame && inFrame ? Time.frameCount : Time.frameCount + 1;
                if (y is WaitForSeconds w)
                    c.until = Time.now + w.seconds;
                return;
            }
        }

        // phase 0: after a fixed step, 1: after Update, 2: end of frame
        private static bool Ready(Coroutine c, int phase)
        {
            if (c.wait is WaitForFixedUpdate)
                return phase == 0 && fixedCount > c.frame;
            if (c.wait is WaitForEndOfFrame)
                return phase == 2 && Time.frameCount >= c.frame;
            if (phase != 1 || Time.frameCount < c.frame)
                return false;
            if (c.wait is WaitForSeconds)
                return Time.now >= c.until - 1e-7;
            if (c.wait is Coroutine other)
                return other.done;
            if (c.wait is AsyncOperation op)
                return op.isDone;
            return true;
        }

        private static void Resume(int phase)
        {
            int n = coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                var c = coroutines[i];
                if (c.done)
                    continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy)
                    c.done = true;
                else if (Ready(c, phase))
                    Step(c);
            }
        }

        // Runs every fixed step: the buffers are kept between steps; touching becomes contacts, the old contacts the next touching.
        private static void Triggers()
        {
            // Only OnTriggerEnter is raised here, on the first fixed step a pair overlaps. Unlike
            // Unity, no OnTriggerStay or OnTriggerExit is ever sent, and a pair that stops
            // touching can simply enter again later.
            live.Clear();
            touching.Clear();
            fire.Clear();
            // Only BoxColliders take part, so colliders of other shapes, which Unity tests as
            // well, never raise triggers here.
            foreach (var c in colliders)
                if (!c.destroyed && c.enabled && c is BoxCollider box && c.go.activeInHierarchy)
                {
                    box.WorldBox(out var min, out var max, out var axes);
                    live.Add((c, min, max, c.attachedRigidbody, axes));
                }
            for (int i = 0; i < live.Count; i++)
            {
                var a = live[i];
                for (int j = i + 1; j < live.Count; j++)
                {
                    var b = live[j];
                    // Layers are not consulted here; Unity also skips pairs whose layers its
                    // physics collision matrix keeps apart.
                    if ((!a.c.isTrigger && !b.c.isTrigger) || (a.rb is null && b.rb is null) || ReferenceEquals(a.rb, b.rb) || ReferenceEquals(a.c.go, b.c.go))
                        continue;
                    if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z
                        || !BoxCollider.Overlap((a.min + a.max) * 0.5f, a.axes, (b.min + b.max) * 0.5f, b.axes))
                        continue;
                    int ia = a.c.GetInstanceID(), ib = b.c.GetInstanceID();
                    long key = ((long)Math.Min(ia, ib) << 32) | (uint)Math.Max(ia, ib);
                    touching.Add(key);
                    if (!contacts.Contains(key))
                        fire.Add((a.c, b.c));
                }
            }
            (contacts, touching) = (touching, contacts);
            foreach (var (a, b) in fire)
            {
                if (a.destroyed || b.destroyed)
                    continue;
                Deliver(a, b);
                Deliver(b, a);
            }
        }

        private static void Deliver(Collider self, Collider other)
        {
            var rb = self.attachedRigidbody;
            SendAll(self.go, "OnTriggerEnter", other);
            if (rb is not null && !ReferenceEquals(rb.go, self.go))
                SendAll(rb.go, "OnTriggerEnter", other);
        }
    }
}
