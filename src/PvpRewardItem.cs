/*
 * A reward cell filled from the prop table, given an item id and a count.
 */
using FairyGUI;

/// <summary>
/// 比武奖励格子：道具图标、品质框和数量
/// </summary>
public class PvpRewardItem : GComponent
{
    GLoader icon;
    GLoader box;
    GTextField num;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        icon = GetChild("icon").asLoader;
        box = GetChild("box").asLoader;
        num = GetChild("num").asTextField;
    }

    public void SetData(int propId, int count)
    {
        // The prop's Pic and Quality pick the icon and the frame: quality 2 loads pz_box2 from
        // BagPackage.
        var prop = LoadTables.GetInstance().GetValue<PropTable>(propId);
        icon.url = string.Format("ui://HuluUi/{0}", prop.Pic);
        box.url = string.Format("ui://BagPackage/pz_box{0}", prop.Quality);
        num.text = count.ToString();
    }
}
