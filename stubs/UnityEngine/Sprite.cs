// Stand-in for the Unity engine (UnityEngine): Sprite, a part of a texture
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }
}
