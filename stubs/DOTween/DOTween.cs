// Stand-in for DOTween (DG.Tweening): tweens and sequences that run by themselves on scaled game time, driven by a hidden component's Update
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal bool killed;
        internal bool inSequence;
        float elapsed;
        int doneLoops;

        // Puts the tween at time t (0..duration) of its current loop.
        internal abstract void Goto(float t);
        internal virtual void Rewind() { }

        internal void Step(float dt)
        {
            elapsed += dt;
            while (!killed)
            {
                if (elapsed < duration)
                {
                    Goto(elapsed);
                    return;
                }
                Goto(duration);
                if (killed || (loops >= 0 && ++doneLoops >= loops))
                {
                    killed = true;
                    return;
                }
                elapsed = duration > 0f ? elapsed - duration : 0f;
                Rewind();
                if (duration <= 0f)
                    return;
            }
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Action start;
        readonly Action<float> apply;
        readonly bool linear;
        bool started;

        internal Tweener(UnityEngine.Object target, float duration, Action start, Action<float> apply, bool linear = false)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
            this.apply = apply;
            this.linear = linear;
            DOTween.Add(this);
        }

        internal override void Goto(float t)
        {
            // As DOTween's safe mode: a tween whose target is gone dies quietly.
            if (!target)
            {
                killed = true;
                return;
            }
            if (!started)
            {
                started = true;
                start();
            }
            float k = duration > 0f ? Mathf.Clamp01(t / duration) : 1f;
            apply(linear ? k : k * (2f - k)); // DOTween's default ease, OutQuad
        }
    }

    public class Sequence : Tween
    {
        class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        readonly List<Item> items = new List<Item>();

        internal Sequence()
        {
            DOTween.Add(this);
        }

        internal Sequence Add(Tween tween, TweenCallback callback, float length)
        {
            items.Add(new Item { at = duration, tween = tween, callback = callback });
            duration += length;
            return this;
        }

        internal override void Goto(float t)
        {
            foreach (var item in items)
            {
                if (killed || t < item.at)
                    return;
                if (item.done)
                    continue;
                if (item.tween != null)
                {
                    if (!item.tween.killed)
                        item.tween.Goto(t - item.at);
                    item.done = t >= item.at + item.tween.duration;
                }
                else
                {
                    item.done = true;
                    if (item.callback != null)
                        item.callback();
                }
            }
        }

        internal override void Rewind()
        {
            foreach (var item in items)
                item.done = false;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();
        static Driver driver;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween t)
        {
            if (!driver)
            {
                // A new world (EngineHost.Reset destroyed the old driver): the old world's tweens go with it.
                active.Clear();
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideInHierarchy;
                driver = go.AddComponent<Driver>();
            }
            active.Add(t);
        }

        internal class Driver : MonoBehaviour
        {
            void Update()
            {
                float dt = Time.deltaTime;
                // Tweens started by callbacks in this frame begin at the next one.
                for (int i = 0, n = active.Count; i < n; i++)
                {
                    var t = active[i];
                    if (!t.killed && !t.inSequence)
                        t.Step(dt);
                }
                active.RemoveAll(t => t.killed || t.inSequence);
            }
        }
    }

    public static class TweenExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            t.inSequence = true;
            return s.Add(t, null, t.duration);
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            return s.Add(null, null, interval);
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            return s.Add(null, callback, 0f);
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        /// <summary>Stops the tween and whatever it still has pending; with complete, it first jumps to its end. Harmless on a dead tween.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed)
                return;
            if (complete)
                t.Goto(t.duration);
            t.killed = true;
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localPosition, k => target.localPosition = from + (endValue - from) * k);
        }

        /// <summary>
        /// vibrato and randomness are ignored in this stub: every frame takes a fresh random offset
        /// inside a sphere of the current strength. DOTween instead shakes through a number of
        /// points set by vibrato, with randomness limiting how far each direction turns.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localPosition, k =>
            {
                float s = k >= 1f ? 0f : strength * (fadeOut ? 1f - k : 1f);
                Vector3 p = from + UnityEngine.Random.insideUnitSphere * s;
                target.localPosition = snapping ? new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z)) : p;
            }, true);
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return To(target, duration, () => target.fieldOfView, v => target.fieldOfView = v, endValue);
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return To(target, duration, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return To(target, duration, () => target.volume, v => target.volume = v, endValue);
        }

        // A float from its value when the tween starts to endValue.
        static Tweener To(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float endValue)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = get(), k => set(from + (endValue - from) * k));
        }
    }
}
