/*
 * Loads one Resources asset asynchronously as a weighted load step. Excec starts the request and
 * yields each frame until it is done. It then hands the asset and the stored position to the
 * finish callback and marks itself finished. Progress blends the request's own progress with
 * whether that callback has run.
 */
using UnityEngine;
using System.Collections;


namespace brinenor.scene
{
    //读取资源过程 
    public class ResourcesLoadProcess : IProcess
    {
        public delegate void FinishedLoad(Object o, Vector3 position);
        //变量 
        private string prefabPath;
        private Vector3 position;
        private int weight;
        private ResourceRequest req;
        private bool isFinished;
        private FinishedLoad onFinishedLoad = null;

        //构造函数 
        public ResourcesLoadProcess(int weight, string prefabPath, Vector3 position, FinishedLoad onFinishedLoad = null)
        {
            this.prefabPath = prefabPath;
            this.position = position;
            this.weight = weight;
            // With no callback given, the default instantiates the loaded asset and moves the copy
            // to the given position.
            if (null == onFinishedLoad)
            {
                this.onFinishedLoad = delegate(UnityEngine.Object o, Vector3 pos)
                    {
                        var go = UnityEngine.Object.Instantiate(o) as GameObject;
                        go.transform.position = pos;
                    };
            }
            else
            {
                this.onFinishedLoad = onFinishedLoad;
            }
        }

        //实现功能的方法 
        public IEnumerator Excec()
        {
            isFinished = false;
            //加载 
            req = Resources.LoadAsync(prefabPath);
            while (!req.isDone)
            {
                yield return null;
            }
            //完成加载 
            if (null != onFinishedLoad)
            {
                onFinishedLoad(req.asset, position);
            }
            else {
                Debug.Log("onFinished null + " + prefabPath);
            }
            //结束 
            isFinished = true;
            yield return null;
        }

        //获取进度的方法 
        public float GetProgress()
        {
            // The request fills 70% and the finished callback the last 30%: at request progress
            // 0.5 this gives 0.35, and only after the callback runs can it reach 1.0. Before Excec
            // starts, it is 0.
            return null == req ? 0 : req.progress * 0.7f + (isFinished ? 0.3f : 0);
        }


        //获取权重的方法 
        public int GetWeight()
        {
            return weight;
        }
    }
}
