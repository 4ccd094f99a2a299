/// <summary>
/// The word of a GameManager.Word entry.
/// </summary>
public enum WordState
{
}
