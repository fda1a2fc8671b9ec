using FairyGUI;

/// <summary>
/// One row of a battery rank: rank, player, score and the battery's level, with a like badge for
/// the rows the player liked.
/// </summary>
public class RankItem : GComponent
{
    private GTextField rankText;
    private GTextField nameText;
    private GTextField scoreText;
    private GTextField batteryText;
    private GLoader headIcon;
    private GObject dz;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        rankText = GetChild("rankText").asTextField;
        nameText = GetChild("name").asTextField;
        scoreText = GetChild("score").asTextField;
        batteryText = GetChild("battery").asTextField;
        headIcon = GetChild("head").asLoader;
        dz = GetChild("dz");
    }

    public void SetItem(RankInfo info, string cannonName, int cannonId, bool isDz)
    {
        rankText.text = info.Ranking.ToString();
        nameText.text = info.Nickname;
        scoreText.text = info.Integral;
        batteryText.text = cannonName + " Lv." + info.BatteryLevel;
        UIUtility.Instance.GetFaceIcon(info.HeadIcon, headIcon);
        dz.visible = isDz;
    }
}
