/*
 * Static shared state for the guild rivalry screens, plus helpers that read it. Request callbacks
 * fill the fields; GetPropItemFromOrder reads curRewardList, so that field must be set before the
 * call. GetPropID collects distinct prop ids across reward tiers.
 */
using System.Collections.Generic;

/// <summary>
/// 公会争霸（俱乐部赛）的共享数据：当前公会、赛事配置、奖励和成员缓存，由各界面的请求回调写入。
/// </summary>
public class CgInfo
{
    /// <summary>
    /// 当前公会ID
    /// </summary>
    public static int ID;
    /// <summary>
    /// 赛事配置（GetConfigInfo）
    /// </summary>
    public static honourConfigData baseConfig;
    /// <summary>
    /// 荣誉榜正在查看的一期奖励
    /// </summary>
    public static gongRewardList commRewardList;
    /// <summary>
    /// 当期奖励
    /// </summary>
    public static gongRewardList curRewardList;
    /// <summary>
    /// 我的排名奖励及领取状态
    /// </summary>
    public static rankRewardInfo rankReward;
    /// <summary>
    /// 公会成员列表
    /// </summary>
    public static GuildMemberData clubList;

    /// <summary>
    /// 请求的参数名或参数值列表，按给出的顺序。
    /// </summary>
    public static List<string> GetParamList(params string[] values)
    {
        // Copies the arguments into a new list; passing none gives an empty list.
        return new List<string>(values);
    }

    /// <summary>
    /// 各名次段奖励中出现的道具ID，按出现顺序，每种一次。
    /// </summary>
    public static List<int> GetPropID(List<giftData> itemDetail)
    {
        List<int> ids = new List<int>();
        for (int i = 0; i < itemDetail.Count; i++)
        {
            // Tiers with no gift list add nothing.
            if (itemDetail[i].Gifts == null)
            {
                continue;
            }
            for (int j = 0; j < itemDetail[i].Gifts.Count; j++)
            {
                // Contains keeps first-seen order and drops repeats: gifts 5,7 then 7,9 give
                // 5,7,9.
                if (!ids.Contains(itemDetail[i].Gifts[j].GiftID))
                {
                    ids.Add(itemDetail[i].Gifts[j].GiftID);
                }
            }
        }
        return ids;
    }

    /// <summary>
    /// 按名次取当期奖励：type 1 全员奖，2 个人奖；取名次落在 FirstRankNum..LastRankNum 的那一段，
    /// 没有名次或没有对应段时为空。最后两个值是调用方的页码和页大小（第1页、1条），即只取这一段。
    /// </summary>
    public static List<giftItem> GetPropItemFromOrder(int type, int order, int pageIndex, int pageSize)
    {
        // Any type other than 1 picks the personal rewards.
        List<giftData> details = type == 1 ? curRewardList.Everybody.ItemDetail : curRewardList.Personal.ItemDetail;
        List<giftItem> gifts = new List<giftItem>();
        if (details == null || order <= 0)
        {
            return gifts;
        }
        for (int i = 0; i < details.Count; i++)
        {
            // Bounds are inclusive and the first matching tier wins: with tiers 1-3 and 4-10,
            // order 4 takes the second tier's gifts.
            if (order >= details[i].FirstRankNum && order <= details[i].LastRankNum && details[i].Gifts != null)
            {
                gifts.AddRange(details[i].Gifts);
                break;
            }
        }
        return gifts;
    }
}
