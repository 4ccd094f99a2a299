/*
 * Gives each subclass a single shared instance per type. That instance is the component on a scene
 * object named with an underscore before the type name, is created on demand, or is claimed by the
 * first component of that type to run Awake.
 */
using UnityEngine;

namespace Zenritix.Unity
{
    /// <summary>
    /// 单例类
    /// 1 静态成员DontDestroyOnLoad
    /// 2 静态公有INSTANCE
    /// 3 抽象InitCtor实现构造函数功能
    /// 
    /// 使用方式: public class XX : SingletonScript<XX>{}
    /// </summary>
    public class SingletonScript<TInstance> : MonoBehaviour where TInstance : SingletonScript<TInstance>
    {
        protected static TInstance _instance;
        public bool IsDontDestroy = false;
        public bool IsDestroyGameObject = false;
        public static TInstance Instance
        {
            get
            {
                // Lazy lookup: for GameModel it searches for _GameModel. If no such object exists,
                // it creates one, except for UnityHandler and UIActionHandler, which log and
                // return null. It then adds the component if the object lacks it.
                if (null == _instance)
                {
                    // 场景中查找
                    var gameObject = GameObject.Find("_" + typeof(TInstance).Name);
                    if (null == gameObject)
                    {
                        // 不存在去新建
                        if (typeof(TInstance).Name.Equals("UnityHandler")
                            || typeof(TInstance).Name.Equals("UIActionHandler"))
                        {
                            Zenritix.Debug.Debuger.Log("instance is null");
                            return null;
                        }
                        gameObject = new GameObject("_" + typeof(TInstance).Name);
                    }

                    var cmp = gameObject.GetComponent<TInstance>();
                    if (null == cmp)
                    {
                        cmp = gameObject.AddComponent<TInstance>();
                    }

                    _instance = cmp;
                }

                return _instance;
            }
        }

        public virtual void Awake()
        {
            // The first instance to wake keeps the slot. A later one is destroyed, either as a
            // single component or, with IsDestroyGameObject, together with its whole object.
            if (null == _instance || _instance == this)
            {
                _instance = this as TInstance;
            }
            else
            {
                UnityEngine.Debug.Log("duplate singleton: " + this.name);

                if (IsDestroyGameObject)
                {
                    Destroy(gameObject);
                }
                else
                {
                    Destroy(this);
                }

            }

            // Objects created through Instance run Awake inside AddComponent while this flag is
            // still false, so they are not kept across scene loads.
            if (IsDontDestroy)
            {
                DontDestroyOnLoad(this.gameObject);
            }

        }

    }
}
