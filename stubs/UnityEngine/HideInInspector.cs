// Stand-in for the Unity engine (UnityEngine): [HideInInspector], a serialized field the inspector does not show
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
