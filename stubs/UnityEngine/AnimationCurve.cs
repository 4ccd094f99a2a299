// Stand-in for the Unity engine (UnityEngine): AnimationCurve, keys evaluated as Hermite splines, clamped outside the keys
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

        public Keyframe[] keys
        {
            get => m_Keys.ToArray();
            set { m_Keys = new List<Keyframe>(value); m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }
        }

        public int length => m_Keys.Count;
        public Keyframe this[int i] => m_Keys[i];

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));

        public int AddKey(Keyframe key)
        {
            int i = m_Keys.FindIndex(k => k.time >= key.time);
            if (i >= 0 && m_Keys[i].time == key.time)
            {
                return -1;
            }
            if (i < 0) i = m_Keys.Count;
            m_Keys.Insert(i, key);
            return i;
        }

        public void RemoveKey(int i) => m_Keys.RemoveAt(i);

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
            float dt = k1.time - k0.time, t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * k0.outTangent * dt
                + (3f * t2 - 2f * t3) * k1.value + (t3 - t2) * k1.inTangent * dt;
        }

        public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
        {
            float s = t1 != t0 ? (v1 - v0) / (t1 - t0) : 0f;
            return new AnimationCurve(new Keyframe(t0, v0, 0f, s), new Keyframe(t1, v1, s, 0f));
        }

        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        public static AnimationCurve Constant(float t0, float t1, float v) => new AnimationCurve(new Keyframe(t0, v), new Keyframe(t1, v));
    }
}
