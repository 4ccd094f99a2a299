/*
 * Form that sets its UIType to Fixed when it is constructed.
 */
namespace Zenritix.Unity.UI
{
    public class FixedUIForm : BaseUIForm
    {
        public FixedUIForm()
        {
            Type.formType = UIFormType.Fixed;
        }
    }
}
