/*
 * Shows a popup of club match rewards with three claimable sections and a ranking list, loading
 * everything over HTTP. RefreshUI clears the view, then after a short delay starts two independent
 * request chains. One chain fetches this round's reward info into CgInfo.curRewardList, then the
 * player's ranking state into CgInfo.rankReward, which drives the gift lists and buttons. The
 * other fills the ranking list. A claim runs DealGet, which records the section in index, and then
 * DealReceiveReward, which reads index, CgInfo.rankReward and the gift lists, so claims work only
 * after both reward responses have arrived.
 */
using DG.Tweening;
using FairyGUI;
using ProtoBuf;
using ProtoBuf.Meta;
using System; using System.Collections.Generic; using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Popup form whose single shared instance is reached through Instance; the three sections are
/// addressed by ids 0, 1 and 2 throughout.
/// </summary>
public class ClubMatchReward : BaseUIForm
{
    private gongRewardList m_clubRewardInfo;
    private GList rewardGiftList1;
    private GButton getButton1;
    private GTextField rankText1;
    private GList rewardGiftList2;
    private GButton getButton2;
    private GList rankList;
    private GTextField myRankText;
    private GList rewardGiftList3;
    private GButton getButton3;
    /// <summary>
    /// Backing field for Instance, created on first access and reused afterwards.
    /// </summary>
    private static ClubMatchReward m_Instance;

    /// <summary>
    /// Gift items currently shown in each section, filled by DealRewardState and later turned into
    /// the contents of the receive panel after a successful claim.
    /// </summary>
    private List<giftItem> giftList1 = new List<giftItem>();
    private List<giftItem> giftList2 = new List<giftItem>();
    private List<giftItem> giftList3 = new List<giftItem>();
    /// <summary>
    /// Section id (0 to 2) of the last claim request, read by DealReceiveReward to know which
    /// section was claimed; -1 means none.
    /// </summary>
    private int index = -1;

    /// <summary>
    /// Lazily creates the form on first access and marks it as a popup before returning it.
    /// </summary>
    public static ClubMatchReward Instance
    {
        get
        {
            if(m_Instance == null)
            {
                m_Instance = new ClubMatchReward();
                m_Instance.FormMode = UIFormMode.Popup;
            }
            return m_Instance;
        }
    }
    /// <summary>
    /// Builds the view from the "gvg_reward" component and caches its children; the click handlers
    /// set here are later replaced by DealIndex, DealHaveNoReward or DealReceiveReward, since
    /// onClick.Set replaces any earlier handler.
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("pvpPackage", "gvg_reward").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        var content = contentPane.GetChild("Content").asCom;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(() =>
        {
            UIManager.Instance.CloseOrReturnUIForms("gvg_reward");
        });
        
        rewardGiftList1 = content.GetChild("gift_list1").asList;
        getButton1 = content.GetChild("get1").asButton;
        // Each claim button passes its section id to DealGet: get1 is 0, get2 is 1 and get_gift is
        // 2.
        getButton1.onClick.Set(() =>
        {
            DealGet(0);
        });
        rankText1 = content.GetChild("n82").asTextField;

        rewardGiftList2 = content.GetChild("gift_list2").asList;
        getButton2 = content.GetChild("get2").asButton;
        getButton2.onClick.Set(() =>
        {
            DealGet(1);
        });

        rankList = content.GetChild("ItemList").asList;
        myRankText = content.GetChild("myrank").asTextField;

