// Stand-in for the Unity engine (UnityEngine): Keyframe, one key of an AnimationCurve
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
    }
}
