using jalriNor.Datas.Sqlites.Orm;
using Zenritix.Unity.UI;

/// <summary>
/// Tells of a skin just unlocked: the CarConfig or RoadTailConfig it is shown with.
/// </summary>
public class DlgNewSkinUnlock : PopUpUIForm
{
    public UILabel lbSkin;

    public override void Show(params object[] messages)
    {
        base.Show(messages);
        if (messages.Length > 0)
        {
            lbSkin.text = ((IDataItem<string>)messages[0]).DataId;
        }
    }
}
