/*
 * Popup ranking board with three lists: the left list has one title per battery returned by the
 * server, the right virtual list shows the ranking rows for the selected battery, and a third list
 * shows that ranking's reward tiers. On showing, it requests the like history, the battery list
 * and the reward table, then clicks the title at selectedIndex. A title click finds this cannon's
 * like record and requests its ranking. callBack then stores rankData, sizes the ranking list and,
 * through FindReward, sets currentReward and sizes the reward list. The renderers index rankData,
 * currentReward, batteryList and selectedIndex, so these must be set before their lists are sized.
 */
using DG.Tweening;
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 排行榜界面
/// </summary>
public class RankList : BaseUIForm
{
    private GList ItemList;     //右边排行榜数目列表

    //变量
    public GList rankList;          //左边当前炮张列表
    private GTextField myRank;
    private GTextField scoreText;

    private int currentTab = 1;     //当前打开界面

    private GButton todayRewardButton;        //今日奖励按钮
    
    private GList rewardList;       //奖励


    /// <summary>
    /// Filled in OnInit from every RankingListTable row and grouped by Type; within each group,
    /// rows keep the dictionary's value order.
    /// </summary>
    private Dictionary<int, List<RankingListTable>> rankTables = new Dictionary<int, List<RankingListTable>>();

    private static RankList instance;

    public static RankList Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RankList();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    //数据
    private List<BatteryData> batteryList;
    /// <summary>
    /// Index into batteryList, set through SetData; OnFormShown opens this tab, so it must be a valid child
    /// index of rankList by then.
    /// </summary>
    private int selectedIndex;     //默认打开index

    //排行榜列表数据
    private RankData rankData;
    private RankGuildData guildRankData;

    //奖励数据
    private List<RankRewardInfo> rewardInfos;
    private RankRewardInfo currentReward;

