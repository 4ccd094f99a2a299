using Zenritix.Unity.UI;

/// <summary>
/// The home page; its buttons are not in this code.
/// </summary>
public class PageMain : FullScreenUIForm
{
}
