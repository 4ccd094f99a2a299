// Stand-in for the Unity engine (UnityEngine): Shader, a named shader
namespace UnityEngine
{
    public class Shader : Object
    {
        public bool isSupported => true;
    }
}
