/*
 * One row of the quick match result list: setRank fills it from a MatchQuickRankInfo, and SetPrize
 * adds the reward text afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;

public class EndMatchResultItem : GComponent
{

    private GTextField selrank;
    private GTextField  nickName;
    private GTextField  selfNum;
    private GTextField  score;
    private GTextField rankText;
    private GLoader rankIcon;
    private GTextField reward;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        selrank = GetChild("self").asTextField;
        nickName = GetChild("name").asTextField;
        selfNum = GetChild("self_num").asTextField;
        score = GetChild("num").asTextField;
        rankText = GetChild("rank").asTextField;
        rankIcon = GetChild("rank1_3").asLoader;
        reward = GetChild("prize").asTextField;
    }
        internal void setRank(MatchQuickRankInfo info)
        {
            // Both name and score pairs get the same text. Only visibility differs: the self
            // fields show for the player's own chair and the other pair for everyone else.
            bool b = info.chair_id == BulletCount.MyUniqueChairID;
            this.selrank.text = this.nickName.text = info.NickName;
            this.selfNum.text =this.score.text= info.score.ToString();
            this.selrank.visible = this.selfNum.visible = b;
            this.nickName.visible = this.score.visible = !b;
            int nRank = info.rank;
            // Ranks 1 to 3 show an icon such as no2 instead of text, ranks above 3 show the
            // number, and 0 or below shows neither.
            this.rankText.text = nRank > 3 ? nRank.ToString() : string.Empty;
            if (nRank >= 1 && nRank <= 3)
            {
                this.rankIcon.visible = true;
                this.rankIcon.url = "ui://HuluUi/no"+nRank;
            }
            else
            {
                this.rankIcon.visible = false;
            }
            // Cleared so a reused row shows no earlier prize until SetPrize is called.
            this.reward.text = string.Empty;
        }
    internal void SetPrize(string value)
    {
        this.reward.text = value;
    }
}
