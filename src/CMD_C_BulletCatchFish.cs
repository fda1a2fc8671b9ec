/// <summary>
/// 子弹打中的鱼
/// </summary>
public class CMD_C_BulletCatchFish
{
    public int cannonId;
    public int bullet_id;
    /// <summary>
    /// uidCounts is a separate int; the array's own length decides how many uids are written.
    /// </summary>
    public int uidCounts;
    public uint[] fish_uids;
}
