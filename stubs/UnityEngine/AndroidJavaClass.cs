// Stand-in for the Unity engine (UnityEngine): AndroidJavaClass, a Java class handle (no Android host: see AndroidJavaObject)
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
