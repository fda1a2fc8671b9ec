/// <summary>
/// 王城副本的组：普通怪和BOSS的初始血量
/// </summary>
public struct GroupList_GuildCopyTable
{
    public int ID;
    public int NormalBlood;
    public int BossBlood;

    public int GetInitBlood(FishType fishType)
    {
        // Any FishType other than BOSS gets NormalBlood.
        return fishType == FishType.BOSS ? BossBlood : NormalBlood;
    }
}
