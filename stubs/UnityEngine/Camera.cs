// Stand-in for the Unity engine (UnityEngine): Camera (holds its settings, draws nothing; main is the first enabled active camera tagged "MainCamera") and CameraClearFlags
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Camera : Behaviour
    {
        private static readonly List<Camera> all = new List<Camera>();

        public float fieldOfView = 60f, orthographicSize = 5f, depth, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public bool orthographic;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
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

        public float aspect => (float)Screen.width / Screen.height;

        public void Render() { }
    }
}
