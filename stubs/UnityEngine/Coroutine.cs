// Stand-in for the Unity engine (UnityEngine): Coroutine and the yield instructions (WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction, AsyncOperation)
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;
        internal int frame;
        internal double until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;
        /// <summary>
        /// Progress here is only 0 or 1, with nothing between, unlike Unity, which reports
        /// intermediate values while an operation loads.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
