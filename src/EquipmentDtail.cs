/*
 * Wraps a single EquipmentInfo record in one public field, with no behaviour.
 */
using UnityEngine;

public class EquipmentDtail
{

    //装备属性信息
    public EquipmentInfo EquipmentInfo;

}
