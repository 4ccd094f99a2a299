/*
 * String constants for layer names and a single tag, grouped so code can refer to them by member
 * instead of repeating literals.
 */
using jalriNor.Unity;

namespace Game {
    public class R {
        public static class Layer
        {      
            public const string map = "map";
            public const string up = "up";
            public const string skybox = "skybox";
            public const string taban = "taban";
            public const string tail = "tail";
            public const string top_camera = "top_camera";
            public const string ui_road = "ui_road";
        }

        public static class Tag
        {
            public const string Car = "Car";
        }

    }
}
