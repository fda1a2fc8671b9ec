/*
 * Runs the shop popup: a tab strip built from the enabled mall type table rows, and one item list
 * whose contents and renderer change with the selected tab. Picking a tab hides every section,
 * stores the tab's type, and starts an HTTP request whose callback fills the matching data field
 * and sets the list's item count, which makes the renderers draw rows from that field. Opening or
 * refreshing the form re-selects the tab for the stored type. It also reads the player's balances
 * from the login data and from server attribute-update events, and fetches the coupon count over
 * HTTP.
 */
using DG.Tweening;
using FairyGUI;

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shop : BaseUIForm
{
    /// <summary>
    /// 实例
    /// </summary>
    private static Shop _instance;
    /// <summary>
    /// Created on first access and put in popup mode before it is returned.
    /// </summary>
    public static Shop Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Shop();
                _instance.FormMode = UIFormMode.Popup;
            }

            return _instance;
        }
    }

    /// <summary>
    /// UI相关
    /// </summary>
    GComponent Content;
    GList ItemList;
    GList propCatalog;
    GObject gold_coin;
    MoneyComponent moneyComponent;
    GComponent Gold;
    GComponent Coin;
    GComponent goldLeaf;
    GObject goldDouble;
    GTextField playerCoin;
    GTextField playerGold;
    GTextField playerLeaf;
    GButton closeButton;

    GObject dailyGift;
    GList dailyGiftList;

    GObject card;
    GList cardList;


    /// <summary>
    /// 变量
    /// </summary>
    int currType;
    //存储当前界面的数据
    List<MallSecTable> yuanbaoTable = new List<MallSecTable>();
    //存储可显示的金币双倍
    Dictionary<int, bool> showDouble = new Dictionary<int, bool>();

    /// <summary>
    /// Latest shop list response, read by the renderer for every type that uses the shared
    /// shop-list request.
    /// </summary>
    SysShopInfo sysShopInfo;

    /// <summary>
    /// Enabled tabs, in the same order as the catalog list's items, so a catalog index is also an
    /// index into this list.
    /// </summary>
    List<MallTypeTable> titleList = new List<MallTypeTable>();
    /// <summary>
    /// Maps a tab type to its index in titleList and in the catalog list; Open and RefreshCurrShop
    /// look up the current type here.
    /// </summary>
    Dictionary<int, int> mloc = new Dictionary<int, int>();

    List<GiftShopData> giftMagData;

    /// <summary>
    /// Not read or written anywhere else in this class.
    /// </summary>
    List<Action<int>> selectMethodList = new List<Action<int>>();

    List<DoubleGoldData> doubleGoldMsg;

    /// <summary>
    /// Passed to the item renderer only for type 5 rows.
    /// </summary>
    PayType payType;

    /// <summary>
    /// The default tab type, used when SetData gets no arguments and restored when the form closes.
    /// </summary>
    private const int dailyActivityShop = 11;

    /// <summary>
    /// The first argument, if any, must be a boxed int tab type; when the form is already showing,
    /// the tab is re-selected at once, otherwise UpdatePanel does it on show. The optional second
    /// argument must be a PayType, else PayType.Shop is used.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        Type = dailyActivityShop;
        if (arvgs.Length > 0)
        {
            Type = (int)arvgs[0];
            if (UIManager.Instance.IsShowUIForm("Shop"))
                Open();
        }
        if (arvgs.Length > 1)
        {
            payType = (PayType)arvgs[1];
        }
        else
        {
            payType = PayType.Shop;
        }
    }

    private int type;
    /// <summary>
    /// Every assignment is logged.
    /// </summary>
    private int Type
    {
        get { return type; }
        set {
            Debug.Log("set type: " + value);
            type = value; }
    }

    /// <summary>
    /// Builds the view from the ShopPackage "Shop" component, loads the tab and type 5 tables once,
    /// and hooks up the list renderers and the attribute-update event.
    /// </summary>
    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("ShopPackage", "Shop").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        Content = contentPane.GetChild("Content").asCom;
        ItemList = Content.GetChild("ItemList_jb").asList;
        propCatalog = Content.GetChild("table_list").asList;
        gold_coin = Content.GetChild("gold_coin");
        moneyComponent = (MoneyComponent)Content.GetChild("own");
        Gold = Content.GetChild("Gold").asCom;
        Coin = Content.GetChild("Coin").asCom;
        goldLeaf = Content.GetChild("leaf").asCom;
        goldDouble = Content.GetChild("gold_coin");
        playerCoin = Gold.GetChild("CoinValue").asTextField;
        playerGold = Coin.GetChild("CoinValue").asTextField;
        playerLeaf = goldLeaf.GetChild("CoinValue").asTextField;
        playerLeaf.text = "0";
        closeButton = Content.GetChild("frame").asCom.GetChild("closeButton").asButton;

        dailyGift = Content.GetChild("dailyGift");
        dailyGiftList = Content.GetChild("dailyGiftList").asList;

        card = Content.GetChild("card");
        cardList = Content.GetChild("CardList").asList;

        // The daily gift and month card sections start hidden; OnSelectMethod shows them only when
        // their data arrives.
        dailyGift.visible = card.visible = false;

        dailyGiftList.itemRenderer = OnDailyGiftItemRender;
        cardList.itemRenderer = OnMonthCardItemRender;

        closeButton.onClick.Set(Close);

        // Keeps only rows with Switch 1, leaving out the row with Id 99. The index i counts kept
        // rows only, so with four kept rows of types 1, 2, 4, 5, mloc becomes 1→0, 2→1, 4→2, 5→3.
        // Dictionary.Add throws if two kept rows share a Type.
        Dictionary<int, object> dict = LoadTables.GetInstance().GetDict<MallTypeTable>();
        var i = 0;
        foreach (var item in dict.Values)
        {
            MallTypeTable temp = (MallTypeTable)item;
            if (temp.Switch == 1)
            {
                if (temp.Id != 99)
                {
                    titleList.Add(temp);
                    mloc.Add(temp.Type, i);
                    i++;
                }
            }
        }
        // Rows with ShopType 5 make up the type 5 tab; its rows come from this table rather than
        // from the shop-list request.
        Dictionary<int, object> pmalist = LoadTables.GetInstance().GetDict<MallSecTable>();
        foreach (var item in pmalist.Values)
        {
            MallSecTable temp = (MallSecTable)item;
            if (temp.ShopType == 5)
            {
                yuanbaoTable.Add(temp);
            }
        }
        propCatalog.itemRenderer = OnCatalogItemRender;
        propCatalog.numItems = titleList.Count;
        ItemList.itemRenderer = OnShopItemRender;
        // With a virtual list, OnShopItemRender runs only for the visible rows, each time numItems
        // is set or the list scrolls.
        ItemList.SetVirtual();

        // Keeps the balances up to date while the form is open.
        Singleton<GameEventManager>.Instance.Register<CMD_GP_UserAttrUpdate>(OnGetServerRefresh);
    }

    /// <summary>
    /// Runs each time the form is shown: it selects the stored tab, loads gold and ingot text from
    /// the login data, and asks the server for the coupon count.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        Open();
        playerGold.text = MainUI.LoginMsg.lGameGold.ToString();
        playerCoin.text = MainUI.LoginMsg.lGoldIngots.ToString();

        //使用请求
        Singleton<HttpHelper>.Instance.requestUIDTime<LuckyLotteryData>("InterfaceQpApi/Activity/ActivityPrizeDrawView.aspx",
            (a) =>
            {
                // Any non-zero code shows 0 coupons.
                if(a.code == 0)
                {
                    playerLeaf.text = ((LuckyLotteryData)a.data).CouponNumber.ToString();
                }
                else
                {
                    playerLeaf.text = "0";
                }
            }, MainUI.LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// Clicks the tab item, so it goes through the same selection path as a player tap; mloc must
    /// hold the current Type.
    /// </summary>
    private void Open()
    {
        //选择至type类label
        ((TitleItem)propCatalog.GetChildAt(mloc[Type])).Click();
    }

    //游戏内刷新金币
    private void OnGetServerRefresh(CMD_GP_UserAttrUpdate update)
    {
        // Both text fields are set on every update, whatever its attribute type.
        playerGold.text = update.GetGameGold().ToString();
        playerCoin.text = update.GetGoldIngots().ToString();

        SetMoneyKeyValue(update.attrType_Enum, update.llValue);

        // Attribute type 24 carries the value shown in the leaf counter.
        if (update.attrType_Enum == 24)
        {
            playerLeaf.text = update.llValue.ToString();
        }
    }

    /// <summary>
    /// Each tab item gets its index, which OnSelectMethod later receives back through the callback.
    /// </summary>
    private void OnCatalogItemRender(int _index, GObject obj)
    {
        TitleItem item = (TitleItem)obj;
        item.setItem(_index, titleList[_index].Name, OnSelectMethod);
    }

    /// <summary>
    /// Reloads the current tab's data without clicking the tab item, then refreshes the coupon
    /// count.
    /// </summary>
    public void RefreshCurrShop()
    {
        Debug.Log("RefreshCurrShop type: " + type);
        foreach (var item in mloc)
        {
            Debug.Log(item.Key + " --- " + item.Value);
        }
        // The index comes from mloc, so Type must be a key there.
        OnSelectMethod(mloc[Type]);

        //使用请求
        Singleton<HttpHelper>.Instance.requestUIDTime<LuckyLotteryData>("InterfaceQpApi/Activity/ActivityPrizeDrawView.aspx",
            (a) =>
            {
                if (a.code == 0)
                {
                    playerLeaf.text = ((LuckyLotteryData)a.data).CouponNumber.ToString();
                }
                else
                {
                    playerLeaf.text = "0";
                }
            }, MainUI.LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// Selects a tab by index: it stores the tab's type, hides every section, then fetches that
    /// tab's data. Types 1, 2 and 4 use the shared shop-list request and type 5 the double-gold
    /// request; all four show the gold_coin section. Types 3, 7, 8 and 99 use the shop-list request
    /// and type 6 the gifts request; these five show the money component. Type 11 shows daily gift
    /// bags and type 12 monthly cards in their own lists.
    /// </summary>
    private void OnSelectMethod(int index)
    {
        Type = titleList[index].Type;
        // Hiding all sections first means only the selected tab's section stays visible, even when
        // a request fails.
        gold_coin.visible = false;
        moneyComponent.visible = false;
        dailyGift.visible = false;
        card.visible = false;

        if (titleList[index].Type == 4)
        {
            currType = 4;
            // The user ID and the type go as strings; the last two arguments are fixed for every
            // shop-list request.
            Singleton<HttpHelper>.Instance.requestGetShopList<SysShopInfo>("InterfaceQpApi/sysshop/shoplist.aspx",
            m_ReadMoneyReqFinish, new string[] { MainUI.LoginMsg.dwUserID.ToString(), currType.ToString(), "1", "200" });
            gold_coin.visible = true;
        }
        else if (titleList[index].Type == 5)
        {
            currType = 5;
            Singleton<HttpHelper>.Instance.requestUIDTime<List<DoubleGoldData>>("InterfaceQpApi/sysshop/MallYuanbaoDoubling.aspx",
            m_YuanbaoDoubleGoldReqFinish, MainUI.LoginMsg.dwUserID.ToString());
            gold_coin.visible = true;
        }
        else if (titleList[index].Type == 1)
        {
            currType = 1;
            Singleton<HttpHelper>.Instance.requestGetShopList<SysShopInfo>("InterfaceQpApi/sysshop/shoplist.aspx",
            m_ReadMoneyReqFinish, new string[] { MainUI.LoginMsg.dwUserID.ToString(), currType.ToString(), "1", "200" });
            gold_coin.visible = true;
        }
        else if (titleList[index].Type == 2)
        {
            currType = 2;
            Singleton<HttpHelper>.Instance.requestGetShopList<SysShopInfo>("InterfaceQpApi/sysshop/shoplist.aspx",
            m_ReadMoneyReqFinish, new string[] { MainUI.LoginMsg.dwUserID.ToString(), currType.ToString(), "1", "200" });
            gold_coin.visible = true;
        }
        else if (titleList[index].Type == 6)
        {
            currType = 6;
            // The callback sets the item count, which makes the virtual list render gift rows from
            // giftMagData.
            Singleton<HttpHelper>.Instance.requestNullParameter<List<GiftShopData>>("InterfaceQpApi/sysshop/GiftsList.aspx",
                (a) => {
                    giftMagData = (List<GiftShopData>)a.data;
                    ItemList.numItems = giftMagData.Count;
                });
            moneyComponent.visible = true;
            // Called without arguments, so the money component is filled from the login data or a
            // score request.
            SetMoneyKeyValue();
        }
        else if (titleList[index].Type == 3)
        {
            currType = 3;
            Singleton<HttpHelper>.Instance.requestGetShopList<SysShopInfo>("InterfaceQpApi/sysshop/shoplist.aspx",
            m_ReadMoneyReqFinish, new string[] { MainUI.LoginMsg.dwUserID.ToString(), currType.ToString(), "1", "200" });
            moneyComponent.visible = true;
            SetMoneyKeyValue();
        }
        else if (titleList[index].Type == 7)
        {
            currType = 7;
            Singleton<HttpHelper>.Instance.requestGetShopList<SysShopInfo>("InterfaceQpApi/sysshop/shoplist.aspx",
            m_ReadMoneyReqFinish, new string[] { MainUI.LoginMsg.dwUserID.ToString(), currType.ToString(), "1", "200" });
            moneyComponent.visible = true;
            SetMoneyKeyValue();
        }
        else if (titleList[index].Type == 8)
        {
            currType = 8;
            Singleton<HttpHelper>.Instance.requestGetShopList<SysShopInfo>("InterfaceQpApi/sysshop/shoplist.aspx",
            m_ReadMoneyReqFinish, new string[] { MainUI.LoginMsg.dwUserID.ToString(), currType.ToString(), "1", "200" });
            moneyComponent.visible = true;
            SetMoneyKeyValue();
        }
        else if (titleList[index].Type == 99)
        {
            currType = 99;
            Singleton<HttpHelper>.Instance.requestGetShopList<SysShopInfo>("InterfaceQpApi/sysshop/shoplist.aspx",
                m_ReadMoneyReqFinish, new string[] { MainUI.LoginMsg.dwUserID.ToString(), currType.ToString(), "1", "200" });
            moneyComponent.visible = true;
            SetMoneyKeyValue();
        }
        else if (titleList[index].Type == dailyActivityShop)
        {
            // The daily gift section becomes visible only when the response arrives.
            Singleton<HttpHelper>.Instance.requestUIDTime<List<DailyGiftBagData>>("charge/GetDayChargeData.aspx",
                (a) => {
                    dailyGift.visible = true;
                    dailyGiftBagMsg = (List<DailyGiftBagData>)a.data;
                    dailyGiftList.numItems = dailyGiftBagMsg.Count;
                    CheckPlayGetRewardAni();

                    // The reference is kept after CheckPlayGetRewardAni runs, so the next load of
                    // this tab compares against this response.
                    oldDailyGiftBagMsg = dailyGiftBagMsg;
                }, MainUI.LoginMsg.dwUserID.ToString());

        }
        else if (titleList[index].Type == 12)
        {
            // On a non-zero code the list is emptied and the server message is shown.
            Singleton<HttpHelper>.Instance.requestUIDTime<List<MonthlyCardData>>("InterfaceQpApi/Activity/ActivityMonthlyCardList.aspx",
                (a) => {
                    card.visible = true;
                    if (a.code == 0)
                    {
                        monthlyCardMsg = (List<MonthlyCardData>)a.data;
                        // Sorts ascending by CycleDay; for example 30, 7, 90 becomes 7, 30, 90.
                        monthlyCardMsg.Sort((MonthlyCardData x, MonthlyCardData y) => { return x.CycleDay - y.CycleDay; });
                        cardList.numItems = monthlyCardMsg.Count;
                    }
                    else
                    {
                        cardList.numItems = 0;
                        TipsBox.Instance.ShowTipsBox(a.msg);
                    }
                }, MainUI.LoginMsg.dwUserID.ToString());
        }
    }

    private void OnDailyGiftItemRender(int index, GObject obj)
    {
        var item = (DailyGiftBagItem)obj;
        item.SetData(index, dailyGiftBagMsg[index]);
    }

    private List<DailyGiftBagData> dailyGiftBagMsg;
    private List<DailyGiftBagData> oldDailyGiftBagMsg;

    private void OnMonthCardItemRender(int index, GObject obj)
    {
        var item = (MonthlyCardItem)obj;
        item.SetData(index, monthlyCardMsg[index]);
    }

    private List<MonthlyCardData> monthlyCardMsg;

    /// <summary>
    /// Compares each bag's leavecount with the previous response and opens the reward panel with
    /// that bag's items wherever the count went up. On the first load of the tab the previous list
    /// is null, so nothing is shown; old 0 and new 1 shows one panel for that bag.
    /// </summary>
    private void CheckPlayGetRewardAni()
    {
        Debug.Log("CheckPlayGetRewardAni oldDailyGiftBagMsg: " + oldDailyGiftBagMsg);

        if (oldDailyGiftBagMsg != null)
        {
            for (int i = 0; i < oldDailyGiftBagMsg.Count; i++)
            {
                Debug.Log($"  oldDailyGiftBagMsg[i].leavecount: {oldDailyGiftBagMsg[i].leavecount} ,dailyGiftBagMsg[i].leavecount: {dailyGiftBagMsg[i].leavecount}");
                if (oldDailyGiftBagMsg[i].leavecount < dailyGiftBagMsg[i].leavecount)
                {
                    var gifts = new List<Gift>();
                    List<ItemReward> items = dailyGiftBagMsg[i].items;
                    for (int j = 0; j < items.Count; j++)
                    {
                        gifts.Add(new Gift
                        {
                            GiftID = items[j].propid,
                            GiftNOD = items[j].propnum
                        });
                    }
                    UIManager.Instance.ShowUIForms("ReceiveRewardPanel", gifts);
                }
            }
        }
    }

    /// <summary>
    /// Sets the money component for the current tab. With no arguments it fills from the login data
    /// for types 3 and 6 and requests scores for 7 and 8. With an update it uses the pushed value
    /// only when the attribute matches the tab: 12 for type 3, 11 for 6, 22 for 7, 21 for 8. For
    /// types 7 and 8 any other attribute requests scores again; types 3 and 6 ignore the rest.
    /// Example: currType 7, attrType 22, value 500 shows 500 with icon 12.
    /// </summary>
    private void SetMoneyKeyValue(uint attrType = 0, long value = 0)
    {
        if (currType == 3)
        {
            if (attrType == 12)
            {
                moneyComponent.SetData(FishingUtility.GetMoneyIconUrl(8), value);
            }
            else if (attrType == 0)
            {
                moneyComponent.SetData(FishingUtility.GetMoneyIconUrl(8), MainUI.LoginMsg.lGameCREDIT);
            }
        }
        else if (currType == 6)
        {
            if (attrType == 11)
            {
                moneyComponent.SetData(FishingUtility.GetMoneyIconUrl(7), value);
            }
            else if (attrType == 0)
            {
                moneyComponent.SetData(FishingUtility.GetMoneyIconUrl(7), MainUI.LoginMsg.lGameDN);
            }
        }
        else if (currType == 7)
        {
            if (attrType == 22)
            {
                moneyComponent.SetData(FishingUtility.GetMoneyIconUrl(12), value);
            }
            else
            {
                Singleton<HttpHelper>.Instance.CommonRequest<PvpScoreInfo>("InterfaceQpApi/GetPVPScoreInfo.aspx",
                    OnTournamentScoreFinish, null, null, null, 0);
            }
        }
        else if (currType == 8)
        {
            if (attrType == 21)
            {
                moneyComponent.SetData(FishingUtility.GetMoneyIconUrl(13), value);
            }
            else
            {
                Singleton<HttpHelper>.Instance.CommonRequest<PvpScoreInfo>("InterfaceQpApi/GetPVPScoreInfo.aspx",
                    OnArenaScoreFinish, null, null, null, 0);
            }
        }
    }

    /// <summary>
    /// Shows the tournament score from the score response, with the same icon as type 7's pushed
    /// updates.
    /// </summary>
    private void OnTournamentScoreFinish(HttpConvert httpConvert)
    {
        PvpScoreInfo info = (PvpScoreInfo)httpConvert.data;
        moneyComponent.SetData(FishingUtility.GetMoneyIconUrl(12), info.TournamentScore);
    }

    /// <summary>
    /// Shows the arena score from the score response, with the same icon as type 8's pushed
    /// updates.
    /// </summary>
    private void OnArenaScoreFinish(HttpConvert httpConvert)
    {
        PvpScoreInfo info = (PvpScoreInfo)httpConvert.data;
        moneyComponent.SetData(FishingUtility.GetMoneyIconUrl(13), info.ArenaScore);
    }

    // 元宝界面 + 金币双倍
    private void m_YuanbaoDoubleGoldReqFinish(HttpConvert httpConvert)
    {
        // Builds the double flag for each type 5 row: true when any response entry has the row's
        // ActivityID as ActID and IsPay 0, otherwise false. Each RID must be unique in
        // yuanbaoTable, since Dictionary.Add throws on a repeated key.
        doubleGoldMsg = (List<DoubleGoldData>)httpConvert.data;
        //清空上一次
        showDouble.Clear();
        for (int i = 0; i < yuanbaoTable.Count; i++)
        {
            for (int j = 0; j < doubleGoldMsg.Count; j++)
            {
                // The break stops after the first match, so each RID is added at most once per
                // row.
                if (doubleGoldMsg[j].ActID == yuanbaoTable[i].ActivityID && doubleGoldMsg[j].IsPay == 0)
                {
                    showDouble.Add(yuanbaoTable[i].RID, true);
                    break;
                }
            }
            if (!showDouble.ContainsKey(yuanbaoTable[i].RID))
            {
                showDouble.Add(yuanbaoTable[i].RID, false);
            }
        }
        // Set after showDouble is complete, because rendering reads a flag for each row.
        ItemList.numItems = yuanbaoTable.Count;
    }

    //刷新货品
    private void m_ReadMoneyReqFinish(HttpConvert httpConvert)
    {
        // The list is sorted ascending by OrderNo before the count is set, so rows render in that
        // order; for example OrderNo 3, 1, 2 renders as 1, 2, 3.
        sysShopInfo = (SysShopInfo)httpConvert.data;
        sysShopInfo.list.Sort((SysShopData a, SysShopData b) => { return a.OrderNo - b.OrderNo; });
        // The row count comes from total_count, and each rendered row indexes into list.
        ItemList.numItems = sysShopInfo.total_count;
    }

    /// <summary>
    /// Chooses the data source for a row from currType; any other value leaves the row as it is.
    /// </summary>
    private void OnShopItemRender(int index, GObject obj)
    {
        ShopItem item = (ShopItem)obj;
        switch (currType)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 7:
            case 8:
                case 99:
                item.setItem(index, currType, sysShopInfo.list[index]);
                break;
            case 5:
                // Each row passes its own ActivityID, which matches the ActID of its double-gold
                // entry.
                item.setItem(index, currType, yuanbaoTable[index], showDouble[yuanbaoTable[index].RID], yuanbaoTable[index].ActivityID, payType);
                break;
            case 6:
                item.setItem(index, currType, giftMagData[index]);
                break;
        }
    }

    /// <summary>
    /// Resets the type to the default tab, so the next open without arguments shows tab 11, then
    /// removes the form from the UI manager.
    /// </summary>
    protected override void OnCloseForm()
    {
        Type = dailyActivityShop;
        UIManager.Instance.RemoveUIForm("Shop");
    }

    /// <summary>
    /// Closes through the UI manager, which ends in OnCloseForm.
    /// </summary>
    private void Close()
    {
        UIManager.Instance.CloseOrReturnUIForms("Shop");
    }
}

/// <summary>
/// Response wrapper for a gift list: code, message and the gift rows.
/// </summary>
public class GiftShopListMsg
{
    public string code;
    public string msg;
    public List<GiftShopData> data;
}
/// <summary>
/// One gift row, bound to an item in the type 6 tab.
/// </summary>
public class GiftShopData
{
    public int GiftsID;
    public string GiftsName;
    public string NeedPropName;
    public int NeedPropNum;
    public string Description;
    public int totalnum;
    public int ExchangeType;
    public float Discount;
}

/// <summary>
/// Shop-list response; total_count sets the number of rows rendered.
/// </summary>
public class SysShopInfo
{
    public int total_count;
    public List<SysShopData> list;
}

public class SysShopData
{
    /// <summary>
    /// 展示给用户
    /// </summary>
    public int ShopID;

    /// <summary>
    /// 内部使用
    /// </summary>
    public int PropID;

    /// <summary>
    /// 排序使用
    /// </summary>
    public int OrderNo;

    /// <summary>
    /// 物品名字，内部使用
    /// </summary>
    public string ShopName;

    /// <summary>
    /// 物品数量
    /// </summary>
    public int Numbers;


    /// <summary>
    /// 物品货币类型(1 游戏币 ,2 福禄券， 3 元宝、 4 钻石、6 话费券，7 比赛积分，8 竞技积分 21 聊天室特权卡7天 22 聊天室特权卡30天)
    /// </summary>
    public int MoneyType;

    /// <summary>
    /// 原价
    /// </summary>
    public int Price;

    /// <summary>
    /// 折扣
    /// </summary>
    public float Discounted;

    /// <summary>
    /// 实际价格
    /// </summary>
    public int DiscountedPrice;


    /// <summary>
    /// VIP限制
    /// </summary>
    public int VipLimit;

    /// <summary>
    /// 是否闪购
    /// </summary>
    public bool IsFlashSale;

    /// <summary>
    /// 闪购开始时间
    /// </summary>
    public DateTime FlashSaleStart;

    /// <summary>
    /// 闪购结束时间
    /// </summary>
    public DateTime FlashSaleEnd;


    /// <summary>
    /// 描述
    /// </summary>
    public string Description;


    /// <summary>
    /// 1为道具 2为游戏币 3为元宝 4为钻石 5获奖券 6为礼券 7比赛积分 8竞技积分
    /// </summary>
    public int UseStatus;

    /// <summary>
    /// 背包存储上限（堆叠100）
    /// </summary>
    public int MaxNumber;

    /// <summary>
    /// 购买限制数量
    /// </summary>
    public int LimitNumber;

    public int LimitDay;


    /// <summary>
    /// 俱乐部等级限制
    /// </summary>
    public int ClubLevelLimit;

    /// <summary>
    /// 是否解锁
    /// </summary>
    public bool Unlock;
}

/// <summary>
/// Holds a prop ID, quantity and price.
/// </summary>
public class MoneyShopData
{
    public int PropId;
    public int Num;
    public int Price;
}

/// <summary>
/// One double-gold entry, matched to type 5 rows by ActID.
/// </summary>
public class DoubleGoldData
{
    /// <summary>
    /// A value of 0 is what marks the matching row for double display.
    /// </summary>
    public int IsPay;
    public string ActID;
    public int Price;
}
