// Stand-in for the Unity engine (UnityEngine): Object, the base of engine objects (name, fake null once destroyed, Destroy, Instantiate)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;
        private int id = ++lastId;
        private string objName;
        internal bool destroyed;

        /// <summary>
        /// Reading name on a destroyed object still gives the stored name here, where Unity throws
        /// MissingReferenceException.
        /// </summary>
        public virtual string name { get { return objName; } set { objName = value; } }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            return id;
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override bool Equals(object o)
        {
            return ReferenceEquals(this, o) || (o == null && destroyed);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
                EngineHost.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
                EngineHost.DestroyNow(obj);
        }

        /// <summary>
        /// Empty here; in Unity it keeps the object alive when a new scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object[] FindSceneObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (var g in EngineHost.objects)
            {
                if (g.destroyed || !g.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(g))
                    list.Add(g);
                foreach (var c in g.components)
                    if (type.IsInstanceOfType(c))
                        list.Add(c);
            }
            return list.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        internal Object ShallowCopy()
        {
            var o = (Object)MemberwiseClone();
            o.id = ++lastId;
            return o;
        }
    }
}
