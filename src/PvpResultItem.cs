/*
 * One battle-report row: ConstructFromXML binds the child widgets once, then SetData fills them
 * from a single PvpResultGridData record.
 */
using FairyGUI;

/// <summary>
/// 战报一行：胜负、对手、双方排名变化和挑战时间
/// </summary>
public class PvpResultItem : GComponent
{
    GLoader head;
    GTextField nameText;
    GTextField zhanliNum;
    GTextField rankNum;
    GTextField otherRankNum;
    GTextField time;
    Controller result;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        head = GetChild("icon_hulu").asLoader;
        nameText = GetChild("name").asTextField;
        zhanliNum = GetChild("zhanli_num").asTextField;
        rankNum = GetChild("rank_num").asTextField;
        otherRankNum = GetChild("other_rank_num").asTextField;
        time = GetChild("time").asTextField;
        result = GetController("result");
    }

    /// <summary>
    /// CompetitionResult 1 为胜，其他为负；排名写成“原排名→现排名”
    /// </summary>
    public void SetData(PvpResultGridData data)
    {
        // Controller page 0 is the win look and page 1 the loss look; any result other than 1,
        // including 0 or an unknown code, shows as a loss.
        result.selectedIndex = data.CompetitionResult == 1 ? 0 : 1;
        // The avatar item name is "wa_0" followed by the icon number, so icon 3 loads wa_03 from
        // HLTrainPackage.
        head.url = UIPackage.GetItemURL("HLTrainPackage", "wa_0" + data.CompetitorIcon);
        nameText.text = data.CompetitorUserNickName;
        zhanliNum.text = data.CompetitorCE.ToString();
        rankNum.text = data.ThisPastRanking + "→" + data.ThisNewRanking;
        otherRankNum.text = data.CompetitorPastRanking + "→" + data.CompetitorNewRanking;
        // Shows month, day, hour and minute on a 24-hour clock, with no year.
        time.text = data.ChallengeTime.ToString("MM-dd HH:mm");
    }
}
