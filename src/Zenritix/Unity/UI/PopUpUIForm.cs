/*
 * Form that sets its UIType to Dialogue when it is constructed.
 */
namespace Zenritix.Unity.UI
{
    public class PopUpUIForm : BaseUIForm
    {
        public PopUpUIForm()
        {
            Type.formType = UIFormType.Dialogue;
        }
    }
}
