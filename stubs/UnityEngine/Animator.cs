// Stand-in for the Unity engine (UnityEngine): Animator (remembers the state played, animates nothing)

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        [SerializeField] private string m_State;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => m_State = stateName;
    }
}