    private List<RankAdmireData> admireRecords;     //点赞记录
    private RankAdmireData currentAdmire;

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);   
        if(arvgs.Length>0)
        {
            // Only the first argument is read, and it must be a boxed int because it is unboxed
            // with a direct cast; with no arguments the previous selectedIndex is kept.
            selectedIndex = (int)arvgs[0];
        }
    }
    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("RankPackage", "RankList").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        GComponent Content = contentPane.GetChild("Content").asCom;

        ItemList = Content.GetChild("ItemList").asList;
        rankList = Content.GetChild("rankList").asList;

        rewardList = Content.GetChild("rewardList").asList;

        myRank = Content.GetChild("myRank").asTextField;
        scoreText = Content.GetChild("jifen_num").asTextField;

        GComponent frame = Content.GetChild("frame").asCom;
        frame.GetChild("closeButton").onClick.Set(close);

        Dictionary<int, System.Object> ranks = LoadTables.GetInstance().GetDict<RankingListTable>();
        foreach (System.Object nest in ranks.Values)
        {
            RankingListTable raingList = (RankingListTable)nest;
            // Creates the list the first time a Type is seen, so all rows with the same Type share
            // one list.
            if (!rankTables.ContainsKey(raingList.Type))
            {
                rankTables[raingList.Type] = new List<RankingListTable>();
            }
            rankTables[raingList.Type].Add(raingList);
        }

        rankList.itemRenderer = RenderTitleItem;
        ItemList.itemRenderer = RenderRankItem;
        // Virtual mode creates items only for visible rows and reuses them while scrolling, so
        // RenderRankItem must rebuild each row's whole state from index a.
        ItemList.SetVirtual();

        rewardList.itemRenderer = RenderRewardItem;
    }

    protected override void OnFormShown()
    {
        base.OnFormShown();
        // The like-history request is sent before the battery-list request. RenderTitleItem reads
        // admireRecords, and if that reply has not arrived yet the red dots are computed as
        // hidden.
        Refresh();
        //从炮张发送消息
        Singleton<HttpHelper>.Instance.requestUID<List<BatteryData>>("InterfaceQpApi/battery/batterylist.aspx", OnBatteryList, MainUI.LoginMsg.dwUserID.ToString());
        //获取今日奖励
        Singleton<HttpHelper>.Instance.requestNullParameter<RankRewardData>("InterfaceQpApi/rank/RankingRewardMsg.aspx", OnRankReward);

        
        //默认打开指定的排行榜
        TitleItem item = (TitleItem)rankList.GetChildAt(selectedIndex);
        item.Click();
        rankList.ScrollToView(selectedIndex);
    }

    public void Refresh()
    {
        Singleton<HttpHelper>.Instance.CommonRequest<List<RankAdmireData>>("InterfaceQpApi/Rank/GiveThumbHistory.aspx", OnAdmireHistory, null, null, null, 0u);
    }

    /// <summary>
    /// 点赞记录
    /// </summary>
    private void OnAdmireHistory(HttpConvert a)
    {
        admireRecords = (List<RankAdmireData>)a.data;
    }

    //炮张列表请求成功
    private void OnBatteryList(HttpConvert a)
    {
        batteryList = (List<BatteryData>)a.data;
        // Setting numItems makes rankList call RenderTitleItem for each battery index.
        rankList.numItems = batteryList.Count;
    }

    //奖励请求成功
    private void OnRankReward(HttpConvert a)
    {
        // Item is cast to List<RankRewardInfo>; until this reply arrives, FindReward returns null.
        rewardInfos = (List<RankRewardInfo>)((RankRewardData)a.data).Item;
    }

    /// <summary>
    /// 根据code找对应奖励信息
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    private RankRewardInfo FindReward(string code)
    {
        // Without the reward table, no reward is found. A match is also stored in currentReward
        // for RenderRewardItem to read. When no CodeID matches, the loop leaves currentReward as
        // it was and returns that value.
        if (rewardInfos == null)
        {
            return null;
        }
        for (int i = 0; i < rewardInfos.Count; i++)
        {
            if (rewardInfos[i].CodeID == code)
            {
                currentReward = rewardInfos[i];
                break;
            }
        }
        return currentReward;
    }

    //左边list渲染
    private void RenderTitleItem(int a, GObject b)
    {
        TitleItem titleItem = (TitleItem)b;
        CannonTable cannon = LoadTables.GetInstance().GetValue<CannonTable>(batteryList[a].id);

        RankAdmireData rankAdmire = null;
        int[] targets = null;
        if(admireRecords!=null)
        {
            for (int i = 0; i < admireRecords.Count; i++)
            {
                // The record with RankType 99 supplies targets, which is indexed by title position
                // a; if there are several such records, the last one wins.
                if(admireRecords[i].RankType==99)
                {
                    targets = admireRecords[i].Targets;
                }
            }
            for (int i = 0; i < admireRecords.Count; i++)
            {
                // The record whose RankType equals this cannon's ID is the per-cannon record;
                // again, the last match wins.
                if (admireRecords[i].RankType == cannon.cannonID)
                {
                    rankAdmire = admireRecords[i];
                }
            }
        }

        // Red-dot trace: with targets[a] = 2 and no record for this cannon, the dot shows. With a
        // record holding 1 target, 1 < 3 and 2 > 1, so it shows. With a record holding 3 targets
        // it hides, whatever targets[a] is. With no like history, or no RankType 99 record, it
        // always hides.
        if (targets != null && ((rankAdmire == null && targets[a] != 0) || (rankAdmire != null && rankAdmire.Targets.Length < 3 && targets[a]>rankAdmire.Targets.Length)))
        {
            titleItem.GetChild("red").visible = true;
        }
        else
        {
            titleItem.GetChild("red").visible = false;
        }

        // setItem binds the click only the first time per TitleItem and replaces this closure on
        // every render.
        titleItem.setItem(a, string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(316).msg, cannon.cannonName), (index) => 
        {
            // The handler captures this render's cannon, so it requests the battery named on the
            // title. index comes from TitleItem and becomes the tab that RenderRankItem reads.
            currentTab = 1;
            selectedIndex = index;

            currentAdmire = null;

            if (admireRecords != null)
            {
                for (int i = 0; i < admireRecords.Count; i++)
                {
                    if (admireRecords[i].RankType == cannon.cannonID)
                    {
                        currentAdmire = admireRecords[i];
                    }
                }
            }

            Singleton<HttpHelper>.Instance.requestGetRankBattery<RankData>("InterfaceQpApi/rank/Battery.aspx", callBack, new string[] { MainUI.LoginMsg.dwUserID.ToString(), cannon.cannonID.ToString(), "1", "1", "50" });
            // Scrolls the reward list back to the top for the newly selected cannon.
            rewardList.scrollPane.percY = 0;
        });

    }

    //右边list渲染
    private void RenderRankItem(int a, GObject b)
    {
        RankItem item = (RankItem)b;          

        bool isDz = false;
        // Only the first three rows can show as liked, and a row counts when its UserID appears in
        // currentAdmire.Targets. With no record for this cannon, every row gets false.
        if(currentAdmire!=null && currentAdmire.Targets!=null && a<3)
        {
            for (int i = 0; i < currentAdmire.Targets.Length; i++)
            {
                if(currentAdmire.Targets[i] == rankData.ListRanking[a].UserID)
                {
                    isDz = true;
                    break;
                }
            }
        }

        // The cannon name and ID come from batteryList[selectedIndex], so they follow the last
        // clicked title rather than the row data.
        item.SetItem(rankData.ListRanking[a], LoadTables.GetInstance().GetValue<CannonTable>(batteryList[selectedIndex].id).cannonName, batteryList[selectedIndex].id, isDz);
    }

    /// <summary>
    /// 奖励渲染
    /// </summary>
    private void RenderRewardItem(int a, GObject b)
    {
        RankRewardItem item = (RankRewardItem)b;
        // Reads currentReward, which callBack sets through FindReward before sizing rewardList;
        // index a runs over its ItemDetail entries.
        item.SetData(currentReward.ItemDetail[a]);
       
    }

    /// <summary>
    /// 排行榜回调
    /// </summary>
    public void callBackBattery(HttpConvert a)
    {
        if (a.code == 0)
        {
            rankData = (RankData)a.data;
            ItemList.numItems = rankData.ListRanking.Count;
            // A ThisRanking of 0 shows table string 83 in place of a number.
            myRank.text = rankData.ThisRanking != 0 ? rankData.ThisRanking.ToString() : LoadTables.GetInstance().GetValue<Game_StringTable>(83).msg;
            scoreText.text = rankData.ThisIntegral.ToString();
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(a.msg);
        }
    }

    public void callBack(HttpConvert a)
    {
        // A null reply empties the ranking list; a reply with a non-zero code changes nothing on
        // screen.
        if(a==null)
        {
            ItemList.numItems = 0;
            return;
        }

        if (a.code == 0)
        {
            rankData = (RankData)a.data;
            ItemList.numItems = rankData.ListRanking.Count;
            myRank.text = rankData.ThisRanking != 0 ? rankData.ThisRanking.ToString() : LoadTables.GetInstance().GetValue<Game_StringTable>(83).msg;
            scoreText.text = rankData.ThisIntegral.ToString();

            //有奖励
            if (FindReward(rankData.CodeID) != null)
            {
                // FindReward runs a second time with the same code and returns the same entry as
                // the first call.
                rewardList.numItems = FindReward(rankData.CodeID).ItemDetail.Count;
            }
            else
            {
                rewardList.numItems = 0;
            }
        }
    }

    public void callBackGuild(HttpConvert a)
    {
        if (a == null)
        {
            ItemList.numItems = 0;
            return;
        }

        // There is no code check here: any non-null reply is cast to RankGuildData directly.
        guildRankData = (RankGuildData)a.data;
        ItemList.numItems = guildRankData.ListRanking.Count;
        myRank.text = guildRankData.ThisRanking != 0 ? guildRankData.ThisRanking.ToString() : LoadTables.GetInstance().GetValue<Game_StringTable>(83).msg;
        scoreText.text = guildRankData.ThisIntegral.ToString();
    }

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("RankList");    //销毁picel 界面
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("RankList");
    }
}


