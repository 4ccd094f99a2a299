using System;
using UnityEngine;

namespace Level
{
    /// <summary>
    /// One pooled decor or block piece of a map: its pool name, its distance along the road and the
    /// local placement of its first child.
    /// </summary>
    [Serializable]
    public class DecorInfo
    {
        public string name;
        public float distance;
        public Vector3 position;
        public Vector3 rotaion;
        public Vector3 scale = Vector3.one;
    }
}
