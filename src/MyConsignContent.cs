/*
 * Virtual list of the player's own consignment listings. Each row is a ConsignItem with type 1, so
 * its button withdraws the listing. SetData stores the list before setting numItems, which
 * triggers the rendering.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

public class MyConsignContent:GComponent
{
    GList consignList;
    List<ConsignInfo> consignInfoList;
    public MyConsignContent()
    {
    }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        consignList =GetChild("ItemList").asList;
        consignList.itemRenderer= ConsignItemRenderer;
        consignList.SetVirtual();
    }
    public void SetData(List<ConsignInfo> infoList)
    {
        consignInfoList = infoList;
        consignList.numItems = infoList.Count;
    }
    void ConsignItemRenderer(int index, GObject item)
    {
        ConsignItem consignItem = (ConsignItem)item;
        consignItem.SetData(consignInfoList[index],1);
    }

}
