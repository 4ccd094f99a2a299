// Stand-in for the Unity engine (UnityEngine): LayerMask, layer names from a fixed table (Unity's built-in layers and the game's)
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "map", "up", "che", "top_camera", "tail", "skybox", "taban", "ui_road"
        };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }
    }
}
