/*
 * A leaderboard row. ConstructFromXML caches the child views once, and SetData fills them from one
 * MountainRankData entry each time the row is rendered.
 */
using FairyGUI;
using FairyGUI.Utils;

public class MountainRankItem : GComponent
{
    GLoader rankIcon, playerIcon;
    GTextField rankText, playerName,tgq_mc, time;
    GObject top1, top2, top3;
    public override void ConstructFromXML(XML cxml)
    {
        base.ConstructFromXML(cxml);
        rankIcon = GetChild("rankIcon").asLoader;
        rankText = GetChild("rankText").asTextField;
        playerIcon = GetChild("playerIcon").asCom.GetChild("icon").asCom.GetChild("icon").asLoader;
        playerName = GetChild("playerName").asTextField;
        tgq_mc = GetChild("guan_num").asTextField;
        time = GetChild("time_num").asTextField;
        top1 = GetChild("top1");
        top2 = GetChild("top2");
        top3 = GetChild("top3");
    }

    public void SetData(MountainRankData data)
    {
        top1.visible = data.Ranking == 1 ;
        top2.visible = data.Ranking == 2 ;
        top3.visible = data.Ranking == 3 ;
        // Ranks 1 to 3 get a medal icon named "no" plus the rank and no number text. Higher ranks
        // get the number and an empty icon URL.
        rankIcon.url =  data.Ranking <= 3 ? string.Format("ui://HuluUi/{0}", "no" + data.Ranking) : string.Empty;
        rankText.text = data.Ranking > 3 ? data.Ranking.ToString() : string.Empty;
        playerName.text = data.NickName;
        tgq_mc.text = data.GateId.ToString();


        // SpendTime is split into zero-padded hours, minutes and seconds. For example, 3725000
        // gives 3725 seconds, shown as 01:02:05. Hours are not capped, so 100 hours prints as 100.
        long totalSecond = data.SpendTime / 1000;
        string str_hour = totalSecond / 3600 < 10 ? "0" + totalSecond / 3600 : (totalSecond / 3600).ToString();
        string str_minute = totalSecond % 3600 / 60 < 10 ? "0" + totalSecond % 3600 / 60 : (totalSecond % 3600 / 60).ToString();
        string str_second = totalSecond % 60 < 10 ? "0" + totalSecond % 60 : (totalSecond % 60).ToString();

        time.text = string.Format("{0}:{1}:{2}", str_hour, str_minute, str_second);
        // Set replaces any earlier handler, so a reused row opens only the profile of its current
        // entry.
        onClick.Set(() => { UIManager.Instance.ShowUIForms("OtherRoleMessag", data.UserId); });
    }
}
