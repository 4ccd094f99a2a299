// Stand-in for the Unity engine (UnityEngine): Animator (remembers the state played and the parameters set, animates nothing) and AnimatorStateInfo
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime;

        public bool IsName(string stateName) => name == stateName || (name != null && name.EndsWith("." + stateName));
        public int shortNameHash => Animator.StringToHash(name);
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public bool applyRootMotion;
        [SerializeField] private string m_State;
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public string stateName => m_State;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => m_State = stateName;
        public void CrossFade(string stateName, float transitionDuration, int layer = -1) => m_State = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { name = m_State };
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0f;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
        public void Rebind() { }
        public static int StringToHash(string name) => name == null ? 0 : name.GetHashCode();
    }
}
