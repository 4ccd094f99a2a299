/*
 * Wraps an existing enumerator as a weighted load step. Excec passes on each value the enumerator
 * yields, and progress jumps from 0 to 1 only once the enumerator is exhausted. The weight is
 * fixed at 1.
 */
using UnityEngine;
using System.Collections;

namespace brinenor.scene
{
    //协程过程 
    public class CoroutineProcess : IProcess
    {
        //变量 
        private IEnumerator iEnumerator;
        private bool isFinished;

        //构造函数 
        public CoroutineProcess(IEnumerator iEnumerator)
        {
            this.iEnumerator = iEnumerator;
        }

        //实现功能的方法 
        public IEnumerator Excec()
        {
            isFinished = false;
            // A null enumerator counts as finished at once.
            if (null != iEnumerator)
            {
                while (iEnumerator.MoveNext())
                {
                    yield return iEnumerator.Current;
                }
            }
            isFinished = true;
            yield return null;
        }

        //获取进度的方法 
        public float GetProgress()
        {
            return isFinished ? 1 : 0;
        }

        public int GetWeight()
        {
            return 1;
        }
    }
}
