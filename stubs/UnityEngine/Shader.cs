// Stand-in for the Unity engine (UnityEngine): Shader, a named shader (Find gives a blank one of that name)
namespace UnityEngine
{
    public class Shader : Object
    {
        public bool isSupported => true;
        public int renderQueue = 2000;

        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
    }
}
