/*
 * Shows one row of sweep results: a heading built from a format string and a run label, and an
 * inner list with one reward cell per gift. ConstructFromXML binds the children and renderer, so
 * it must run before SetData, which sets the list count and triggers rendering.
 */
using FairyGUI;
using FairyGUI.Utils;
using System.Collections.Generic;

public class ChapterRaidItem : GComponent
{
    GTextField times;
    GList list;
    List<Gift> dataList;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        times = GetChild("times").asTextField;
        list = GetChild("hasItemList").asList;
        list.itemRenderer = Renderer;
    }

    public void SetData(string num, List<Gift> data)
    {
        dataList = data;
        times.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(180).msg, num);
        list.numItems = dataList.Count;
    }

    void Renderer(int index, GObject item)
    {
        ChapterRewardItem rewardItem = (ChapterRewardItem)item;
        rewardItem.SetData(dataList[index].GiftID, dataList[index].GiftNOD);
    }
}
