using System.Collections.Generic;

/// <summary>
/// 比武场排行榜一页
/// </summary>
public struct ContestRank
{
    /// <summary>
    /// 排行信息
    /// </summary>
    public List<ContestRankItemData> Items;
}
