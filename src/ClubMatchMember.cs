/*
 * A popup form that lets a club member with MemberLevel 2 assign club members to three battle
 * groups for a competition and then submit that assignment. Each time the form is shown it
 * requests the member list over HTTP, sorts it by TotalCE from highest to lowest, and fills a
 * FairyGUI list in which each row's combo box changes that member's BattleGroup. The groups are
 * capped at 3, 5 and 12 members. The auto-configure button fills the groups in ranked order. Save
 * encodes every fielded member, closes the form and posts the result. listGvgData is the shared
 * state, and each row handler edits its memberData object in place.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FairyGUI;
using Newtonsoft.Json;

/// <summary>
/// 俱乐部比赛成员
/// </summary>
public class ClubMatchMember : BaseUIForm
{
    private GList GvgList;
    private GTextField dianfen;
    private GTextField mengjiang;
    private GTextField haojie;
    private GButton bt_peizhi;
    private GButton bt_save;

    /// <summary>
    /// Holds the logged-in user's group as found during save, or 3 if that user is not fielded. The
    /// save response callback reads it later.
    /// </summary>
    private int nCurrTeamIndex = 3;

    public List<memberData> listGvgData;
    public List<int> listOne, listSec, listThr;

    private static ClubMatchMember _Instance;

    /// <summary>
    /// Creates the form lazily on first access and sets Popup mode only at that point.
    /// </summary>
    public static ClubMatchMember Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new ClubMatchMember();
                _Instance.FormMode = UIFormMode.Popup;
            }

            return _Instance;
        }
    }

    /// <summary>
    /// Builds the content pane and looks up its children. The button handlers set here are replaced
    /// by InitList according to the enrollment window.
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("pvpPackage", "gvg_member").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        var Content = contentPane.GetChild("Content").asCom;
        GvgList = Content.GetChild("list").asList;
        dianfen = Content.GetChild("member_dianfen").asCom.GetChild("title").asTextField;
        mengjiang = Content.GetChild("member_mengjiang").asCom.GetChild("title").asTextField;
        haojie = Content.GetChild("member_haojie").asCom.GetChild("title").asTextField;

        bt_peizhi = Content.GetChild("bt_peizhi").asButton;
        bt_peizhi.onClick.Set(peizhi);
        bt_save = Content.GetChild("bt_save").asButton;
        bt_save.onClick.Set(save);

        Content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(delegate ()
        {
            // Closes the form by the same name "gvg_member" that SetBattleMemberInfo uses.
            UIManager.Instance.CloseOrReturnUIForms("gvg_member");
        });
        // Creates empty lists so that CombineNum and peizhi work on an empty member set before the
        // first response arrives.
        OnInnerDat();
    }

    private void OnInnerDat()
    {
        listOne = new List<int>();
        listSec = new List<int>();
        listThr = new List<int>();
        listGvgData = new List<memberData>();
        listGvgData.Clear();
        listOne.Clear();
        listSec.Clear();
        listThr.Clear();
    }

    private void InitList()
    {
        // 人数
        GvgList.numItems = listGvgData.Count;
        // Only MemberLevel 2 sees the save and auto-configure buttons and gets enabled combo
        // boxes.
        bool canClick = (CgInfo.baseConfig.ClubUserInfo.MemberLevel == 2);
        bt_save.visible = canClick;
        bt_peizhi.visible = canClick;
        if (canClick)
        {
            // 是否在配置时间内
            if (CgInfo.baseConfig.WeekDay == CgInfo.baseConfig.EnrollWeekDay)
            {
                // Takes the current local time shifted by RingMainUI.TimeDiff minus one second and
                // converts it and the enrollment bounds with the same helper. Times exactly at the
                // start or end fall outside the window, because both comparisons are strict.
                int nTime = FishingUtility.GetTimeNowFromClock(DateTime.Now.ToLocalTime().AddSeconds((double)(RingMainUI.TimeDiff - 1L)));
                int nSTime = FishingUtility.GetTimeNowFromClock(CgInfo.baseConfig.EnrollStartTime);
                int nETime = FishingUtility.GetTimeNowFromClock(CgInfo.baseConfig.EnrollEndTime);
                if ((nTime - nSTime) > 0 && (nTime - nETime) < 0)
                {
                    bt_peizhi.grayed = false;
                    bt_save.grayed = false;
                    // Reinstalls the real handlers because an earlier InitList call may have
                    // replaced them with tip-only handlers.
                    bt_peizhi.onClick.Set(peizhi);
                    bt_save.onClick.Set(save);

                }
                else
                {
                    // Outside the window the buttons stay clickable but are greyed out, and
                    // clicking them only shows a tip.
                    bt_peizhi.grayed = true;
                    bt_save.grayed = true;
                    bt_peizhi.onClick.Set(
                    delegate ()
                    {
                        TipsBox.Instance.ShowTipsBox("不在报名参赛的时间内!");
                    }
                    );
                    bt_save.onClick.Set(
                    delegate ()
                    {
                        TipsBox.Instance.ShowTipsBox("不在报名参赛的时间内!");
                    }
                    );
                }
            }
            else
            {
                bt_peizhi.grayed = true;
                bt_save.grayed = true;
                bt_peizhi.onClick.Set(
                delegate ()
                {
                    TipsBox.Instance.ShowTipsBox("不在报名参赛的时间内!");
                }
                );
                bt_save.onClick.Set(
                delegate ()
                {
                    TipsBox.Instance.ShowTipsBox("不在报名参赛的时间内!");
                }
                );
            }
        }

        for (int i = 0; i < GvgList.numChildren; i++)
        {
            GButton _item = GvgList.GetChildAt(i).asButton;
            // 头像
            _item.GetChild("icon_hulu").asLoader.url = UIPackage.GetItemURL("HLTrainPackage",
                   "wa_0" + listGvgData[i].HeadIcon);
            // 昵称
            _item.GetChild("name").asTextField.text = listGvgData[i].NickeName;
            // 战力
            _item.GetChild("zhanli_num").asTextField.text = listGvgData[i].TotalCE.ToString();
            // 队伍
            var bt_team = _item.GetChild("bt_team").asComboBox;
            // 0, 1, 2 正常  3不出战
            // team/combobox都是从0开始
            var controller = bt_team.GetController("team");
            // Controller index 0 to 2 selects a group and 3 means the member sits out, which
            // matches BattleGroup directly.
            controller.selectedIndex = listGvgData[i].BattleGroup;
            // Captures this row's memberData so the closure edits the right member and not the
            // last one seen by the loop.
            memberData data = listGvgData[i];
            bt_team.enabled = canClick;
            bt_team.grayed = false;
            // Set replaces any earlier handler, so repeated InitList calls don't stack handlers on
            // the same row.
            bt_team.onChanged.Set(delegate ()
            {
                CombineClick(controller, bt_team, data, bt_team.selectedIndex);
            });
        }

        CombineNum();
    }

    /// <summary>
    /// Counts the members already in the target group. Because the moving member's BattleGroup is
    /// not yet updated, it is not counted. For example, with two members in group 0 the count is 2,
    /// which is below 3, so the move is accepted. With three members the move is refused and a tip
    /// is shown. Choosing 3 (sit out) is never limited.
    /// </summary>
    private void CombineClick(Controller _controller, GComboBox _combobox, memberData memberDat, int index)
    {
        int[] maxNum = new int[] { 3, 5, 12 };
        string[] groupType = new string[] { "巅峰组", "猛将组", "豪杰组" };
        if (index < 3)
        {
            var _earliyList = listGvgData.Where(a => a.BattleGroup == index).
            Select(a => { return a; }).ToList();
            if (_earliyList.Count < maxNum[index])
            {
                // The controller, memberData and counters change only when the move is accepted.
                _controller.selectedIndex = _combobox.selectedIndex;
                memberDat.BattleGroup = _combobox.selectedIndex;
                CombineNum();
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(string.Format("{0}已超过出战人数最大上限{1}人!", groupType[index], maxNum[index]));
            }
        }
        else
        {
            _controller.selectedIndex = _combobox.selectedIndex;
            memberDat.BattleGroup = _combobox.selectedIndex;
            CombineNum();
        }
    }

    /// <summary>
    /// Counts the members in each group and clamps each count to its cap for display. Four members
    /// in group 0 would still show 巅峰组[3/3].
    /// </summary>
    private void CombineNum()
    {
        // 队伍人数
        int count1 = 0, count2 = 0, count3 = 0;

        count1 = listGvgData.Where(a => a.BattleGroup == 0).Count();
        count2 = listGvgData.Where(a => a.BattleGroup == 1).Count();
        count3 = listGvgData.Where(a => a.BattleGroup == 2).Count();
        if (count1 > 3)
            count1 = 3;
        if (count2 > 5)
            count2 = 5;
        if (count3 > 12)
            count3 = 12;
        dianfen.text = string.Format("巅峰组[{0}/3]", count1);
        mengjiang.text = string.Format("猛将组[{0}/5]", count2);
        haojie.text = string.Format("豪杰组[{0}/12]", count3);
    }

    /// <summary>
    /// 智能配置
    /// </summary>
    private void peizhi()
    {
        // Uses list order, which is TotalCE descending after a response. Indices 0 to 2 go to
        // group 0, 3 to 7 to group 1, and 8 to 19 to group 2. With 25 members that gives 3, 5 and
        // 12, and the last 5 sit out.
        listOne.Clear();
        listSec.Clear();
        listThr.Clear();
        for (int i = 0; i < listGvgData.Count; i++)
        {
            if (i < 3)
            {
                //  前三位，巅峰组
                listOne.Add(listGvgData[i].UserID);
            }
            else if (i >= 3 && i < 3 + 5)
            {
                // 接下来5位，猛将组
                listSec.Add(listGvgData[i].UserID);
            }
            else if (i >= 8 && i < 8 + 12)
            {
                // 接下来12位，豪杰组
                listThr.Add(listGvgData[i].UserID);
            }
        }

        // Second pass that writes each member's group by looking up its UserID in the three lists.
        // Anyone not found in them gets 3.
        for (int i = 0; i < listGvgData.Count; i++)
        {
            if (listOne.Contains(listGvgData[i].UserID))
            {
                listGvgData[i].BattleGroup = 0;
            }
            else if (listSec.Contains(listGvgData[i].UserID))
            {
                listGvgData[i].BattleGroup = 1;
            }
            else if (listThr.Contains(listGvgData[i].UserID))
            {
                listGvgData[i].BattleGroup = 2;
            }
            else
            {
                // 不出战
                listGvgData[i].BattleGroup = 3;
            }
        }

        // Redraws the rows and counters and checks the enrollment window again.
        InitList();
    }

    protected override void ShowForm()
    {
        base.ShowForm();
        // Fetches the list again on every show, so edits that were not saved are discarded.
        Handles_Get_List();
    }

    protected override void HideForm()
    {
        base.HideForm();
        // Clears the rows on hide. The next show rebuilds them from the new response.
        GvgList.numItems = 0;
    }

    /// <summary>
    /// 生成列表
    /// </summary>
    void Handles_Get_List()
    {
        // Sends uid, sid (the first competition config's ID) and tuid. The same three values are
        // sent again on save.
        string stUserID = MainUI.LoginMsg.dwUserID.ToString();
        string stCompeID = CgInfo.baseConfig.CompetitionConfig[0].ID.ToString();
        string stTradeUnionID = CgInfo.baseConfig.ClubUserInfo.TradeUnionID.ToString();
        List<string> _Key = CgInfo.GetParamList("uid", "sid", "tuid");
        List<string> _Par = CgInfo.GetParamList(stUserID, stCompeID, stTradeUnionID);
        // Parses the response as a list of memberData and passes it to OnDeskRegisterResults_List.
        Singleton<HttpHelper>.
            Instance.RequestSameCommond<List<memberData>>("InterfaceQpApi/TradeUnionCompetition/GetMembershipList.aspx",
            this.OnDeskRegisterResults_List, _Key, _Par);
    }

    void OnDeskRegisterResults_List(HttpConvert _convert)
    {
        if (_convert.code == 0)
        {
            listGvgData.Clear();
            // Replaces the list with the response object and sorts it by TotalCE in descending
            // order. peizhi relies on this ranking.
            listGvgData = (List<memberData>)_convert.data;
            listGvgData.Sort((a, b) => { return b.TotalCE - a.TotalCE; });
            InitList();
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(_convert.msg);
        }
    }

    private void save()
    {
        SetBattleMemberInfo();
    }

    /// <summary>
    /// 完成出战配置
    /// </summary>
    void SetBattleMemberInfo()
    {
        string stUserID = MainUI.LoginMsg.dwUserID.ToString();
        string stCompeID = CgInfo.baseConfig.CompetitionConfig[0].ID.ToString();
        string stTradeUnionID = CgInfo.baseConfig.ClubUserInfo.TradeUnionID.ToString();
        // Reset to 3 so that the value stays "not fielded" when the user is absent or sitting out.
        nCurrTeamIndex = 3;
        string stCus = string.Empty;
        // cang counts the fielded members so the separator is left off after the last one. For
        // example, A in group 0, B in group 3 and C in group 1 give "A,0|C,1".
        int cang = listGvgData.Where(a => a.BattleGroup != 3).
            Select(a => { return a; }).ToList().Count;
        int _count = 0;
        for (int i = 0; i < listGvgData.Count; i++)
        {
            if (listGvgData[i].BattleGroup == 3) continue;

            if (listGvgData[i].UserID == (int)MainUI.LoginMsg.dwUserID)
            {
                nCurrTeamIndex = listGvgData[i].BattleGroup;
            }
            stCus += listGvgData[i].UserID + "," + listGvgData[i].BattleGroup;
            if (_count != cang - 1)
            {
                stCus += "|";
            }
            _count++;
        }

        // The form closes before the request is sent, so the outcome is reported only through the
        // callback.
        UIManager.Instance.CloseOrReturnUIForms("gvg_member");

        List<string> _Key = CgInfo.GetParamList("uid", "sid", "tuid", "cus");
        List<string> _Par = CgInfo.GetParamList(stUserID, stCompeID, stTradeUnionID, stCus);
        Singleton<HttpHelper>.
            Instance.RequestSameCommond<string>("InterfaceQpApi/TradeUnionCompetition/SetBattleMemberInfo.aspx",
            this.SetBattleMemberInfo, _Key, _Par);
    }

    void SetBattleMemberInfo(HttpConvert _convert)
    {
        if (_convert.code == 0)
        {
            // Stores the user's group in the shared config only after the server reports success.
            CgInfo.baseConfig.ClubUserInfo.BattleGroup = nCurrTeamIndex;
            Debug.Log("Success");
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(_convert.msg);
        }
    }
}
/// <summary>
/// One member row from the member-list response. BattleGroup is edited locally and then sent back
/// on save.
/// </summary>
public class memberData
{
    public int UserID;
    public int HeadIcon;
    public string NickeName;
    public int TotalCE;
    /// <summary>
    /// 分组 0，1，2：巅峰，猛将，豪杰；3：不出战
    /// </summary>
    public int BattleGroup;
    public int CompeTimes;
}
