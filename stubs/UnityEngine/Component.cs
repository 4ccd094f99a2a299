// Stand-in for the Unity engine (UnityEngine): Component and Behaviour (enabled), members forwarded to the GameObject

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public Renderer renderer => go.GetComponent<Renderer>();
        public Collider collider => go.GetComponent<Collider>();

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return go.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }

        /// <summary>
        /// A method that no script on the object defines is skipped silently here, whereas Unity's
        /// default SendMessage logs an error that the message had no receiver.
        /// </summary>
        public void SendMessage(string methodName)
        {
            go.SendMessage(methodName);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                    return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && go != null)
                    EngineHost.SyncBehaviour(mb);
            }
        }
    }
}
