/*
 * Shows the prize pool as a popup singleton form. OnInit copies every JackPotTable row from the
 * loaded tables into a list, in the dictionary's enumeration order, and sets the list size once.
 * ListItemRenderer then fills each row with the reward's name, chance, count, icon and quality
 * frame, and makes a click open that item's tip.
 */
using UnityEngine;
using FairyGUI;
using LitJson;
using System.Collections.Generic;
using System.Globalization;

public class LuckyLotteryTips : BaseUIForm
{
    private GList list;

    private List<JackPotTable> jackPotList;

    private static LuckyLotteryTips _instance;

    public static LuckyLotteryTips Instance
    {
        get {
            if (_instance == null)
            {
                _instance = new LuckyLotteryTips();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    #region 初始化UI
    protected override void OnInit()
    {
        base.OnInit();
        jackPotList = new List<JackPotTable>();
        contentPane = UIPackage.CreateObject("ActivityPackage", "luckTip_windows").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        contentPane.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
       
        list = contentPane.GetChild("ItemList_jb").asList;
        list.itemRenderer = ListItemRenderer;

        Dictionary<int, object> dicJackPot = LoadTables.GetInstance().GetDict<JackPotTable>();
        foreach (JackPotTable item in dicJackPot.Values)
        {
            jackPotList.Add(item);
        }

        // The size is set only here in OnInit, so the list reflects the table as it was when the
        // form was first built.
        list.numItems = jackPotList.Count;
    }

    void ListItemRenderer(int index, GObject obj)
    {
        GComponent gCom = obj.asCom;
        // The click handler captures this row's prop and replaces any earlier handler, so a reused
        // row opens the tip for the item it currently shows.
        PropTable _prop = LoadTables.GetInstance().GetValue<PropTable>(jackPotList[index].RewardId);
        gCom.onClick.Set(() =>
        {
            TipsBox.Instance.ShowItemTipsPanel(_prop);
        });
        gCom.GetChild("name").text = _prop.PropName;       
        // Per is a fraction stored as a string, so "0.05" is shown as "5%". float.Parse uses the
        // invariant culture and throws on text that is not numeric.
        gCom.GetChild("num").text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(309).msg, (float.Parse(jackPotList[index].Per, CultureInfo.InvariantCulture) * 100 + "%"));
        gCom.GetChild("Count").text = jackPotList[index].Number.ToString();
        
        gCom.GetChild("icon").asLoader.url = string.Format("ui://HuluUi/{0}", _prop.Pic);       
        // Quality 0 gets the plain grid frame instead of pz_box0; any other quality uses pz_box
        // plus the number, so 3 gives pz_box3.
        if (_prop.Quality == 0)
        {
            gCom.GetChild("box").asLoader.url = "ui://BagPackage/bb_gezi2";
        }
        else
        {
            gCom.GetChild("box").asLoader.url = string.Format("ui://BagPackage/pz_box{0}", _prop.Quality);
        }       
    }

    protected override void OnRemove()
    {
        UIManager.Instance.RemoveUIForm("LuckyLotteryTips");
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("LuckyLotteryTips");
    }
}
#endregion
