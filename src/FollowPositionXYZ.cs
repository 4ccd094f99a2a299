/*
 * Every frame, copies the chosen axes of the target's world position onto this object. Axes that
 * are not followed are set to 0 rather than kept, and without a target the object stays put.
 */
using UnityEngine;
using brinenor.unity.extension;

/// <summary>
/// 跟随目标的世界坐标
/// </summary>
public class FollowPositionXYZ : BaseMonoBehaviour
{

    public Transform target;
    Vector3 pos;
    public bool followX = true, followY = true, followZ = true;

    void Start()
    {
    }

    void Update()
    {
        if (target)
        {
            pos.Set(0f, 0f, 0f);
            if (followX)	pos.x = target.position.x;
            if (followY)	pos.y = target.position.y;
            if (followZ)	pos.z = target.position.z;

            cachedTransform.position = pos;
        }
    }

}
