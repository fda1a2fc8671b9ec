/// <summary>
/// 购买子弹的结果
/// </summary>
public class CMD_S_BUY_BULLET
{
    /// <summary>
    /// Seat of the buying player; buyOk tells whether the purchase succeeded.
    /// </summary>
    public ushort chair_id;
    public bool buyOk;
    public int buyTimes;
    public int BulletNum;
    public int coinPropId;
}
