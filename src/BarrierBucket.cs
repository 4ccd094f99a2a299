/*
 * Reports its color to the car on collision, then moves its barrier group out of play at
 * GameConfig.MAX_POS.
 */
using UnityEngine;

public class BarrierBucket : AbsBarrier {

    public ColorState ColorState;
    public SpecialMiss miss;//这个miss和当前色碎片组合，经常出现的miss
    public bool isReset = false;
    private Transform _child;
    private Transform child
    {
        get
        {
            if (_child == null)
                _child = transform.GetChild(0);
            return _child;
        }
    }

    static int lastBarrierID = 0;

    protected override void Collide(Collider other)
    {
        if (Control.GameManager.Instance)
        {
            Control.GameManager.Instance.Car.OnCollideBucket(ColorState);
        } 
            
        isReset = false;
        transform.parent.localPosition = GameConfig.MAX_POS;
    }

    /// <summary>
    /// Reset re-enables the collider, sets isReset and hides the linked miss object if there is
    /// one. Collide clears isReset again.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        collider.enabled = true;
        isReset = true;
        if (miss != null)
        {
            GameObjectHelper.SetActive(miss.transform, false);
        }
    }
}
