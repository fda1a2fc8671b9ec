/*
 * Shows a virtual list of consignment listings and renders each row through ConsignItem with type
 * 2, so every row gets the buy-style button. ConstructFromXML must run before SetData, because
 * SetData depends on the renderer wiring done there.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

public class ConsignContent:GComponent
{
    GList consignList;
    GTextInput sellCoinInputText;
    GButton sellBtn;
    List<ConsignInfo> consignInfoList;
    public ConsignContent()
    {
    }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        consignList =GetChild("ItemList").asList;
		sellCoinInputText = GetChild("jishou_count").asTextInput;
		sellBtn = GetChild("jishou").asButton;
        consignList.itemRenderer= ConsignItemRenderer;
        consignList.SetVirtual();
        sellBtn.onClick.Set(search);
    }
    public void SetData(List<ConsignInfo> infoList)
    {
        consignInfoList = infoList;
        // Setting numItems makes the virtual list call ConsignItemRenderer for visible rows, which
        // index into consignInfoList, so the list must be stored first.
        consignList.numItems = infoList.Count;
    }
    void ConsignItemRenderer(int index, GObject item)
    {
        ConsignItem consignItem = (ConsignItem)item;
        consignItem.SetData(consignInfoList[index],2);
    }
    void search()
    {
        // When the VIP level is below the level looked up for function 3, the handler shows a tip
        // and returns.
        if (MainUI.LoginMsg.lGameVIPLV<VipFunctionTable.GetVipLevel(3))//没通过VIP验证
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(141).msg);
            return;
        }

    }

}
