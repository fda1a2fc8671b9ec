/*
 * Renders one reward cell: the prop icon, count, day label, a collected mark, and a click that
 * opens the prop's tips panel.
 */
using FairyGUI;
using FairyGUI.Utils;
using System;
using UnityEngine.UI;
public class SevenDaySignItem: GComponent
{
    private GLoader icon;
    private GObject get;
    private GTextField num;
    private GTextField day;

    public override void ConstructFromXML(XML xml)
    {
        icon = GetChild("icon").asLoader;
        get = GetChild("get");
        num = GetChild("num").asTextField; 
        day = GetChild("day").asTextField;
    }

    public void setData(SevenDaySignInfo sevenDaySignInfo)
    {
        PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(sevenDaySignInfo.PropId);
        // Builds the icon url from the prop table's Pic within the HuluUi package.
        icon.url = String.Format("ui://HuluUi/{0}", prop.Pic);

        // A count of 1 shows no number.
        if(sevenDaySignInfo.AwardNum == 1) {
            num.text = string.Empty;
        }
        else {
            num.text = sevenDaySignInfo.AwardNum.ToString();
        }

        // Set, not Add, so re-rendering replaces the handler instead of stacking one per call.
        this.onClick.Set(delegate () { TipsBox.Instance.ShowItemTipsPanel(prop); });

        // The day number fills a format string taken from string table entry 11.
        day.text = String.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(11).msg, sevenDaySignInfo.Day);
    }

    public void setGet(bool isFinish)
    {
        get.visible = isFinish;
    }
}
