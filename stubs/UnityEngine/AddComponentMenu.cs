// Stand-in for the Unity engine (UnityEngine): [AddComponentMenu], editor menu path of a component
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName, int order = 0) { }
    }
}
