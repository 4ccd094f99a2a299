using UnityEngine;

/// <summary>
/// 包围盒保护
/// </summary>

[RequireComponent(typeof(LevelSection))]
public class CameraWrap : MonoBehaviour
{
    
}
