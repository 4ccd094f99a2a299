// Stand-in for the Unity engine (UnityEngine): AnimationCurve, keys evaluated as Hermite splines, clamped outside the keys
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The curve always clamps past the end keys and ignores key weights. Unity also honours
    /// preWrapMode, postWrapMode and weighted tangents.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }

        public int length => m_Keys.Count;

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
    }
}
