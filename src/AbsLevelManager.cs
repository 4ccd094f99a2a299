using UnityEngine;

/// <summary>
/// Base of the word-level managers, which lay out and reload CollectLevel pieces.
/// </summary>
public abstract class AbsLevelManager : MonoBehaviour
{
    public virtual void Awake()
    {
    }

    public virtual void Restart()
    {
    }

    public abstract void Release();

    public abstract bool ChangeSpline();

    public abstract void ResetSpline();
}
