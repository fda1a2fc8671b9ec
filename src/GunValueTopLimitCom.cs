/*
 * Each frame, grays the root component once the player's first cannon reaches MuzzleTable's
 * highest gun value; with no cannon data it stays normal.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 炮倍升级按钮：炮倍到表里的上限后变灰
/// </summary>
public class GunValueTopLimitCom : MonoBehaviour
{
    public GComponent root;

    void Update()
    {
        if (root != null)
        {
            System.Collections.Generic.List<CannonProp> cannonProps = FishingUtility.GetCannonProps(BulletCount.MyUniqueChairID);
            root.grayed = cannonProps.Count > 0 && cannonProps[0].gunValue >= MuzzleTable.GetMaxGunValue();
        }
    }
}
