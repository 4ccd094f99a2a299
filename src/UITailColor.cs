using UnityEngine;

/// <summary>
/// The colour a tail preview in the skin shop is drawn in.
/// </summary>
public class UITailColor : MonoBehaviour
{
    public ColorState color;
}
