/// <summary>
/// 法宝表: one row per talisman grade; the next grade is the row at AmuletID + 1. EffectID is the
/// skill whose first PvP effect gives the talisman's percent.
/// </summary>
public struct AmuletListTable
{
    public int AmuletID;
    public string Name;
    public int Quality;
    public int PhysicalAttack;
    public int MagiclAttack;
    public int EffectID;
    public string ArtID;
    public string ModelID;
}
