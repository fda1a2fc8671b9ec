/*
 * One leaderboard row. SetData keeps the reward list in a field that the prize list's renderer
 * reads by index, and each reward item receives a prop id and a count.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 比武场排行榜一行：排名、头像、昵称、战力和这个排名的奖励
/// </summary>
public class ContestRankItem : GComponent
{
    GTextField rankNum;
    GLoader head;
    GTextField nameText;
    GTextField zhanliNum;
    GList rewardList;
    List<PropPair> rewards;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        rankNum = GetChild("rank_num").asTextField;
        head = GetChild("icon_hulu").asLoader;
        nameText = GetChild("name").asTextField;
        zhanliNum = GetChild("zhanli_num").asTextField;
        rewardList = GetChild("prize_list").asList;
        rewardList.itemRenderer = (index, item) => ((PvpRewardItem)item).SetData(rewards[index].PropId, rewards[index].Count);
    }

    /// <summary>
    /// reward 为 null 时这个排名没有奖励
    /// </summary>
    public void SetData(ContestRankItemData data, List<PropPair> reward)
    {
        // Assigned before numItems changes, because setting numItems runs the renderer, which must
        // already see this row's rewards.
        rewards = reward;
        rankNum.text = data.Rank.ToString();
        head.url = UIPackage.GetItemURL("HLTrainPackage", "wa_0" + data.Head);
        nameText.text = data.Name;
        zhanliNum.text = data.CE.ToString();
        rewardList.numItems = reward == null ? 0 : reward.Count;
    }
}
