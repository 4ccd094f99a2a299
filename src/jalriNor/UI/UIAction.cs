/*
 * The kinds of UI input that UIActionHandler passes on to its handlers.
 */
namespace jalriNor.UI
{
    public enum UIAction
    {
        Click
    }
}
