namespace Zenritix.Unity.UI
{
    public class FullScreenUIForm : BaseUIForm
    {
        public FullScreenUIForm()
        {
            Type.formType = UIFormType.Page;
        }

        /// <summary>
        /// Called when a dialogue opens above this page.
        /// </summary>
        public virtual void OnBack()
        {
        }

        public virtual void Freeze()
        {
        }
    }
}
