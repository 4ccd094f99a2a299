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

        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < names.Length ? names[layer] ?? "" : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0)
                    m |= 1 << l;
            }
            return m;
        }
    }
}
