/*
 * One selectable opponent row. SetData stores the info and a selection callback, then fills head,
 * name, rank, total combat strength and the reward count. The click handler, attached once during
 * construction, passes the stored info to the callback, so a reused row reports whichever opponent
 * it last showed.
 */
using System;
using FairyGUI;

/// <summary>
/// 比武场可挑战对手的一行：头像、昵称、排名、战力和战胜可得的奖励，点它选中这个对手
/// </summary>
public class ContestFightItem : GButton
{
    GLoader head;
    GTextField nameText;
    GTextField rankNum;
    GTextField zhanliNum;
    GTextField rewardNum;
    PvpFightInfo data;
    Action<PvpFightInfo> click;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        head = GetChild("icon_hulu").asLoader;
        nameText = GetChild("name").asTextField;
        rankNum = GetChild("rank_num").asTextField;
        zhanliNum = GetChild("zhanli_num").asTextField;
        rewardNum = GetChild("jiangli_num").asTextField;
        // Set replaces any click handler the template already had.
        onClick.Set(() => click(data));
    }

    /// <summary>
    /// pt、ap、sid 是这场比赛的类型、进程和编号，myRank 是我的排名，reward 是挑战这个排名可得奖励的数量
    /// </summary>
    public void SetData(PvpFightInfo info, int pt, int ap, int sid, int myRank, int reward, Action<PvpFightInfo> onSelect)
    {
        data = info;
        click = onSelect;
        head.url = UIPackage.GetItemURL("HLTrainPackage", "wa_0" + info.HeadIcon);
        nameText.text = info.NickeName;
        rankNum.text = info.Ranking.ToString();
        zhanliNum.text = info.TotalCombatStrength.ToString();
        rewardNum.text = reward.ToString();
    }
}
