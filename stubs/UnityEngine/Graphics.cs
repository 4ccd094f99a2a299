// Stand-in for the Unity engine (UnityEngine): Graphics, GPU copies (Blit draws nothing)
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
    }
}
