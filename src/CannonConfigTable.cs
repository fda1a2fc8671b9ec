/// <summary>
/// 炮台等级表: one row per cannon and level, with the damage reward it gives at that level.
/// </summary>
public struct CannonConfigTable
{
    public int ID;
    public int cannonID;
    public int level;
    public int RewardHurt;
}
