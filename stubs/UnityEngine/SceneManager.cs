// Stand-in for the Unity engine (UnityEngine.SceneManagement): the namespace the code imports (no scene is ever loaded)
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
