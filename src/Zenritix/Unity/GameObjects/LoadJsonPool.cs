/*
 * Contract for pool setup sources: a component returns PreAlloc entries, each with a name, a
 * resource path and a preallocation size.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zenritix.Unity.GameObjects
{
    public abstract class LoadJsonPool : MonoBehaviour
    {
        public abstract List<PreAlloc> GetJsonData();
    }

    [System.Serializable]
    public class PreAlloc
    {
        public int preAllocSize;
        public string name;
        public string path;
    }
}
