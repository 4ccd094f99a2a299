// Stand-in for the Unity engine (UnityEngine): HideFlags, editor visibility and saving flags of an Object
using System;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        HideInHierarchy = 1,
        DontSaveInEditor = 4,
        NotEditable = 8
    }
}
