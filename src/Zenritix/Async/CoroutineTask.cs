using System.Collections;

namespace Zenritix.Async
{
    /// <summary>
    /// A coroutine run on the Handler singleton, so it outlives the object that asked for it.
    /// </summary>
    public class CoroutineTask
    {
        private readonly IEnumerator coroutine;

        private bool running;

        public CoroutineTask(IEnumerator coroutine, bool autoStart)
        {
            this.coroutine = coroutine;
            if (autoStart)
            {
                Start();
            }
        }

        public void Start()
        {
            if (!running)
            {
                running = true;
                Handler.Instance.StartCoroutine(Run());
            }
        }

        private IEnumerator Run()
        {
            while (coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }
            running = false;
        }
    }
}
