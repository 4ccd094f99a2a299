using System.Collections.Generic;
using UnityEngine;

namespace Zenritix.Unity.GameObjects
{
    /// <summary>
    /// Copies of one prefab, each named goName so that ResourcesMgr.ReleaseObj finds the pool by the
    /// object's name. Free copies wait inactive under the pool.
    /// </summary>
    public class ObjectPool : MonoBehaviour
    {
        public int size;
        public string goName;
        public string path;
        public GameObject goPrefab;
        public bool isAuto;

        private List<GameObject> all = new List<GameObject>();
        private Stack<GameObject> free = new Stack<GameObject>();

        /// <summary>
        /// Loads the prefab from path unless goPrefab is set, then makes copies up to size.
        /// </summary>
        public void InitPool()
        {
            if (goPrefab == null)
            {
                goPrefab = Resources.Load<GameObject>(path);
            }
            if (goPrefab == null)
            {
                Zenritix.Debug.Debuger.LogError("ObjectPool " + goName + ": no prefab at " + path);
                return;
            }
            while (all.Count < size)
            {
                Release(Create());
            }
        }

        /// <summary>
        /// Takes every copy still handed out back and makes copies up to size again.
        /// </summary>
        public void RefreshPool()
        {
            all.RemoveAll(go => go == null);
            for (int i = all.Count - 1; i >= 0; i--)
            {
                Release(all[i]);
            }
            InitPool();
        }

        /// <summary>
        /// A free copy, active; a new one when none is free and isAuto, else null.
        /// </summary>
        public GameObject Obtain()
        {
            while (free.Count > 0)
            {
                GameObject go = free.Pop();
                if (go != null)
                {
                    go.SetActive(true);
                    return go;
                }
            }
            if (!isAuto || goPrefab == null)
            {
                return null;
            }
            return Create();
        }

        /// <summary>
        /// Resets the copy's RecycleObj components and keeps it inactive under the pool; a copy
        /// already free stays as it is.
        /// </summary>
        public void Release(GameObject go)
        {
            if (go == null || free.Contains(go))
            {
                return;
            }
            RecycleObj[] recycles = go.GetComponentsInChildren<RecycleObj>(true);
            for (int i = 0; i < recycles.Length; i++)
            {
                recycles[i].Reset();
            }
            go.transform.SetParent(transform);
            go.SetActive(false);
            free.Push(go);
            if (!all.Contains(go))
            {
                all.Add(go);
            }
        }

        private GameObject Create()
        {
            GameObject go = Instantiate(goPrefab) as GameObject;
            go.name = goName;
            go.transform.SetParent(transform);
            all.Add(go);
            return go;
        }
    }
}
