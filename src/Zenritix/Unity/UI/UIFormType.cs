/*
 * Lists the kinds of form read from UIType.formType, and the show types.
 */
namespace Zenritix.Unity.UI
{
    public enum UIFormType
    {
        Page,
        Dialogue,
        Fixed,
        TopCamera
    }

    public enum UIFormShowType
    {
        Normal,
        ReverseChange
    }
}
