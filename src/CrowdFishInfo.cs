/// <summary>
/// 鱼群里一条鱼的uid和血量
/// </summary>
public struct CrowdFishInfo
{
    public uint fish_uid;
    public int Blood;
}
