/*
 * Response payload of the upgrade preview: the upgraded item and its costs.
 */
using FairyGUI;
using System.Collections.Generic;

public class EquipmentStrengthenInfo
{
    public EquipmentInfo EquipmentInfo;
    public List<MaterialData> MaterialList;                                               //强化消耗道具列表
}
