/*
 * Holds the main scene's name as a string constant.
 */
namespace brinenor.scene
{
    public class SceneName
    {
        public const string main = "playing";
    }
}