/// <summary>
/// Like record from GiveThumbHistory. For RankType 99, RenderTitleItem reads Targets by title
/// position. For a cannon ID, Targets holds user IDs that RenderRankItem compares against ranking
/// rows.
/// </summary>
public class RankAdmireData
{
    public int RankType;//排行类型
    public int[] Targets;//被点赞的user集合
}
public class RankData
{
    public string CodeID;
    public int ThisRanking;            //个人排名
    public int PrevRanking;            //前段排名
    public int ThisIntegral;           //我自己的积分
    public int PageCount;              //总页数
    public int RowCount;               //总记录数
    public List<RankInfo> ListRanking;       //排行信息
}

public class RankInfo
{
    public int UserID;            //玩家ID
    public int Ranking;           //排名
    public int HeadIcon;          //头像
    public string Nickname;        //昵称
    public string Integral;        //积分
    public int BatteryLevel;      //炮张等级
}

public class RankGuildData
{
    public int PageCount;              //总页数
    public int RowCount;               //总记录数
    public int ThisRanking;
    public int ThisIntegral;
    public List<RankGuildInfo> ListRanking;
}

public class RankGuildInfo
{
    public int Ranking;           //排名
    public int HeadIcon;          //帮会用户头像
    public string LabourUnionName;//帮会名称
    public int LabourUnionLevel;  //帮会玩家级
    public string Integral;        //积分
    public int LabourUnionCurrExp;//经验  当前经验/升级经验=经验吧上的比例
    public int MembersNum;        //人数
}

