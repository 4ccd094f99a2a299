// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, the base of scripts (messages by name, coroutines)
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started, startQueued;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }
    }
}
