namespace brinenor.scene
{
    /// <summary>
    /// One weighted step of a loading run.
    /// </summary>
    public interface IProcess
    {
        System.Collections.IEnumerator Excec();

        float GetProgress();

        int GetWeight();
    }
}
