/*
 * Lists the hill groups the player can enter and preselects one that matches the player's cannon
 * power. OnInit loads per-group hole data once into holeDics. Each showing filters MainUI's group
 * items by the groupId table, then fetches the battery list to work out a combat-power range. It
 * sets the list count and clicks the first group whose range overlaps that power range. Choosing a
 * group stores its index and opens SelectBattery with JoinGame as the callback, which signs up for
 * that group with the chosen cannons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

public class SelectHill : BaseUIForm
{

    GList list;
    GTextField money;

    ushort[] groupId = new ushort[] { 24100, 24101, 24102, 24103, 24104, 24105, 24106, 24107, 24108, 24109 };

    public static SelectHill _instance;
    public static SelectHill Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SelectHill();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }


    public int maxFight = 0, minFight = 0;

    Dictionary<int, HoleData> holeDics = new Dictionary<int, HoleData>();
    List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem> groupItems = new List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem>();
    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("RoomPackage", "select_huluhill").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent Content = contentPane.GetChild("Content").asCom;
        list = Content.GetChild("guanqia_list").asList;
        list.itemRenderer = OnListItemRenderer;
        Content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);

        // Each hole's prop kinds are sorted by PropTable quality, highest first, and the hole is
        // stored under its GroupID; Dictionary.Add throws if two holes share a GroupID. The
        // renderer looks groups up in holeDics, so this request must have finished before the list
        // is rendered.
        Singleton<HttpHelper>.Instance.CommonRequest<List<HoleData>>(
            "InterfaceQpApi/DemonTreasure/HuluIsland.aspx",
            ((_text) =>
            {
                List<HoleData> holeDatas = (List<HoleData>)_text.data;
                for (int i = 0; i < holeDatas.Count; i++)
                {
                    List<PropKindID> propKindIDs = holeDatas[i].propKindIDList;
                    propKindIDs.Sort((PropKindID a, PropKindID b) =>
                    { PropTable pa = LoadTables.GetInstance().GetValue<PropTable>(a.propKindID); PropTable pb = LoadTables.GetInstance().GetValue<PropTable>(b.propKindID); return pb.Quality - pa.Quality; });
                    holeDics.Add(holeDatas[i].GroupID, holeDatas[i]);
                }
            })
        );
    }
    protected override void OnFormShown()
    {
        base.OnFormShown();
        groupItems.Clear();
        for (int i = 0; i < MainUI.Instance.hdcyGroupItems.Count; i++)
        {
            if (((IList)groupId).Contains(MainUI.Instance.hdcyGroupItems[i].GroupID))
            {
                groupItems.Add(MainUI.Instance.hdcyGroupItems[i]);
            }
        }
        Singleton<HttpHelper>.Instance.requestUIDAsync<List<BatteryData>>(
            "InterfaceQpApi/battery/batterylist.aspx",
            ((_text) =>
            {
                List<BatteryData> data = (List<BatteryData>)_text.data;
                // Batteries are sorted by TotalCE, highest first, so the locked values (lockflag
                // 1) in fights keep that order. maxFight is the sum of the two strongest and
                // minFight the sum of the two weakest. For CE 500, 300 and 200 that gives 800 and
                // 500. A single battery gives its CE for both, and no batteries gives 0.
                data.Sort((BatteryData a, BatteryData b) => b.TotalCE() - a.TotalCE());

                List<int> fights = new List<int>();
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i].lockflag == 1)
                    {
                        fights.Add(data[i].TotalCE());
                    }
                }
                if (fights.Count > 1)
                {
                    maxFight = fights[0] + fights[1];
                    minFight = fights[fights.Count - 1] + fights[fights.Count - 2];
                }
                    

                else
                    minFight = maxFight = fights.Count > 0 ? fights[0] : 0;

                list.numItems = groupItems.Count;
                SetFightBass();
            }),
            MainUI.LoginMsg.dwUserID.ToString()
        );
    }
    void SetFightBass()
    {
        for (int i = 0; i < groupItems.Count; i++)
        {
            MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem.PK item = groupItems[i].pk;
            // Picks the first group whose lMinCe to lMaxCe range overlaps minFight to maxFight.
            // For example, 400 to 900 overlaps 500 to 800.
            if (item.lMaxCe >= minFight && item.lMinCe <= maxFight)
            {
                UIUtility.Instance.ClickButton((SelectHillItem)list.GetChildAt(i));
                break;
            }
        }
    }
    void OnListItemRenderer(int index, GObject item)
    {
        SelectHillItem sitem = (SelectHillItem)item;
        // The cell at a given index gets MainUI's group item at that index and that group's hole
        // data. The holeDics indexer throws KeyNotFoundException if that GroupID has no hole. The
        // click callback saves the chosen index in the index field for JoinGame.
        sitem.SetData(index, MainUI.Instance.hdcyGroupItems[index], holeDics[MainUI.Instance.hdcyGroupItems[index].GroupID], (i) =>
        {
            this.index = i;
            UIManager.Instance.ShowUIForms("SelectBattery", 2, MainUI.Instance.hdcyGroupItems[this.index].pk.lMinCe, 3, MainUI.Instance.hdcyGroupItems[this.index].pk.lMaxCe);
            SelectBattery.Instance.SetCallBack(JoinGame);
        });
    }

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("MonsterMode");
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("MonsterMode");
    }

    void JoinGame()
    {
        // JoinGame runs after the battery choice and reads the index saved by the cell callback.
        // Sign-up happens only if the classical-condition check passes.
        if (FishingUtility.IsSatisfyClassicalCondition(index, MainUI.Instance.hdcyGroupItems[index].GroupID, true))
        {
            MDM_GP_GAME_SUB_GP_SIGNUP_REQUEST.SignupRequest(MainUI.Instance.hdcyGroupItems[index].GroupID, 1, true, SelectBattery.Instance.SelectCannons());

        }
    }
    

    int index;
}
