namespace brinenor.ui
{
    /// <summary>
    /// Global pages survive scene loads; Local pages are destroyed by SdUIManager.ClearOnLoading.
    /// </summary>
    public enum UILife
    {
        Global,
        Local
    }
}
