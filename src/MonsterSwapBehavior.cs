/*
 * Monster swap behavior: swapping does nothing, and it always returns pose index zero.
 */
using UnityEngine;

public class MonsterSwapBehavior : SwapBehavior
{
    public override void SwapButtonBehavior ()
    {
    }

    public override int GetIndexOfNewWeaponPose (string id)
    {
        return 0;
    }

}
