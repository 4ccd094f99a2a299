/*
 * Extension and static helpers for Unity objects. They toggle renderers across a hierarchy, fetch
 * a component or add it when absent, and find children by relative path or by depth-first name
 * search. They also find or create named objects, build and resolve slash-separated scene paths,
 * and destroy an object after a delay through the Handler singleton. The only state is the
 * caller-supplied list that GetGameObject fills as a lookup cache.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Zenritix.Debug;
using Zenritix.Unity.GameObjects;
using Zenritix.Async;
using Zenritix.Unity;

namespace jalriNor.Unity.GameObjects
{
	public static class GameObjectTransformExtensions
	{
		public static void SetRenderEnable(this GameObject go,bool enable){
			 
			// Renderers on inactive children are skipped, since GetComponentsInChildren omits
			// inactive objects by default.
			var meshs = go.GetComponentsInChildren<Renderer>();

			for (int i = 0; i < meshs.Length; i++) {
				meshs[i].enabled = enable;
			}
		}

        /// <summary>
        /// 获取组件
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="typeName"></param>
        /// <returns></returns>
        public static Component GetComponentOrNew(this GameObject gameObject, string typeName)
        {
            // Adds a component only when none is found, so repeated calls return the same
            // instance.
            Component rst = gameObject.GetComponent(typeName);
            if (rst == null)
                rst = gameObject.AddComponent(typeName);
            return rst;

        }

        /// <summary>
        /// 获取组件
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static Component GetComponentOrNew(this GameObject gameObject, Type type)
        {
            Component rst = gameObject.GetComponent(type);
            if (rst == null)
                rst = gameObject.AddComponent(type);
            return rst;
        }

        /// <summary>
        /// 获取组件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="transform"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static T FindComponent<T>(this Transform transform, string path) where T : Component
        {
            // Transform.Find takes a slash-separated path relative to this transform, such as
            // "Panel/Button"; a miss returns null.
            Transform t = transform.Find(path);
            if (t == null)
                return null;
            return t.GetComponent<T>();
        }

        public static T FindOrNewComponent<T>(this Transform t, string path) where T : Component
        {
            // Unlike AddComponentInChild, this reuses an existing component before adding one, and
            // returns null when the child path misses.
            Transform childNode = t.Find(path);
            if (childNode == null)
                return null;
            return childNode.gameObject.GetComponentOrNew<T>();
        }
        /// <summary>
        /// 获取子物体中包含的组件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="transform"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static T AddComponentInChild<T>(this Transform transform, string path) where T : Component
        {
            // Returns null when the child path does not exist.
            Transform t = transform.Find(path);
            if (t != null)
            {
                return t.gameObject.AddMissingComponent<T>();
            }
            return null;

        }
        /// <summary>
        /// 移除组件
        /// </summary>
        public static void RemoveComponent<T>(this GameObject gameObject) where T : Component
        {
            // Destroy is deferred to the end of the frame, so GetComponent still finds the
            // component until then; RemoveComponentImmediate removes it at once.
            T t = gameObject.GetComponent<T>();
            if (t != null)
                Object.Destroy(t);
        }
        /// <summary>
        /// 移除组件
        /// </summary>
        public static void RemoveComponentImmediate<T>(this GameObject gameObject) where T : Component
        {
            T t = gameObject.GetComponent<T>();
            if (t != null)
                Object.DestroyImmediate(t);
        }

        /// <summary>
        /// Same get-or-add rule as the string and Type overloads, typed by T.
        /// </summary>
        public static T GetComponentOrNew<T>(this GameObject gameObject) where T : Component
        {
            T rst = gameObject.GetComponent<T>();
            if (rst == null)
                rst = gameObject.AddComponent<T>();
            return rst;

        }

        public static T GetComponentOrNew<T>(this Transform transform) where T : Component
        {
            // Reads through the transform's GameObject, with the same get-or-add rule.
            T rst = transform.GetComponent<T>();
            if (rst == null)
                rst = transform.gameObject.AddComponent<T>();
            return rst;
        }


		/// <summary>
		/// 查找或者新建空物体
		/// </summary>
		/// <param name="name"></param>
		/// <param name="gameObject"></param>
		/// <returns></returns>
		public static GameObject FindOrNew(string name, GameObject gameObject)
        {
            // A passed object is returned as is. Only when it is null does this search the scene
            // by name, which covers active objects only. Only when that fails is a new empty root
            // object created.
            if (gameObject == null)
                gameObject = GameObject.Find(name);
            if (gameObject == null)
                gameObject = new GameObject(name);

            return gameObject;
        }

        /// <summary>
        /// 查找或者新建空物体
        /// </summary>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static GameObject FindOrNew(string name, string path, GameObject parent)
        {
            GameObject rst = null;
            // On a miss it creates an object named name, not path, under parent. For example,
            // FindOrNew("Pool", "Pool", root) creates Pool once and finds it afterwards, but a
            // path that differs from name never matches the created object.
            if (parent.transform.Find(path) == null)
            {
                rst = new GameObject(name);
                rst.transform.parent = parent.transform;
            }
            else { 
                rst = parent.transform.Find(path).gameObject;
            }
            return rst;
        }

        /// <summary>
        /// 直接查找或新建
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static GameObject FindOrNew(string name)
        { 
            // Searches the whole scene by name and creates an empty root object when no active one
            // matches.
            return FindOrNew(name, null);
        }


        /// <summary>
        /// 根据名称获取游戏物体。如果没有找到，则存储
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static GameObject GetGameObject(string name, List<GameObject> list)
        {
            // The list works as a cache: a hit returns the first entry with that name. A miss
            // falls back to GameObject.Find and appends the result, which is null when nothing is
            // found; the loop skips null and unnamed entries on later scans.
            GameObject go = null;
            foreach (GameObject item in list)
            {
                try
                {
                    if (item == null || string.IsNullOrEmpty(item.name))
                        continue;
                    if (item.name.Equals(name))
                    {
                        go = item;
                        return go;
                    }
                }
                catch (Exception e) {
                    // An exception on one item is logged and the scan goes on.
                    Zenritix.Debug.Debuger.LogError(e);
                }
            }
            if (go == null)
            {
                go = GameObject.Find(name);
                list.Add(go);
            }
            return go;
        }

        /// <summary>
        /// 获取游戏物体的所有父级结构目录。跟据Unity命名方式，父级都用／分隔
        /// </summary>
        /// <param name="go"></param>
        /// <returns></returns>
        public static string GetFullPath(this GameObject go)
        {
            // Builds the path root first; for example, Button under Panel under Canvas gives
            // "Canvas/Panel/Button".
            string path = go.name;
            while (go.transform.parent != null)
            {
                go = go.transform.parent.gameObject;
                path = go.name + "/" + path;
            }
            return path;
        }

        /// <summary>
        /// 根据路径获取物体。如果路径下返回null，则表示路径下有问题
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static GameObject FindByPath(string path)
        {
            // Resolves a GetFullPath string. GameObject.Find locates the first segment among
            // active objects, then Transform.Find takes the rest; "Canvas/Panel/Button" finds
            // Canvas, then "Panel/Button" under it.
            string[] nodes = path.Split('/');
            GameObject gameObject = GameObject.Find(nodes[0]);
            if (nodes.Length > 1 && gameObject != null)
            {
                // Skips the first segment and its slash, for example 7 characters for "Canvas/".
                string childPath = path.Substring(nodes[0].Length + 1); //子路径

                Transform child = gameObject.transform.Find(childPath);
                gameObject = child != null ? child.gameObject : null;
            }
            return gameObject;
        }

        /// <summary>
        /// 延时销毁GameObject
        /// </summary>
        /// <param name="go"></param>
        /// <param name="delay"></param>
        public static void DestroyDelay(this GameObject go, float delay)
        {
            // The closure checks go again when it fires, because the object may have been
            // destroyed during the delay; Unity's null check is true for destroyed objects.
            Zenritix.Unity.SingletonScript<Handler>.Instance.HandleDelay((Handler.Message msg) =>
            {
                if (go != null)
                    Object.Destroy(go);
            }, delay);
        }


		/// <summary>
		/// Resets local rotation and position only; scale is left unchanged.
		/// </summary>
		public static void ZeroLocalPosRot(this Transform t)
		{
			t.localEulerAngles = Vector3.zero;
			t.localPosition = Vector3.zero;
		}


		public static Transform FindChildRecursive(this GameObject goParent,string childName)
		{
			return goParent.transform.FindChildRecursive (childName);
		}


		/// <summary>
		/// Tries a direct child (or relative path) first, then searches each child's subtree fully,
		/// in order. A deep match under child 0 therefore wins over a grandchild match under child
		/// 1. Returns null when nothing matches, because the last recursive result is null.
		/// </summary>
		public static Transform FindChildRecursive(this Transform parent, string childName)
		{
			Transform trans = parent.Find(childName);
			if (trans != null)
				return trans;
			for (int i = 0; i < parent.childCount; i++)
			{
				trans = parent.GetChild(i).FindChildRecursive(childName);
				if (trans != null)
					return trans;
			}
			return trans;
		}
	}
}
