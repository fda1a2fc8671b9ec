/// <summary>
/// 比武场排行榜一行
/// </summary>
public struct ContestRankItemData
{
    /// <summary>
    /// 排名
    /// </summary>
    public int Rank;
    /// <summary>
    /// 昵称
    /// </summary>
    public string Name;
    /// <summary>
    /// 头像
    /// </summary>
    public int Head;
    /// <summary>
    /// 总战力
    /// </summary>
    public int CE;
}
