// Stand-in for the Unity engine (UnityEngine): RenderTexture, a texture a camera draws into (draws nothing) and RenderTextureFormat
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7
    }

    public class RenderTexture : Texture
    {
        public int depth, antiAliasing = 1;
        public RenderTextureFormat format;

        public RenderTexture() { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }
        public void Release() { }
    }
}
