// Stand-in for the Unity engine (UnityEngine): [ExecuteInEditMode], editor-only marker
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