public class RankRewardData
{
    public List<RankRewardInfo> Item;
}

/// <summary>
/// 奖励详情
/// </summary>
public class RankRewardDetail
{
    //GiftList  奖励列表  使用List<Gift>列表
    public List<Gift> GiftList;      
    public string FRanking;           //排名 	
    /// <summary>
    /// When FirstRankNum equals LastRankNum, the tier covers one rank; RankRewardItem.SetData
    /// formats either that single number or a range from these two.
    /// </summary>
    public int FirstRankNum;           //前段排名
    public int LastRankNum;            //后段排名
}

/// <summary>
/// 奖励信息
/// </summary>
public class RankRewardInfo
{
    public List<RankRewardDetail> ItemDetail;     //奖励详情
    public string CodeID;                    //标示 I 项目 II 帮会 III 战力
    public string Name;                        //描述	
}

public class RankRewardItem : GComponent
{
    private GTextField rankText;
    private GLoader rankIcon;
    private GLoader top3;
    private GList giftList;   //奖励

    //变量
    private RankRewardDetail rewardDetail;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);

        rankText = GetChild("rankText").asTextField;
        rankIcon = GetChild("Top_three").asLoader;      //前三获取
        top3 = GetChild("rankIcon").asLoader;           //四加获取
        giftList = GetChild("list").asList;

        giftList.itemRenderer = RenderGiftItem;
    }

    /// <summary>
    /// 设置奖励数据
    /// </summary>
    public void SetData(RankRewardDetail rankReward)
    {
        rewardDetail = rankReward;

        // Trace: First = Last = 2 loads no2 and prize2 and shows top3. First = Last = 5, or a
        // range such as 4 to 10, hides top3 and uses prize_bg.
        if(rankReward.FirstRankNum== rankReward.LastRankNum && rankReward.FirstRankNum<=3)
        {
            top3.visible = true;
            top3.url = string.Format("ui://HuluUi/no{0}", rankReward.FirstRankNum);
            rankIcon.url = string.Format("ui://RankPackage/prize{0}",rankReward.FirstRankNum);
        }
        else
        {
            top3.visible = false;
            rankIcon.url = "ui://RankPackage/prize_bg";
        }

        // The same string 96 format receives either the number or a range text; for example, 4 and
        // 10 give "4-10".
        if(rankReward.FirstRankNum== rankReward.LastRankNum)
        {
            rankText.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(96).msg, rankReward.FirstRankNum);
        }
        else
        {
            rankText.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(96).msg, rankReward.FirstRankNum+"-"+rankReward.LastRankNum);
        }
        giftList.numItems = rankReward.GiftList.Count;
    }

    private void RenderGiftItem(int a, GObject b)
    {
        PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(rewardDetail.GiftList[a].GiftID);

        b.asCom.GetChild("icon").asLoader.url = string.Format("ui://HuluUi/{0}", prop.Pic);
        b.asCom.GetChild("prize").asTextField.text = rewardDetail.GiftList[a].GiftNOD.ToString();
        // Set replaces any handler from an earlier render, so a reused gift item opens the tips
        // for the prop it now shows.
        b.onClick.Set(()=> 
        {
            TipsBox.Instance.ShowItemTipsPanel(prop);
        });

    }
}

public class TitleItem : GButton
{
    private System.Action<int> clickCallback;
    private int itemIndex;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);

    }
    
    public void setItem(int i, string text, System.Action<int> click)
    {
        setTitle(text);

        itemIndex = i;

        // The handler is added once per button; later calls update itemIndex and the
        // callback.
        if(clickCallback==null)
        {
            onClick.Add(OnClickItem);
        }
        clickCallback = click;
    }

    public void setItem(string text,System.Action callback)
    {
        setTitle(text);
        // This overload uses Add, so each call puts one more handler on the button, and a click
        // runs every callback added so far.
        onClick.Add(()=> { callback(); });
    }

    private void setTitle(string text)
    {
        GetChild("title1").asTextField.text = text;
        GetChild("title2").asTextField.text = text;
    }

    public void Click()
    {
        UIUtility.Instance.ClickButton(this);
    }

    private void OnClickItem()
    {
        // Requires setItem(int, string, Action<int>) to have run first, since clickCallback is
        // null until then.
        clickCallback(itemIndex);
    }
}