        rewardGiftList3 = content.GetChild("gift_list3").asList;
        getButton3 = content.GetChild("get_gift").asButton;
        getButton3.onClick.Set(() =>
        {
            DealGet(2);
        });
    }

    /// <summary>
    /// Resets buttons, gift lists and rank texts so data from an earlier opening is not shown while
    /// the new requests are pending; buttons stay grayed unless a response enables them.
    /// </summary>
    protected override void RefreshUI()
    {
        base.RefreshUI();
        getButton1.grayed = true;
        getButton2.grayed = true;
        getButton3.grayed = true;

        rewardGiftList1.numItems = 0;
        rewardGiftList2.numItems = 0;
        rewardGiftList3.numItems = 0;
        rankText1.text = string.Empty;
        myRankText.text = string.Empty;

        // Starts both request chains after a 0.2 second delay; they run independently and either
        // may finish first.
        EntityManager.SetDelay(0.2f, ()=> 
        {
            GetRewardById();
            GetRankRewardList();
        });
        index = -1;
    }

    protected override void OnOpen()
    {
        
    }

    /// <summary>
    /// Asks for this round's reward definitions, sending the user id and the ArenaPhase of the
    /// first competition config entry; the reply goes to RequestCallback.
    /// </summary>
    private void GetRewardById()
    {
        string uid = MainUI.LoginMsg.dwUserID.ToString();
        string ap = CgInfo.baseConfig.CompetitionConfig[0].ArenaPhase.ToString();
        List<string> paramList = CgInfo.GetParamList("uid", "ap");
        List<string> valueList = CgInfo.GetParamList(uid, ap);
        Singleton<HttpHelper>.Instance.RequestSameCommond<gongRewardList>("InterfaceQpApi/TradeUnionCompetition/GetThisTimeRewardInfo.aspx", RequestCallback, paramList, valueList);
    }
    /// <summary>
    /// On success stores the rewards in CgInfo.curRewardList before asking for ranking state,
    /// because DealRewardState and DealGet read that field; on failure only a tip is shown and the
    /// buttons stay grayed.
    /// </summary>
    private void RequestCallback(HttpConvert hc)
    {
        if (hc.code == 0)
        {
            gongRewardList data = (gongRewardList)hc.data;
            CgInfo.curRewardList = data;
            RequestRankReward();
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(hc.msg);
        }
    }

    /// <summary>
    /// Requests the ranking list with pi 1 and ps 100; the reply is typed as gongPersonData and
    /// handled by RankRequestCallback.
    /// </summary>
    private void GetRankRewardList()
    {
        string uid = MainUI.LoginMsg.dwUserID.ToString();
        string ap = CgInfo.baseConfig.CompetitionConfig[0].ArenaPhase.ToString();
        string pi = (1).ToString();
        string ps = (100).ToString();
        List<string> paramList = CgInfo.GetParamList("uid", "ap","pi","ps");
        List<string> valueList = CgInfo.GetParamList(uid, ap,pi,ps);
        Singleton<HttpHelper>.Instance.RequestSameCommond<gongPersonData>("InterfaceQpApi/TradeUnionCompetition/Rankings/PersonalIntegralAward.aspx", RankRequestCallback, paramList, valueList);
    }
    /// <summary>
    /// Sends the ranking-state request only when the player has joined a guild, using the config ID
    /// as sid; otherwise nothing more happens and the sections stay empty and grayed.
    /// </summary>
    private void RequestRankReward()
    {
        if (MainUI.Instance.isJoinGuild)
        {
            string uid = MainUI.LoginMsg.dwUserID.ToString();
            string sid = CgInfo.baseConfig.CompetitionConfig[0].ID.ToString();
            List<string> paramList = CgInfo.GetParamList("uid", "sid");
            List<string> valueList = CgInfo.GetParamList(uid, sid);
            Singleton<HttpHelper>.Instance.RequestSameCommond<rankRewardInfo>("InterfaceQpApi/TradeUnionCompetition/Rankings/GetCurrentRankingInfo.aspx", DealRankRewardCallback, paramList, valueList);
        }
    }
    private void RankRequestCallback(HttpConvert hc)
    {
        if (hc.code == 0)
        {
            gongPersonData data = (gongPersonData)hc.data;
            DealRankList(data);
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(hc.msg);
        }
    }

    /// <summary>
    /// On success the data is stored in CgInfo.rankReward first, because DealRewardState reads its
    /// rankings from there while taking the IsCollected flags from the parameter.
    /// </summary>
    private void DealRankRewardCallback(HttpConvert hc)
    {
        if (hc.code == 0)
        {
            rankRewardInfo data = (rankRewardInfo)hc.data;
            CgInfo.rankReward = data;
            DealRankReward(data);
            DealRewardState(data);
        }
        else
        {
            // A failed ranking-state request locks all three sections before the server message is
            // shown.
            DealHaveNoReward();
            TipsBox.Instance.ShowTipsBox(hc.msg);
        }
    }

    /// <summary>
    /// Builds a claim request for one section by picking that section's code from
    /// CgInfo.curRewardList, which must already be loaded.
    /// </summary>
    private void DealGet(int id)
    {
        string uid = MainUI.LoginMsg.dwUserID.ToString();
        string sid = CgInfo.baseConfig.CompetitionConfig[0].ID.ToString();
        string content = string.Empty;
        // Section 0 depends on the player's battle group: for example, BattleGroup 1 sends
        // Fierce.CodeID; Peak is used for 0 and Hero for 2.
        if(id == 0)
        {
            if(CgInfo.baseConfig.ClubUserInfo.BattleGroup == 0)
            {
                content = CgInfo.curRewardList.Peak.CodeID;
            }
            if (CgInfo.baseConfig.ClubUserInfo.BattleGroup == 1)
            {
                content = CgInfo.curRewardList.Fierce.CodeID;
            }
            if (CgInfo.baseConfig.ClubUserInfo.BattleGroup == 2)
            {
                content = CgInfo.curRewardList.Hero.CodeID;
            }
        }
        if(id == 1)
        {
            content = CgInfo.curRewardList.Everybody.CodeID;
        }
        if(id == 2)
        {
            content = CgInfo.curRewardList.Personal.CodeID;
        }

        // Stored so the response handler knows which section to mark as collected and which gift
        // list to show.
        index = id;
        List<string> paramList = CgInfo.GetParamList("uid", "sid", "code");
        List<string> valueList = CgInfo.GetParamList(uid, sid, content);

        Singleton<HttpHelper>.Instance.RequestSameCommond<string>("InterfaceQpApi/TradeUnionCompetition/Rankings/ReceiveReward.aspx", DealReceiveReward, paramList, valueList);
    }

    /// <summary>
    /// Converts gift items into Gift entries in the same order, looking up each name in PropTable
    /// by GiftID; an empty input gives an empty list.
    /// </summary>
    private List<Gift> ChangeToGift(List<giftItem> temp)
    {
        List<Gift> gift = new List<Gift>();
        gift.Clear();
        for(int i = 0;i < temp.Count;i++)
        {
            Gift item = new Gift();
            item.GiftID = temp[i].GiftID;
            item.GiftNOD = temp[i].GiftNOD;
            item.GiftName = LoadTables.GetInstance().GetValue<PropTable>(item.GiftID).PropName;
            gift.Add(item);
        }
        return gift;
    }

    /// <summary>
    /// On success marks the claimed section as collected in CgInfo.rankReward, grays its button
    /// with a click handler that does nothing, and opens the receive panel with that section's
    /// gifts.
    /// </summary>
    private void DealReceiveReward(HttpConvert hc)
    {
        if (hc.code == 0)
        {
            List<Gift> gift = new List<Gift>();
            gift.Clear();
            if (index == 0)
            {
                // Section 0 sets the Participants flag on CgInfo.rankReward.
                CgInfo.rankReward.Participants.IsCollected = true;
                getButton1.grayed = true;
                getButton1.onClick.Set(() =>
                {
                });
                gift = ChangeToGift(giftList1);
            }
            if (index == 1)
            {
                CgInfo.rankReward.Everybody.IsCollected = true;
                getButton2.grayed = true;
                getButton2.onClick.Set(() =>
                {
                });
                gift = ChangeToGift(giftList2);
            }
            if (index == 2)
            {
                CgInfo.rankReward.Personal.IsCollected = true;
                getButton3.grayed = true;
                getButton3.onClick.Set(() =>
                {
                });
                gift = ChangeToGift(giftList3);
            }

            // If index is -1 or the section had no gifts, the list stays empty and no panel opens.
            if (gift.Count > 0)
            {
                UIManager.Instance.ShowUIForms("ReceiveRewardPanel", gift);
            }
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(hc.msg);
        }
    }

    /// <summary>
    /// Fills one row per ranking entry, ranks counting from 1 in server order. For i = 0 the row
    /// shows "1", top1 and the icon "no1"; for i = 3 it shows "4" with no top marker and no icon.
    /// </summary>
    private void DealRankList(gongPersonData personData)
    {
        rankList.numItems = personData.DataList.Count;
        for (int i = 0; i < rankList.numChildren; i++)
        {
            GComponent item = rankList.GetChildAt(i).asCom;
            item.GetChild("rankText").asTextField.text = (i+1).ToString();
            item.GetChild("Name").asTextField.text = personData.DataList[i].NickeName;
            item.GetChild("jifen").asTextField.text = personData.DataList[i].Integral.ToString();
            item.GetChild("club_name").asTextField.text = personData.DataList[i].TradeUnionName;
            item.GetChild("top1").asCom.visible = i == 0;
            item.GetChild("top2").asCom.visible = i == 1;
            item.GetChild("top3").asCom.visible = i == 2;
            if(i == 0 || i == 1 || i == 2)
            {
                item.GetChild("rankIcon").visible = true;
                item.GetChild("rankIcon").asLoader.url = UIPackage.GetItemURL("HuluUi", "no" + (i + 1));
            }
            else
            {
                item.GetChild("rankIcon").visible = false;
            }
        }
    }

    /// <summary>
    /// Everybody.Ranking goes to the first rank text and Personal.Ranking to the player's rank
    /// text.
    /// </summary>
    private void DealRankReward(rankRewardInfo data)
    {
        rankText1.text = data.Everybody.Ranking.ToString();
        myRankText.text = data.Personal.Ranking.ToString();
    }

    /// <summary>
    /// Empties all gift lists and locks every button with a do-nothing handler and a fixed
    /// no-reward title.
    /// </summary>
    private void DealHaveNoReward()
    {
        rewardGiftList1.numItems = 0;
        rewardGiftList2.numItems = 0;
        rewardGiftList3.numItems = 0;
        getButton1.grayed = true;
        getButton1.onClick.Set(() =>
        {
        });
        getButton2.grayed = true;
        getButton2.onClick.Set(() =>
        {
        });
        getButton3.grayed = true;
        getButton3.onClick.Set(() =>
        {
        });
        getButton1.title = "没有奖励";
        getButton2.title = "没有奖励";
        getButton3.title = "没有奖励";
    }

    /// <summary>
    /// Picks the gifts for each section, sets each button's state and fills the three gift lists.
    /// </summary>
    private void DealRewardState(rankRewardInfo last)
    {
        giftList1.Clear();
        giftList2.Clear();
        giftList3.Clear();

        // Section 0 takes the first ItemDetail entry for the player's battle group; for example,
        // BattleGroup 2 with a non-empty Hero.ItemDetail uses Hero.ItemDetail[0].Gifts. With no
        // match, giftList1 stays the cleared list.
        if (CgInfo.baseConfig.ClubUserInfo.BattleGroup == 0 && CgInfo.curRewardList.Peak.ItemDetail.Count > 0)
        {
            giftList1 = CgInfo.curRewardList.Peak.ItemDetail[0].Gifts;
        }
        if (CgInfo.baseConfig.ClubUserInfo.BattleGroup == 1 && CgInfo.curRewardList.Fierce.ItemDetail.Count > 0)
        {
            giftList1 = CgInfo.curRewardList.Fierce.ItemDetail[0].Gifts;
        }
        if (CgInfo.baseConfig.ClubUserInfo.BattleGroup == 2 && CgInfo.curRewardList.Hero.ItemDetail.Count > 0)
        {
            giftList1 = CgInfo.curRewardList.Hero.ItemDetail[0].Gifts;
        }

        // Sections 1 and 2 take their gifts from the player's Everybody and Personal rankings
        // stored in CgInfo.rankReward.
        giftList2 = CgInfo.GetPropItemFromOrder(1, CgInfo.rankReward.Everybody.Ranking,1,1);
        giftList3 = CgInfo.GetPropItemFromOrder(2, CgInfo.rankReward.Personal.Ranking,1,1);

        if(giftList1.Count == 0)
        {
            getButton1.grayed = true;
            getButton1.onClick.Set(() =>
            {
                TipsBox.Instance.ShowTipsBox("没有奖品可领!");
            });
        }
        else
        {
            getButton1.grayed = false;
        }

        // DealIndex then sets the final state, title and handler of all three buttons; section 0
        // follows TradeUnion.IsCollected from the response.
        DealIndex(last.TradeUnion.IsCollected, getButton1, giftList1);
        DealIndex(last.Everybody.IsCollected, getButton2, giftList2);
        DealIndex(last.Personal.IsCollected, getButton3, giftList3);

        rewardGiftList1.numItems = giftList1.Count;
        rewardGiftList2.numItems = giftList2.Count;
        rewardGiftList3.numItems = giftList3.Count;
        for (int i = 0; i < rewardGiftList1.numChildren; i++)
        {
            GComponent item = rewardGiftList1.GetChildAt(i).asCom;
            PropTable temp = LoadTables.GetInstance().GetValue<PropTable>(giftList1[i].GiftID);
            item.GetChild("box").asLoader.url = string.Format("ui://BagPackage/pz_box{0}", temp.Quality);
            item.GetChild("icon").asLoader.url = string.Format("ui://HuluUi/{0}", temp.Pic);
            item.GetChild("num").asTextField.text = giftList1[i].GiftNOD.ToString();
        }
        for (int i = 0; i < rewardGiftList2.numChildren; i++)
        {
            GComponent item = rewardGiftList2.GetChildAt(i).asCom;
            PropTable temp = LoadTables.GetInstance().GetValue<PropTable>(giftList2[i].GiftID);
            item.GetChild("box").asLoader.url = string.Format("ui://BagPackage/pz_box{0}", temp.Quality);
            item.GetChild("icon").asLoader.url = string.Format("ui://HuluUi/{0}", temp.Pic);
            item.GetChild("num").asTextField.text = giftList2[i].GiftNOD.ToString();
        }
        for (int i = 0; i < rewardGiftList3.numChildren; i++)
        {
            GComponent item = rewardGiftList3.GetChildAt(i).asCom;
            PropTable temp = LoadTables.GetInstance().GetValue<PropTable>(giftList3[i].GiftID);
            item.GetChild("box").asLoader.url = string.Format("ui://BagPackage/pz_box{0}", temp.Quality);
            item.GetChild("icon").asLoader.url = string.Format("ui://HuluUi/{0}", temp.Pic);
            item.GetChild("num").asTextField.text = giftList3[i].GiftNOD.ToString();
        }
    }

    /// <summary>
    /// This sets a claim button to one of three states: already claimed, nothing to claim, or
    /// claimable. The claimable state sets the button's DealGet handler, as in OnInit.
    /// </summary>
    private void DealIndex(bool state, GButton btn, List<giftItem> items)
    {
        // A collected flag wins even when gifts exist, so a claimed section can't be claimed twice
        // from this view.
        if (state)
        {
            btn.grayed = true;
            btn.onClick.Set(() =>
            {
                TipsBox.Instance.ShowTipsBox("您已领取过该奖励，不能重复领取");
            });
            btn.title = "已领奖励";
        }
        else
        {
            if(items.Count == 0)
            {
                btn.grayed = true;
                btn.onClick.Set(() =>
                {
                    TipsBox.Instance.ShowTipsBox("没有奖品可领!");
                });
                btn.title = "没有奖励";
            }
            else
            {
                btn.grayed = false;
                // The section id comes from which button this is: getButton1 gives 0, getButton2
                // gives 1 and any other button gives 2. It is kept in a local so the handler keeps
                // that id.
                int id = btn == getButton1 ? 0 : (btn == getButton2 ? 1 : 2);
                btn.onClick.Set(() =>
                {
                    DealGet(id);
                });
                btn.title = "领取奖励";
            }
        }
    }
}
