/*
 * Maps a rank to the props of its reward tier.
 */
using System.Collections.Generic;

/// <summary>
/// 排名奖励配置（InterfaceQpApi/ProvingGrounds/AwardConfig.aspx）：每档排名的奖励
/// </summary>
public struct PvpRankRewardItems
{
    public List<PvpRankRewardItem> Items;

    /// <summary>
    /// 该排名所在档的奖励；没有这一档为 null
    /// </summary>
    public List<PropPair> GetReward(int rank)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            // Both bounds are inclusive and tiers are tried in list order: with tiers 1–3 and
            // 4–10, rank 3 takes the first tier, and any overlap goes to the earlier tier.
            if (rank >= Items[i].RankStart && rank <= Items[i].RankEnd)
            {
                return Items[i].Props;
            }
        }
        return null;
    }
}
