// Stand-in for the Unity engine (UnityEngine): Texture, the base of images (size only, no pixels)
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
}
