/// <summary>
/// 御马观赛子弹数通知
/// </summary>
public class CMD_S_MONSTER_BULLETINFO_NTF
{
    /// <summary>
    /// Seat whose bullet count and purchase count this updates.
    /// </summary>
    public ushort chair_id;
    public int bulletNum;
    public int buyTimes;
}
