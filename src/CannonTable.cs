public struct CannonTable
{
    public int cannonID;
    public string cannonName;
    /// <summary>炮台能量</summary>
    public int energy;
    /// <summary>最高等级</summary>
    public int levelMax;
    /// <summary>解锁条件 "炮台id,品阶星级"，"0" 为无</summary>
    public string unlock;
    /// <summary>下一个炮台的解锁条件 "炮台id,品阶星级"，"0" 为无</summary>
    public string NextCannon;
}
