/// <summary>
/// 宝石表: one row per gem (SpiritId), with its name and icon in the HuluUi package.
/// </summary>
public struct EquipmentSoulListTable
{
    public int SpiritId;
    public string PropName;
    public string IconID;
}
