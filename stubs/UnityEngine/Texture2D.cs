// Stand-in for the Unity engine (UnityEngine): Texture2D, a 2D image (size only, no pixels)
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public void Apply() { }
    }
}
