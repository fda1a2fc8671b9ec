/// <summary>
/// 御马观赛购买子弹：房间组和第几次购买
/// </summary>
public class CMD_C_BUY_BULLET
{
    public int groupID;
    public int buyTimes;
}
