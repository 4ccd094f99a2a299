/*
 * Builds Unity object pools, routes objects through them, and keeps a cache of loaded Resources
 * assets, as a scene singleton. Awake runs Init, which creates up to three folder objects under
 * this transform and fills three name-keyed dictionaries: pools described by the JSON loader,
 * pools for preObjectPool entries, and one-object pools for otherGoPrefabs. GetObj and ReleaseObj
 * look up an object's name in the JSON, prefab and other dictionaries in that order; when nothing
 * matches, they fall back to a plain Resources load or to Destroy. RefreshJson only sets a flag,
 * and the JSON pools are rebuilt on the next RefreshPools call, which then refreshes every pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Zenritix.Unity.GameObjects
{
    /// <summary>
    /// 处理unity的资源加载
    /// 定义预创建对象池
    /// 
    /// </summary>
    public class ResourcesMgr : SingletonScript<ResourcesMgr>
    {
        /// <summary>
        /// json加载器
        /// </summary>
        public LoadJsonPool loadJsonPool;
        /// <summary>
        /// json更新之后需要刷新
        /// </summary>
        private bool isJsonDirty;
        /// <summary>
        /// json的Trans
        /// </summary>
        private Transform jsonPoolsTrans;
        /// <summary>
        /// 其他的Trans
        /// </summary>
        private Transform otherPoolsTrans;
        /// <summary>
        /// json的数据
        /// </summary>
        public List<PreAlloc> jsonPool = new List<PreAlloc>();
        /// <summary>
        /// prefab的数据
        /// </summary>
        public List<PreAlloc> preObjectPool = new List<PreAlloc>();
        /// <summary>
        /// 其他需要创建池的go
        /// </summary>
        public List<GameObject> otherGoPrefabs = new List<GameObject>();
        /// <summary>
        /// ui预制
        /// </summary>
        public List<GameObject> uiPrefabs = new List<GameObject>();
        /// <summary>
        /// json对象池
        /// </summary>
        private Dictionary<string, ObjectPool> jsonPoolDic = new Dictionary<string, ObjectPool>();
        /// <summary>
        /// prefab对象池
        /// </summary>
        private Dictionary<string, ObjectPool> prePoolDic = new Dictionary<string, ObjectPool>();
        /// <summary>
        /// 其他对象池
        /// </summary>
        private Dictionary<string, ObjectPool> otherPoolDic = new Dictionary<string, ObjectPool>();
        /// <summary>
        /// 资源的缓存
        /// </summary>
        private Hashtable resCache = new Hashtable();

        /// <summary>
        /// base.Awake registers this instance before Init, so Instance is already set while the
        /// pools are being built.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            Init();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            //1 加载json数据
            LoadJson();
            //2 加载预制创建对象池
            LoadPrefabs();
            //3 把其他的go创建池；例如：特效、音乐
            InitOtherPools();

            // Places this object, and with it every pool folder parented under it, at local
            // position (10000, 1000, 10000).
            transform.localPosition = new Vector3(10000, 1000, 10000);
        }

        /// <summary>
        /// 资源json有改动刷新资源
        /// </summary>
        public void RefreshJson()
        {
            // Only marks the JSON data as stale; nothing is rebuilt until RefreshPools runs.
            isJsonDirty = true;
        }

        /// <summary>
        /// 刷新池
        /// json资源刷新
        /// </summary>
        public void RefreshPools()
        {
            // When the data is stale, the old JSON folder goes to ReleaseObj, which destroys it
            // unless a pool shares its name. The list and dictionary are then emptied and LoadJson
            // rebuilds them. The clears must come first because LoadJson uses Dictionary.Add,
            // which throws on a name that already exists.
            if (isJsonDirty)
            {
                //1 清除json部分Object
                if (jsonPoolsTrans != null)
                    ReleaseObj(jsonPoolsTrans.gameObject);
                //2 清除json预分配
                jsonPool.Clear();
                //3 清除json池对象
                jsonPoolDic.Clear();
                //4 重新加载json
                LoadJson();

                isJsonDirty = false;
            }

            //1 刷新json池
            RefreshJsonPool();
            //2 刷新预制池
            RefreshPrePool();
            //3 刷新其他的池
            RefreshOtherPool();

        }

        /// <summary>
        /// 刷新json池
        /// </summary>
        public void RefreshJsonPool()
        {
            // ElementAt walks the dictionary from its start on each pass, so this visits every
            // pool once in enumeration order; the two loops below work the same way.
            for (int i = 0; i < jsonPoolDic.Count; i++)
            {
                var pool = jsonPoolDic.ElementAt(i).Value;
                pool.RefreshPool();
            }
        }

        /// <summary>
        /// 刷新预制池
        /// </summary>
        public void RefreshPrePool()
        {
            for (int i = 0; i < prePoolDic.Count; i++)
            {
                var pool = prePoolDic.ElementAt(i).Value;
                pool.RefreshPool();
            }
        }

        /// <summary>
        /// 刷新其他的池
        /// </summary>
        public void RefreshOtherPool()
        {
            for (int i = 0; i < otherPoolDic.Count; i++)
            {
                var pool = otherPoolDic.ElementAt(i).Value;
                pool.RefreshPool();
            }
        }

        /// <summary>
        /// 添加其他池
        /// </summary>
        /// <param name="preAlloc"></param>
        public void AddOtherPool(PreAlloc preAlloc)
        {
            // No prefab reference is set on this pool, so its objects come from preAlloc.path. A
            // name already in otherPoolDic makes Add throw after the pool object has been created.
            ObjectPool pool = new GameObject(preAlloc.name + "Pool").AddComponent<ObjectPool>();
            // otherPoolsTrans is assigned in InitOtherPools during Init. If this runs before that,
            // the parent is null and the pool sits at the scene root.
            pool.transform.parent = otherPoolsTrans;
            pool.size = preAlloc.preAllocSize;
            pool.goName = preAlloc.name;
            pool.path = preAlloc.path;
            pool.isAuto = true;
            pool.InitPool();

            otherPoolDic.Add(preAlloc.name, pool);
        }

        /// <summary>
        /// 删除池
        /// </summary>
        /// <param name="poolName"></param>
        public void DestroyPool(string poolName)
        {
            // Checks the JSON, prefab and other dictionaries in turn and destroys only the first
            // match. An unknown name does nothing.
            if (jsonPoolDic.ContainsKey(poolName))
            {
                GameObject.Destroy(jsonPoolDic[poolName].gameObject);
                jsonPoolDic.Remove(poolName);
                return;
            }
            if (prePoolDic.ContainsKey(poolName))
            {
                GameObject.Destroy(prePoolDic[poolName].gameObject);
                prePoolDic.Remove(poolName);
                return;
            }
            if (otherPoolDic.ContainsKey(poolName))
            {
                GameObject.Destroy(otherPoolDic[poolName].gameObject);
                otherPoolDic.Remove(poolName);
                return;
            }
        }

        private void LoadJson()
        {
            // Without a loader, no JsonPools folder is made and jsonPool keeps whatever it already
            // holds.
            if (loadJsonPool != null)
            {
                // Replaces the inspector list with the loader's data, so jsonPool afterwards
                // reflects only what GetJsonData returns.
                jsonPool = loadJsonPool.GetJsonData();//加载json对象池

                GameObject folder = new GameObject("JsonPools");
                folder.transform.parent = transform;
                jsonPoolsTrans = folder.transform;
                //1 遍历json对象池
                for (int i = 0; i < jsonPool.Count; i++)
                {
                    string name = jsonPool[i].name;//go的名字
                    //2 新建池go
                    ObjectPool pool = new GameObject(name + "Pool").AddComponent<ObjectPool>();
                    pool.transform.parent = folder.transform;
                    //3 设置池 容量
                    pool.size = jsonPool[i].preAllocSize;
                    //4 设置池 go名称
                    pool.goName = name;
                    //5 设置池 资源路径
                    pool.path = jsonPool[i].path;
                    pool.isAuto = true;
                    //6 初始化池
                    pool.InitPool();

                    //7 缓存分配好的池
                    jsonPoolDic.Add(name, pool);
                }
            }
        }
        /// <summary>
        /// Each preObjectPool entry becomes a pool sized by its preAllocSize and loaded from its
        /// path. A repeated name makes Dictionary.Add throw partway through the loop.
        /// </summary>
        private void LoadPrefabs()
        {
            GameObject folder = new GameObject("PrePools");
            folder.transform.parent = transform;

            //1 遍历预制对象池
            for (int i = 0; i < preObjectPool.Count; i++)
            {
                string name = preObjectPool[i].name;//go的名字
                //2 新建池go
                ObjectPool pool = new GameObject(name + "Pool").AddComponent<ObjectPool>();
                pool.transform.parent = folder.transform;
                //3 设置池 容量
                pool.size = preObjectPool[i].preAllocSize;
                //4 设置池 go名称
                pool.goName = name;
                //5 设置池 资源路径
                pool.path = preObjectPool[i].path;
                pool.isAuto = true;
                //6 初始化池
                pool.InitPool();

                //7 缓存分配好的池
                prePoolDic.Add(name, pool);
            }
        }
        /// <summary>
        /// Each prefab gets a pool of size 1 built from the prefab itself rather than from a path.
        /// These pools are stored in prePoolDic, so GetObj, ReleaseObj and RefreshPrePool treat
        /// them as prefab pools. A name also used in preObjectPool makes Add throw.
        /// </summary>
        private void InitOtherPools()
        {
            GameObject folder = new GameObject("OtherPools");
            // This folder also receives the pools made later by AddOtherPool and by GetObj with
            // isPool.
            otherPoolsTrans = folder.transform;
            folder.transform.parent = transform;

            //1 遍历预制对象池
            for (int i = 0; i < otherGoPrefabs.Count; i++)
            {
                string name = otherGoPrefabs[i].name;//go的名字
                //2 新建池go
                ObjectPool pool = new GameObject(name + "Pool").AddComponent<ObjectPool>();
                pool.transform.parent = folder.transform;
                //3 设置池 容量
                pool.size = 1;
                //4 设置池 go名称
                pool.goName = name;
                //5 设置池 资源路径
                pool.goPrefab = otherGoPrefabs[i];
                pool.isAuto = true;
                //6 初始化池
                pool.InitPool();

                //7 缓存分配好的池
                prePoolDic.Add(name, pool);
            }
        }
        /// <summary>
        /// 获取一个游戏对象 从对象池获取，或者resource获取的新建
        /// </summary>
        /// <param name="goName">对象的名称</param>
        /// <param name="path">如果不是使用预分配的需要这个值</param>
        /// <param name="isPool">如果不是使用预分配的需要这个值，是否使用有对象池的模式</param>
        /// <returns></returns>
        public GameObject GetObj(string goName, string path = null, bool isPool = false)
        {
            //1 json对象池里面
            if (jsonPoolDic.ContainsKey(goName))
            {
                //得到对象池,得到go
                ObjectPool pool = jsonPoolDic[goName];
                // A name present in several dictionaries is always served from the JSON pool,
                // because this check runs before the others.
                return pool.Obtain();
            }
            //2 预制池里面
            if (prePoolDic.ContainsKey(goName))
            {
                //得到对象池,得到go
                ObjectPool pool = prePoolDic[goName];
                return pool.Obtain();
            }
            //3 其他池里面
            if (otherPoolDic.ContainsKey(goName))
            {
                //得到对象池,得到go
                ObjectPool pool = otherPoolDic[goName];
                return pool.Obtain();
            }
            //4 添加一个池里面
            if (isPool)
            {
                //得到对象池,得到go
                ObjectPool pool = new GameObject(goName + "Pool").AddComponent<ObjectPool>();
                // With isPool, the first request for an unknown name creates a size-1 pool under
                // OtherPools, loaded from path. Later requests for that name take the otherPoolDic
                // branch above, so path is ignored after the first call. Without isPool, the
                // caller gets a fresh, uncached instance from LoadGo.
                pool.transform.parent = otherPoolsTrans;

                pool.size = 1;
                pool.goName = goName;
                pool.path = path;
                pool.isAuto = true;
                pool.InitPool();

                otherPoolDic.Add(goName, pool);
                return pool.Obtain();
            }

            //不是池里面的东西
            return LoadGo(path, false);
        }

        /// <summary>
        /// 释放一个游戏对象，在对象池里面的，进行存储，非要存储的销毁，释放内存
        /// </summary>
        /// <param name="go"></param>
        public void ReleaseObj(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            // Reactivates the object and all its children before it is stored or destroyed.
            // Routing below uses the exact object name, so an object renamed after GetObj is
            // destroyed instead of being returned to its pool.
            go.SetActiveRecursively(true);

            //1 如果是json池
            if (jsonPoolDic.ContainsKey(go.name))
            {
                jsonPoolDic[go.name].Release(go);
                return;
            }
            //2 如果是预制池
            if (prePoolDic.ContainsKey(go.name))
            {
                prePoolDic[go.name].Release(go);
                return;
            }
            //3 如果是其他池
            if (otherPoolDic.ContainsKey(go.name))
            {
                otherPoolDic[go.name].Release(go);
                return;
            }

            // An object whose name matches no pool is destroyed rather than kept.
            Destroy(go);
        }

        /// <summary>
        /// 加载预制
        /// </summary>
        /// <param name="path"></param>
        /// <param name="isCache"></param>
        /// <returns></returns>
        public GameObject LoadGo(string path, bool isCache = false)
        {
            // The cache flag is passed through, so with isCache the prefab asset is kept while
            // every call still returns a new instance.
            GameObject prefab = LoadRes<GameObject>(path, isCache);

            // A path with no prefab is logged and gives null.
            if (prefab == null)
            {
                Zenritix.Debug.Debuger.LogError("fail to LoadRes GameObject, check path = " + path);
                return null;
            }

            GameObject go = Instantiate(prefab) as GameObject;

            // A failed Instantiate is only logged, and the null goes back to the caller, as in the
            // missing-prefab case.
            if (go == null)
            {
                Zenritix.Debug.Debuger.LogError("fail to Instantiate GameObject, check path = " + path);
            }

            return go;
        }

        /// <summary>
        /// 加载资源
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <param name="isCache"></param>
        /// <returns></returns>
        public T LoadRes<T>(string path, bool isCache) where T : Object
        {
            //1 先看缓存里面是否已经加载
            try
            {
                // The cache is keyed by path alone. If the cached asset is not a T, the as cast
                // yields null and that null is returned without trying Resources. A null path
                // makes Hashtable.Contains throw; the catch logs it and loading goes on.
                if (resCache.Contains(path))
                {
                    return resCache[path] as T;
                }
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogError(e.Message + ", " + path);
            }

            //2 缓存里面没有,去Resources里面加载
            T obj = Resources.Load<T>(path);
            if (obj == null)
            {
                // Failed loads are logged and never cached, so the next call with the same path
                // tries Resources again.
                Zenritix.Debug.Debuger.LogError("res is null, check path = " + path);
            }
            else if (isCache)
            {
                //3 需要缓存，缓存资源
                resCache.Add(path, obj);
            }

            return obj;
        }

    }
}
