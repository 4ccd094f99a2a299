/*
 * Each LateUpdate places the camera distance units behind the target along its forward direction,
 * raised by offset, and aims it 10 units ahead of the target. While playAni is set, the camera is
 * left where it is.
 */
using UnityEngine;

/// <summary>
/// 跟随摄像机控制
/// </summary>
public class FollowCamera : MonoBehaviour
{

    public Vector3 offset = new Vector3(0.0f, 3.0f, 0.0f);
    public float distance = 9.0f;
    public Transform target;
    public bool playAni;//金币动画时 摄像机摆脱动画
    private Vector3 pos;
    private Vector3 lookAtPos;

    void LateUpdate()
    {
        UpdateCamera();
    }

    /// <summary>
    /// Repositions the camera immediately with the same rule as LateUpdate.
    /// </summary>
    public void Reset()
    {
        UpdateCamera();
    }

    void UpdateCamera()
    {
        if (playAni) return;//金币动画时 摄像机摆脱动画
        lookAtPos = target.position + Vector3.Normalize(target.transform.forward) * 10;
        transform.position = target.position - Vector3.Normalize(target.transform.forward) * distance + offset;
        transform.LookAt(lookAtPos);
    }

}
