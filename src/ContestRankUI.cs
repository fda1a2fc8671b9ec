/*
 * Shows the arena ranking popup, with one tab per comma-separated title from a string-table entry.
 * Each tab click clears the cached ranking and reward table, then requests both. The two replies
 * land in separate fields and the list is sized only once both are present, so reply order does
 * not matter. Tab 0 and tab 1 query different ranking endpoints with ranking types 1 and 0; other
 * tabs send nothing.
 */
using FairyGUI;
using System;

/// <summary>
/// 竞技场排行榜
/// </summary>
public class ContestRankUI : BaseUIForm
{
    private static ContestRankUI _instance;

    public static ContestRankUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ContestRankUI();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    private string[] rankTitles;
    private GList tabList;
    private GList rankList;
    private ContestRank contestRank;
    private PvpRankRewardItems reward;
    private HeadTips tipObj;
    protected override void OnInit()
    {
        base.OnInit();
        this.contentPane = UIPackage.CreateObject("pvpPackage", "biwu_Rank").asCom;
        UIUtility.Instance.SetUISize(this.contentPane);
        var content = contentPane.GetChild("Content").asCom;
        tabList = content.GetChild("rankList").asList;
        rankList = content.GetChild("ItemList").asList;
        tabList.itemRenderer = TabListItemIndex;
        var ss = LoadTables.GetInstance().GetValue<Game_StringTable>(331).msg;
        rankTitles = ss.Split(new char[] { ',' });
        tabList.numItems = rankTitles.Length;
        rankList.itemRenderer = RankListItemIndex;
        rankList.numItems = 0;
        contentPane.GetChild("Content").asCom.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(closeClickHandler);
    }

    private void TabListItemIndex(int index, GObject item)
    {
        var dd = this;
        var dd1 = index;
        ((TitleItem)item).setItem(rankTitles[index], delegate ()
        {
            dd.ShowRankList(dd1);
        });
    }

    /// <summary>
    /// Resetting both fields first keeps OnLoadComplete from pairing this tab's reply with the
    /// previous tab's data.
    /// </summary>
    private void ShowRankList(int index)
    {
        contestRank = default(ContestRank);
        reward = default(PvpRankRewardItems);
        if (index == 0)
        {
            Singleton<HttpHelper>.Instance.CommonRequest<ContestRank>("InterfaceQpApi/ApiService/PVP/ProvingGroundsRankingList.aspx", GetRankList,
                new System.Collections.Generic.List<string>() { "type", "page" },
                new System.Collections.Generic.List<object>() { 1, 1 }
            );
            Singleton<HttpHelper>.Instance.CommonRequest<PvpRankRewardItems>("InterfaceQpApi/ProvingGrounds/AwardConfig.aspx", GetRewards,
                new System.Collections.Generic.List<string>() { "pvptypes", "arenatype", "rankingtype" },
                new System.Collections.Generic.List<object>() { 0, 0, 1 }
            );
        }
        else
        if (index == 1)
        {
            Singleton<HttpHelper>.Instance.CommonRequest<ContestRank>("InterfaceQpApi/ProvingGrounds/RankList.aspx", GetRankList,
                new System.Collections.Generic.List<string>() { "type", "page" },
                new System.Collections.Generic.List<object>() { 1, 1 }
            );
            Singleton<HttpHelper>.Instance.CommonRequest<PvpRankRewardItems>("InterfaceQpApi/ProvingGrounds/AwardConfig.aspx", GetRewards,
                new System.Collections.Generic.List<string>() { "pvptypes", "arenatype", "rankingtype" },
                new System.Collections.Generic.List<object>() { 0, 0, 0 }
            );
        }
    }

    private void GetRankList(HttpConvert result)
    {
        this.contestRank = (ContestRank)result.data;
        this.OnLoadComplete();
    }

    private void GetRewards(HttpConvert result)
    {
        this.reward = (PvpRankRewardItems)result.data;
        this.OnLoadComplete();
    }

    /// <summary>
    /// Default values mark data not yet received; each row needs both its entry and its rank's
    /// rewards.
    /// </summary>
    private void OnLoadComplete()
    {
        if (!this.contestRank.Equals(default(ContestRank)))
        {
            if (!this.reward.Equals(default(PvpRankRewardItems)))
            {
                this.rankList.numItems = FishingUtility.GetListCount<ContestRankItemData>(this.contestRank.Items);
            }
        }
    }

    /// <summary>
    /// Each row gets its ranking entry plus the reward list for that entry's rank.
    /// </summary>
    private void RankListItemIndex(int index, GObject item)
    {
        ((ContestRankItem)item).SetData(this.contestRank.Items[index],this.reward.GetReward(this.contestRank.Items[index].Rank));
    }

    /// <summary>
    /// Expects data as an object array whose first element is a tab index, and clicks that tab;
    /// ContestMainUI passes 0.
    /// </summary>
    protected override void OnShowExec()
    {
        base.OnShowExec();
        var i = (int)((object[])data)[0];
        ((TitleItem)tabList.GetChildAt(i)).Click();
    }

    /// <summary>
    /// Clears both caches, so a reopened popup waits for fresh replies.
    /// </summary>
    protected override void OnBackExec()
    {
        contestRank = default(ContestRank);
        reward = default(PvpRankRewardItems);
    }

    private static void closeClickHandler()
    {
        UIManager.Instance.CloseOrReturnUIForms("ContestRankUI");
    }
}
