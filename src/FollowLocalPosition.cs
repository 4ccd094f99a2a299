/*
 * Every frame, copies the chosen axes of the target's local position, sets the other axes to 0,
 * adds offset, and writes the result as this object's local position. Nothing moves while there is
 * no target.
 */
using UnityEngine;
using SpeedCar;
using brinenor.unity.extension;

/// <summary>
/// 跟随目标的局部坐标
/// </summary>
public class FollowLocalPosition : BaseMonoBehaviour
{

    public Transform target;
    public Vector3 offset;
    
    Vector3 pos;
    public bool followX = true, followY = true, followZ = true;

    void Update()
    {
        if (target)
        {
            pos = Vector3.zero;
            if (followX)	pos.x = target.localPosition.x;
            if (followY)	pos.y = target.localPosition.y;
            if (followZ)	pos.z = target.localPosition.z;
            
            pos += offset;
            cachedTransform.localPosition = pos;
        }
    }

}
