namespace brinenor.ui
{
    /// <summary>
    /// A part of an AbsPage that follows the page's show, close and per-frame update.
    /// </summary>
    public interface IWidget
    {
        void OnPageShow();
        void OnPageClose();
        void Update();
    }
}
