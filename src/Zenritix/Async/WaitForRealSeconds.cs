using System.Collections;
using UnityEngine;

namespace Zenritix.Async
{
    /// <summary>
    /// Waits unscaled time, so it ends while the game is paused (timeScale 0) too.
    /// </summary>
    public class WaitForRealSeconds : CustomYieldInstruction
    {
        private readonly float endTime;

        public WaitForRealSeconds(float seconds)
        {
            endTime = Time.realtimeSinceStartup + seconds;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < endTime; }
        }

        public IEnumerator CoroutineMethod()
        {
            while (keepWaiting)
            {
                yield return null;
            }
        }
    }
}
