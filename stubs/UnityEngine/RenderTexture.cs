// Stand-in for the Unity engine (UnityEngine): RenderTexture, a texture a camera draws into (draws nothing) and RenderTextureFormat
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Default = 7
    }

    public class RenderTexture : Texture
    {
        public int depth, antiAliasing = 1;
        public RenderTextureFormat format;
        private bool created;

        public static RenderTexture active;

        public RenderTexture() { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        public bool Create() => created = true;
        public bool IsCreated() => created;
        public void Release() => created = false;
        public static RenderTexture GetTemporary(int width, int height, int depth = 0) => new RenderTexture(width, height, depth);
        public static void ReleaseTemporary(RenderTexture rt) { }
    }
}
