// Stand-in for the Unity engine (UnityEngine): Input (a pointer the host moves with SetPointer) and Screen (fixed 720 x 1280)
namespace UnityEngine
{
    public static class Input
    {
        private static bool pressed;
        private static int downFrame = -1;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && pressed;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && downFrame == Time.frameCount;
        }

        /// <summary>Host side: moves the pointer; a press shows as Down during the next frame.</summary>
        public static void SetPointer(Vector3 screenPos, bool down)
        {
            mousePosition = screenPos;
            if (down && !pressed)
                downFrame = Time.frameCount + 1;
            pressed = down;
        }

        internal static void Clear()
        {
            pressed = false;
            downFrame = -1;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }
}
