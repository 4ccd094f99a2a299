// Stand-in for the Unity engine (UnityEngine): Camera (holds its settings, draws nothing; main is the first enabled active camera tagged "MainCamera")
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static readonly List<Camera> all = new List<Camera>();

        public float fieldOfView = 60f, orthographicSize = 5f;
        public RenderTexture targetTexture;

        public Camera()
        {
            all.Add(this);
        }

        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c == null);
                return all.Find(c => c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera");
            }
        }
    }
}
