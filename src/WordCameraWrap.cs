using UnityEngine;

/// <summary>
/// 包围盒相关
/// </summary>
[RequireComponent(typeof(CollectLevel))]
public class WordCameraWrap : MonoBehaviour
{
	
}
