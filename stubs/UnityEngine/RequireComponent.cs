// Stand-in for the Unity engine (UnityEngine): [RequireComponent], component types a component needs beside it
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;

        public RequireComponent(Type t0, Type t1 = null, Type t2 = null)
        {
            m_Type0 = t0; m_Type1 = t1; m_Type2 = t2;
        }
    }
}
