/// <summary>
/// 装备表: one row per equipment id, with its icon in the HuluUi package.
/// </summary>
public struct EquipmentListTable
{
    public int EquipmentId;
    public string Name;
    /// <summary>
    /// 对应的道具，出售价格读它的 Sell
    /// </summary>
    public int PropID;
    public string EPIcon;
}
