using Zenritix.Unity.UI;

/// <summary>
/// The home page; its buttons are not in this code.
/// </summary>
public class PageMain : FullScreenUIForm
{
    /// <summary>The shop's coin and back forms go, as when the shop is left from its car tab.</summary>
    public override void Show(params object[] messages)
    {
        base.Show(messages);
        UIManager.Instance.Close("FixedCoin");
        UIManager.Instance.Close("FixedBtnBack");
    }
}
