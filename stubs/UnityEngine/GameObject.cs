// Stand-in for the Unity engine (UnityEngine): GameObject, components, active state, Find by name or tag
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool prefab;
        internal bool activeFlag = true;
        internal bool dying;

        public Transform transform { get; private set; }
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in its
        /// tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for other
        /// values.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            this.prefab = prefab;
            transform = new Transform();
            Attach(transform);
            if (!prefab)
                EngineHost.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (!prefab)
                EngineHost.Track(c);
        }

        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => !prefab && ActiveChain;
        internal bool ActiveChain => activeFlag && (transform.parentT is null || transform.parentT.go.ActiveChain);

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value)
                return;
            activeFlag = value;
            EngineHost.SyncTree(this);
        }

        public void SetActiveRecursively(bool state)
        {
            SetFlags(this, state);
            EngineHost.SyncTree(this);
        }

        private static void SetFlags(GameObject g, bool state)
        {
            g.activeFlag = state;
            foreach (var t in g.transform.children)
                SetFlags(t.go, state);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            var t = PrefabView.FindType(className);
            if (t == null)
            {
                Debug.LogError("AddComponent: no component type named " + className);
                return null;
            }
            return AddComponent(t);
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (rt != null && GetComponent(rt) == null)
                        AddComponent(rt);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Cloner.InitSerialized(c);
            Attach(c);
            if (c is MonoBehaviour mb)
                EngineHost.SyncBehaviour(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T x)
                    return x;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (var c in components)
                if (c.GetType().Name == type || c.GetType().FullName == type)
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (c is T x)
                    list.Add(x);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            if (includeInactive || ActiveChain)
                Walk(this, includeInactive, list, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            if (includeInactive || ActiveChain)
                Walk(this, includeInactive, list, false);
            return list.ToArray();
        }

        private static bool Walk<T>(GameObject g, bool inactive, List<T> list, bool first)
        {
            foreach (var c in g.components)
            {
                if (c is T x)
                {
                    list.Add(x);
                    if (first)
                        return true;
                }
            }
            foreach (var t in g.transform.children)
                if ((inactive || t.go.activeFlag) && Walk(t.go, inactive, list, first))
                    return true;
            return false;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t is not null; t = t.parentT)
            {
                if (!t.go.ActiveChain)
                    continue;
                var c = t.go.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            EngineHost.SendAll(this, methodName);
        }

        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            string last = parts[parts.Length - 1];
            foreach (var g in EngineHost.objects)
                if (!g.destroyed && g.name == last && g.activeInHierarchy && MatchPath(g.transform, parts))
                    return g;
            return null;
        }

        private static bool MatchPath(Transform t, string[] parts)
        {
            for (int i = parts.Length - 2; i >= 0; i--)
            {
                if (i == 0 && parts[0].Length == 0)
                    return t.parentT is null;
                t = t.parentT;
                if (t is null || t.name != parts[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A tag that is not defined just finds nothing and gives null here, unlike Unity, which
        /// throws for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (var g in EngineHost.objects)
                if (!g.destroyed && g.tag == tag && g.activeInHierarchy)
                    return g;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }
    }
}
