/// <summary>
/// 炮倍升级表：按当前炮倍取升级到的炮倍和消耗的道具
/// </summary>
public struct MuzzleTable
{
    public int GunValue;
    public int LevelUpTo;
    public int PropID;
    public int Num;

    /// <summary>
    /// 表中能升到的最大炮倍
    /// </summary>
    public static int GetMaxGunValue()
    {
        // Starts at 0, so an empty table gives 0; rows that upgrade to 20 and 50 give 50.
        int max = 0;
        foreach (object row in LoadTables.GetInstance().GetDict<MuzzleTable>().Values)
        {
            max = System.Math.Max(max, ((MuzzleTable)row).LevelUpTo);
        }
        return max;
    }
}
