/*
 * Creates one plain C# instance per type on first access to Instance, through
 * Activator.CreateInstance, so the type needs a public parameterless constructor.
 */
using UnityEngine;

namespace jalriNor.Cs
{
    /// <summary>
    /// 单例类
    /// </summary>
    public class Singleton<TInstance> where TInstance : Singleton<TInstance>
    {
        private static TInstance sInstance;
        public static TInstance Instance
        {
            get
            {
                if (Singleton<TInstance>.sInstance == null)
                {
                    Singleton<TInstance>.sInstance = System.Activator.CreateInstance(typeof(TInstance)) as TInstance;
                }
                return Singleton<TInstance>.sInstance;
            }
        }
    }
}
