/*
 * Popup for one level. SetData stores the player's gate record and the level row; OnFormShown sets
 * stars, text and list counts from the row, then fetches the level ranking and how many of its
 * first reward the player owns. Raid opens ChapterRaidPanel only for a three-star level; Start
 * checks stamina, lets the player pick cannons in SelectBattery, and in that callback sets up
 * FishingBattleUI and sends a signup with the level id as the room group.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 关卡详情：三星目标、要打的鱼、奖励、推荐战力、体力消耗和本关排行；三星通关后可扫荡，开始挑战进入闯关战斗。
/// </summary>
public class ChapterPanel : BaseUIForm
{
    GTextField title;
    GTextField vigor;
    GTextField ce;
    GTextField drop;
    GTextField hasItem;
    GList targetList;
    GList monsterList;
    GList rewardList;
    GList rankList;
    GButton raid;
    List<GObject> stars = new List<GObject>();

    Gate gate;
    GroupList_GateTable group;
    List<ChapterRank> ranks = new List<ChapterRank>();

    static ChapterPanel instance;

    public static ChapterPanel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ChapterPanel();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    /// <summary>
    /// arvgs[0] 玩家在这关的记录（Gate，没打过为 null），arvgs[1] 这关（GroupList_GateTable）
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // Fewer than two arguments keep the previous level.
        if (arvgs.Length > 1)
        {
            gate = (Gate)arvgs[0];
            group = (GroupList_GateTable)arvgs[1];
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("ChapterPackage", "ChapterPanel").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        title = content.GetChild("name").asTextField;
        vigor = content.GetChild("vigor").asTextField;
        ce = content.GetChild("ce").asTextField;
        drop = content.GetChild("drop").asTextField;
        hasItem = content.GetChild("hasItem").asTextField;
        targetList = content.GetChild("targetList").asList;
        // Each target row gets its index 0-2 and the level row.
        targetList.itemRenderer = (i, item) => ((ChapterTarget)item).SetData(i, group);
        monsterList = content.GetChild("monsterList").asList;
        monsterList.itemRenderer = RenderMonster;
        rewardList = content.GetChild("rewardList").asList;
        // Reward and RewardNum are read at the same index, so their lengths must match.
        rewardList.itemRenderer = (i, item) => ((ChapterRewardItem)item).SetData(group.Reward[i], group.RewardNum[i]);
        rankList = content.GetChild("rankList").asList;
        rankList.itemRenderer = (i, item) => ((CheckPointRankItem)item).SetData(ranks[i]);
        for (int i = 1; i <= 3; i++)
        {
            stars.Add(content.GetChild("star" + i));
        }
        raid = content.GetChild("raid").asButton;
        raid.onClick.Set(OnRaid);
        content.GetChild("start").onClick.Set(OnStart);
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
    }

    protected override void OnFormShown()
    {
        base.OnFormShown();
        // No record means 0 stars: no star icons and a grayed raid button.
        int star = gate == null ? 0 : gate.GateLevel;
        for (int i = 0; i < stars.Count; i++)
        {
            stars[i].visible = i < star;
        }
        title.text = group.groupName;
        vigor.text = group.VigorUsage.ToString();
        ce.text = group.RecommendCE.ToString();
        drop.text = group.dropDesc;
        // 只有三星通关的关卡可以扫荡
        raid.grayed = star < 3;
        targetList.numItems = 3;
        // Monster rows follow Num; a null list gives none.
        monsterList.numItems = group.Num == null ? 0 : group.Num.Count;
        rewardList.numItems = group.Reward == null ? 0 : group.Reward.Count;
        // Old ranks are cleared before the request so another level's ranking never shows; a
        // failed reply leaves the list empty.
        ranks.Clear();
        rankList.numItems = 0;
        Singleton<HttpHelper>.Instance.CommonRequest<List<ChapterRank>>("InterfaceQpApi/Gate/GateRankList.aspx", result =>
        {
            if (result.code == 0 && result.data != null)
            {
                ranks = (List<ChapterRank>)result.data;
                rankList.numItems = ranks.Count;
            }
        }, new List<string> { "gateId" }, new List<object> { group.groupid }, null, MainUI.LoginMsg.dwUserID);
        RefreshHasItem();
    }

    /// <summary>
    /// Rows come from Num; fish ids past the end of AppiontFish, or a null list, fall back to 0.
    /// </summary>
    void RenderMonster(int index, GObject item)
    {
        // 没有指定的鱼时为任意鱼（id 0）
        int id = group.AppiontFish != null && index < group.AppiontFish.Count ? group.AppiontFish[index] : 0;
        ((ChapterMonster)item).SetData(id, group.Num[index]);
    }

    /// <summary>
    /// 扫荡后刷新：体力和背包里这关第一种奖励的数量
    /// </summary>
    public void RefreshHasItem()
    {
        // Goes through ChapterInfo.Instance, creating it if needed, to refresh stamina and
        // LoginMsg.lGameHP.
        ChapterInfo.Instance.RefreshStrength();
        // With no rewards the count text is blanked and no request is sent.
        if (group.Reward == null || group.Reward.Count == 0)
        {
            hasItem.text = string.Empty;
            return;
        }
        Singleton<HttpHelper>.Instance.requestUID<List<UserPropEntity>>("InterfaceQpApi/Knapsack/GetMyPropList.aspx", result =>
        {
            int num = 0;
            if (result.code == 0 && result.data != null)
            {
                // Counts of every entry holding the first reward's prop id are summed; a failed
                // request shows 0.
                foreach (UserPropEntity prop in (List<UserPropEntity>)result.data)
                {
                    if (prop.PropID == group.Reward[0])
                    {
                        num += prop.Numbers;
                    }
                }
            }
            hasItem.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(2103).msg, num);
        }, MainUI.LoginMsg.dwUserID.ToString());
    }

    void OnRaid()
    {
        // Uses the grayed flag set in OnFormShown as the three-star check; string 2104 explains
        // the refusal.
        if (raid.grayed)
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(2104).msg);
            return;
        }
        // Only the level id goes to the raid panel.
        UIManager.Instance.ShowUIForms("ChapterRaidPanel", group.groupid);
    }

    /// <summary>
    /// 体力够时选出战的娃，报名这关的房间（房间组为关卡id）；进入房间后开始闯关战斗
    /// </summary>
    void OnStart()
    {
        // Example: stamina 4 against a VigorUsage of 6 calls AddStrength and returns without
        // closing.
        if (MainUI.LoginMsg.lGameHP < group.VigorUsage)
        {
            UIUtility.Instance.AddStrength();
            return;
        }
        close();
        // Copied to a local so the callback uses this level even if the panel later shows another
        // one.
        GroupList_GateTable gateGroup = group;
        UIManager.Instance.ShowUIForms(UIName.SelectBattery, 1, 0);
        SelectBattery.Instance.SetCallBack(() =>
        {
            FishingBattleUI.Instance.gateRoomType = GateSubType.GATE;
            // The battle UI is put in gate mode before the signup goes out, and the level id
            // doubles as the room group.
            FishingBattleUI.Instance.SetData(GameGenre.GATE, new List<int>(), gateGroup.groupid);
            MDM_GP_GAME_SUB_GP_SIGNUP_REQUEST.SignupRequest((ushort)gateGroup.groupid, 1, true, SelectBattery.Instance.SelectCannons());
        });
    }

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("ChapterPanel");
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("ChapterPanel");
    }
}
