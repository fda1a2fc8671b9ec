/// <summary>
/// 开火：瞄准点（标准屏幕坐标）、炮台和子弹id
/// </summary>
public class MDM_GF_GAME_CMD_C_UserFire
{
    public SPoint point;
    public int cannonId;
    public int bullet_idNum;
    /// <summary>
    /// No initializer, so it stays null until the sender assigns an array.
    /// </summary>
    public int[] bullet_idArry;
}
