// Stand-in for the Unity engine (UnityEngine): [SerializeField], a private field the inspector and Instantiate keep
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
