/*
 * Fills one leaderboard row from a ChapterRank. Ranks up to 3 show an image and hide the number
 * text. The spent time and the loader image come from table lookups.
 */
using FairyGUI;

public class CheckPointRankItem : GComponent
{
    private GLoader rankIcon;
    private GTextField rankText;
    private GLoader face;
    private GTextField nickName;
    private GTextField time;
    private GLoader hulu;


    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        rankIcon = GetChild("rankIcon").asLoader;
        rankText = GetChild("rankText").asTextField;
        face = GetChild("face").asLoader;
        nickName = GetChild("name").asTextField;
        time = GetChild("time").asTextField;
        hulu = GetChild("hulu").asLoader;
    }

    public void SetData(ChapterRank rank)
    {
        if (rank.Rank <= 3)
        {
            rankIcon.visible = true;
            rankText.visible = false;

            rankIcon.url = string.Format("ui://HuluUi/no{0}", rank.Rank);
        }
        else
        {
            rankIcon.visible = false;
            rankText.visible = true;

            rankText.text = rank.Rank.ToString();
        }

        nickName.text = rank.NickName;

        // SpendTime is in milliseconds and is cut to whole seconds by integer division, so 12500
        // shows as 12, formatted with string entry 82.
        time.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(82).msg, rank.SpendTime / 1000);

        // The image name comes from the CannonResTable row keyed by rank.Battery.
        hulu.url = string.Format("ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<CannonResTable>(rank.Battery).cannonFightMod);
    }
}
