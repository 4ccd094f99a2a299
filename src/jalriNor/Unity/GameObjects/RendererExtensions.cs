using UnityEngine;

namespace jalriNor.Unity.GameObjects
{
    public static class RendererExtensions
    {
        /// <summary>
        /// The renderer's own material, so colour and shader values set on it touch only this renderer.
        /// </summary>
        public static Material GetMaterial(this Renderer renderer)
        {
            return renderer.material;
        }
    }
}
