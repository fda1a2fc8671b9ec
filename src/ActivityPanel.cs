/*
 * Shows a popup of current activities: on show it fetches the activity menu, keeps the entries
 * inside their date window and renders one tab per kept entry. Rendering a tab either forces its
 * red dot on or fires an async request whose handler turns that type's red dot on or off. Clicking
 * a tab runs clickTab, which fetches that activity's data, stores it in a field and sets a list's
 * item count so that list's renderer reads the stored data. The menu list is shared state: its
 * index i is the tab at index i in tabList, which every red-dot handler relies on.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class ActivityPanel : BaseUIForm
{
    GButton closeButton;
    GList tabList;

    GObject accumulatedPay;//累计充值
    GObject paySign;//充值签到
    GLoader payTexture;//充值签到图片
    GList payList;
    GProgressBar bar;
    GList signList;
    GButton payBtn;
    GObject firstPay;//首冲
    GButton RechargeBtn;

    /// <summary>
    /// Lazily created single instance in popup mode; the `new` hides the base class's Instance, so
    /// callers reach this type through ActivityPanel.Instance.
    /// </summary>
    static ActivityPanel _Instance;
    public static new ActivityPanel Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new ActivityPanel();
                _Instance.FormMode = UIFormMode.Popup;
            }
            return _Instance;
        }
    }
    int clickTabRed;
    bool clickRed;
    /// <summary>
    /// The first optional argument is the activity type whose tab opens automatically after the
    /// menu loads (1 when absent). The second forces every tab's red dot on (false when absent). A
    /// cast throws if an argument has another type.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length > 0)
            clickTabRed = (int)arvgs[0];
        else
            clickTabRed = 1;
        if (arvgs.Length > 1)
            clickRed = (bool)arvgs[1];
        else
            clickRed = false;
    }
    /// <summary>
    /// Activities kept from the last menu response, cleared and refilled on every show.
    /// </summary>
    List<ActivityMenu> menu = new List<ActivityMenu>();//菜单
    //------------------------------------------------------------------
    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("ActivityPackage", "ActivityPanel").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent body = contentPane.GetChild("Content").asCom;

        tabList = body.GetChild("tabList").asList;

        accumulatedPay = body.GetChild("accumulatedPay");
        paySign = body.GetChild("paySign");
        payTexture = body.GetChild("payTexture").asLoader;
        payList = body.GetChild("payList").asList;
        bar = body.GetChild("bar").asProgress;
        signList = body.GetChild("signList").asList;
        payBtn = body.GetChild("payBtn").asButton;

        var frame = body.GetChild("frame").asCom;
        closeButton = frame.GetChild("closeButton").asButton;
        closeButton.onClick.Set(close);

        firstPay = body.GetChild("firstPay");
        RechargeBtn = body.GetChild("Recharge").asButton;
        // Both buttons open the shop form; payBtn also passes PayType.PaySign as an extra
        // argument.
        RechargeBtn.onClick.Set(delegate ()
        {
            UIManager.Instance.ShowUIForms("Shop", 11);
        });
        payBtn.onClick.Set(delegate ()
        {
            UIManager.Instance.ShowUIForms("Shop", 11, PayType.PaySign);
        });

        tabList.itemRenderer = TabListItemRenderer;
        signList.itemRenderer = PaySignListItemRenderer;
        payList.itemRenderer = PayListItemRenderer;
    }

    protected override void OnShow()
    {
        base.OnShow();
        this.SetHideCallBack(null);
        // menu is rebuilt only inside this callback, so the tabs always reflect the latest
        // response.
        HttpHelper.Instance.requestUIDTime<ActivityData>("InterfaceQpApi/Activity/ActivityMenuList.aspx", (HttpConvert info) =>
        {
            menu.Clear();
            ActivityData data = (ActivityData)info.data;
            // A null menu list clears all tabs and leaves menu empty.
            if (data.MenuList == null)
            {
                this.tabList.numItems = 0;
                return;
            }
            for (int i = 0; i < data.MenuList.Count; i++)
            {
                // Entries of type 2 or 8 never get a tab.
                if (data.MenuList[i].Type == 2 || data.MenuList[i].Type == 8)
                    continue;

                // An entry is kept when it has no end time, or when server time lies in
                // [StartTime, EndTime). With SysDate 10:00, StartTime 09:00 and EndTime 10:00 the
                // entry is dropped, because the end comparison must be strictly greater. The times
                // come from the response, not the device clock.
                if (data.MenuList[i].EndTime == string.Empty || (DateTime.Compare(DateTime.Parse(data.MenuList[i].EndTime), DateTime.Parse(data.SysDate)) > 0
                    && DateTime.Compare(DateTime.Parse(data.SysDate),DateTime.Parse(data.MenuList[i].StartTime)) >= 0))
                {
                    ActivityMenu am = new ActivityMenu();
                    am.type = data.MenuList[i].Type;
                    am.name = data.MenuList[i].Name;
                    menu.Add(am);
                }
            }
            // Setting numItems renders every tab through TabListItemRenderer before the loop below
            // looks the tabs up by index.
            this.tabList.numItems = menu.Count;
            // Clicks the first tab whose type equals the type passed to SetData; if none matches,
            // no tab is clicked.
            for (int i = 0; i < menu.Count; i++)
            {
                if (clickTabRed == menu[i].type)
                {
                    ((TitleItem)tabList.GetChildAt(i)).Click();
                    break;
                }
            }
        }, MainUI.LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// Hides the red dot on every accumulated-pay tab, then shows it on the first such tab if any
    /// detail has status 0. Because of the early return, only one tab is lit even when several tabs
    /// have this type.
    /// </summary>
    void ResponseAccumulatedPayRed(HttpConvert info)
    {
        AccumulatedPayData data = (AccumulatedPayData)info.data;
        for (int i = 0; i < this.menu.Count; i++)
        {
            if (this.menu[i].type == (int)RedDotType.Accumulate)
            {
                tabList.GetChildAt(i).asCom.GetChild("red").visible = false;
            }
        }

        for (int i = 0; i < data.Details.Count; i++)
        {
            if (data.Details[i].status == 0)
            {
                for (int t = 0; t < this.menu.Count; t++)
                {
                    if (this.menu[t].type == (int)RedDotType.Accumulate)
                    {
                        tabList.GetChildAt(t).asCom.GetChild("red").visible = true;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same pattern for the daily gift tab, where the red dot means at least one entry has status
    /// 2.
    /// </summary>
    void ResponseDailyGiftBagRed(HttpConvert info)
    {
        List<DailyGiftBagData> data = (List<DailyGiftBagData>)info.data;

        for (int i = 0; i < this.menu.Count; i++)
        {
            if (this.menu[i].type == (int)RedDotType.DailyGift)
            {
                tabList.GetChildAt(i).asCom.GetChild("red").visible = false;
            }
        }

        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].status == 2)
            {
                for (int t = 0; t < this.menu.Count; t++)
                {
                    if (this.menu[t].type == (int)RedDotType.DailyGift)
                    {
                        tabList.GetChildAt(t).asCom.GetChild("red").visible = true;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Red dot for the pay sign-in tab: lit when some day has Available "Y" and Received "N",
    /// compared as exact uppercase strings.
    /// </summary>
    void ResponsePaySignRed(HttpConvert info)
    {
        PaySignData data = (PaySignData)info.data;

        for (int i = 0; i < this.menu.Count; i++)
        {
            if (this.menu[i].type == (int)RedDotType.PaySign)
            {
                tabList.GetChildAt(i).asCom.GetChild("red").visible = false;
            }
        }
        for (int i = 0; i < data.List.Count; i++)
        {
            if (data.List[i].Available == "Y"
                && data.List[i].Received == "N")
            {
                for (int t = 0; t < this.menu.Count; t++)
                {
                    if (this.menu[t].type == (int)RedDotType.PaySign)
                    {
                        tabList.GetChildAt(t).asCom.GetChild("red").visible = true;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Red dot for the monthly card tab: lit when a card has IsPay 1 and IsDayReceive 0.
    /// </summary>
    void ResponseMonthlyCardRed(HttpConvert info)
    {
        List<MonthlyCardData> data = (List<MonthlyCardData>)info.data;

        for (int i = 0; i < this.menu.Count; i++)
        {
            if (this.menu[i].type == (int)RedDotType.MonthlyCard)
            {
                tabList.GetChildAt(i).asCom.GetChild("red").visible = false;
            }
        }

        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].IsPay == 1
                && data[i].IsDayReceive==0)
            {
                for (int t = 0; t < this.menu.Count; t++)
                {
                    if (this.menu[t].type == (int)RedDotType.MonthlyCard)
                    {
                        tabList.GetChildAt(t).asCom.GetChild("red").visible = true;
                        return;
                    }
                }
            }
        }
    }

    #region tabChange
    /// <summary>
    /// Called by FairyGUI for each tab when numItems is set. The click callback gets the tab index
    /// and reads menu at click time, so menu must not change between rendering and clicking.
    /// </summary>
    void TabListItemRenderer(int index, FairyGUI.GObject gobject)
    {
        TitleItem titleItem = (TitleItem)gobject;
        titleItem.setItem(index, menu[index].name, (i) =>
        {
            // With clickRed on, clicking a tab hides the red dot that was forced on below.
            if (clickRed == true)
            {
                titleItem.GetChild("red").visible = false;
            }

            clickTab(menu[i].type);
        });
        // With clickRed on, every tab shows its red dot and no red-dot request is made.
        if (clickRed == true)
        {
            titleItem.GetChild("red").visible = true;
            return;
        }
        titleItem.GetChild("red").visible = false;
        // Otherwise the dot starts hidden and one async request per rendered tab decides it; types
        // with no case keep it hidden. Each re-render issues the requests again.
        switch (menu[index].type)
        {
            case (int)RedDotType.Accumulate:
                RefreshAccumulatedPayRed();
                break;
            case (int)RedDotType.DailyGift:
                RefreshDailyGiftBagRed();
                break;
            case (int)RedDotType.PaySign:
                RefreshPaySignRed();
                break;
            case (int)RedDotType.MonthlyCard:
                RefreshMonthlyCardRed();
                break;
        }
    }

    /// <summary>
    /// 累计充值红点
    /// </summary>
    public void RefreshAccumulatedPayRed()
    {
        HttpHelper.Instance.requestUIDTimeAsync<AccumulatedPayData>("charge/GetLjczData.aspx", ResponseAccumulatedPayRed, MainUI.LoginMsg.dwUserID.ToString());
    }
    /// <summary>
    /// 每日礼包红点
    /// </summary>
    public void RefreshDailyGiftBagRed()
    {
        HttpHelper.Instance.requestUIDTimeAsync<List<DailyGiftBagData>>("charge/GetDayChargeData.aspx", ResponseDailyGiftBagRed, MainUI.LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// 充值签到红点
    /// </summary>
    public void RefreshPaySignRed()
    {
        HttpHelper.Instance.requestUIDTimeAsync<PaySignData>("InterfaceQpApi/Activity/ActivityChargeSignInList.aspx", ResponsePaySignRed, MainUI.LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// 月卡红点
    /// </summary>
    public void RefreshMonthlyCardRed()
    {
        HttpHelper.Instance.requestUIDTimeAsync<List<MonthlyCardData>>("InterfaceQpApi/Activity/ActivityMonthlyCardList.aspx", ResponseMonthlyCardRed, MainUI.LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// Accumulated pay and pay sign-in load their data before showing their section, type 11 only
    /// switches sections, and any other type changes nothing here.
    /// </summary>
    public void clickTab(int menuType)
    {
        switch (menuType)
        {
            case (int)RedDotType.Accumulate:
                {
                    HttpHelper.Instance.requestUIDTime<AccumulatedPayData>("charge/GetLjczData.aspx", (HttpConvert info) =>
                    {
                        accumulatedPay.visible = true;
                        paySign.visible = false;
                        firstPay.visible = false;
                        // The data must be stored before numItems is set, because
                        // PayListItemRenderer reads AccumulatedPay during that call.
                        AccumulatedPay = (AccumulatedPayData)info.data;
                        this.payList.numItems = AccumulatedPay.Details.Count;
                    }, MainUI.LoginMsg.dwUserID.ToString());
                }
                break;
            case (int)RedDotType.PaySign:
                {
                    HttpHelper.Instance.requestUIDTime<PaySignData>("InterfaceQpApi/Activity/ActivityChargeSignInList.aspx", (HttpConvert info) =>
                    {
                        // Stored first for the same reason: PaySignListItemRenderer reads
                        // paySignData while signList renders.
                        paySignData = (PaySignData)info.data;
                        this.accumulatedPay.visible = false;
                        this.paySign.visible = true;
                        this.firstPay.visible = false;
                        this.signList.numItems = paySignData.List.Count;
                        // SignDay is the index of the first day that is either unavailable and
                        // unreceived, or available. Example: days (N,Y), (N,Y), (Y,N) give 2, and
                        // the bar shows 50.
                        var SignDay = 0;
                        for (int i = 0; i < paySignData.List.Count; i++)
                        {
                            if (paySignData.List[i].Available == "N" && paySignData.List[i].Received == "N" ||
                                paySignData.List[i].Available == "Y")
                            {
                                SignDay = i;
                                break;
                            }
                        }
                        // When the last day is unavailable and received, SignDay becomes 5. No
                        // case below matches 5, so bar.value keeps the value it held before.
                        if (paySignData.List[paySignData.List.Count - 1].Available == "N" &&
                               paySignData.List[paySignData.List.Count - 1].Received == "Y")
                            SignDay = 5;
                        // Maps the day index to a fixed bar position out of 100; the steps are
                        // uneven (71 for index 3).
                        switch (SignDay)
                        {
                            case 0:
                                bar.value = 0;
                                break;
                            case 1:
                                bar.value = 25;
                                break;
                            case 2:
                                bar.value = 50;
                                break;
                            case 3:
                                bar.value = 71;
                                break;
                            case 4:
                                bar.value = 100;
                                break;
                        }
                        bar.max = 100;
                    }, MainUI.LoginMsg.dwUserID.ToString());
                }
                break;
            case 11:
                {
                    accumulatedPay.visible = false;
                    paySign.visible = false;
                    firstPay.visible = true;
                }
                break;
            default:
                {

                }
                break;
        }
    }
    #endregion
    #region 累计充值
    AccumulatedPayData AccumulatedPay;
    void PayListItemRenderer(int index, GObject gobject)
    {
        var item = (AccumulatedPayItem)gobject;
        // Each row gets its own detail plus the overall ChargePoint of the response.
        item.setData(AccumulatedPay.Details[index], AccumulatedPay.ChargePoint);
    }
    #endregion

    #region 充值签到
    PaySignData paySignData;
    void PaySignListItemRenderer(int index, GObject gobject)
    {
        PaySignItem item = (PaySignItem)gobject;
        // Each row gets the shared description and its own day entry.
        item.SetData(paySignData.Description, paySignData.List[index]);
    }
    #endregion

    /// <summary>
    /// Hiding unregisters the form from UIManager under the same name that close uses.
    /// </summary>
    protected override void OnHide()
    {
        UIManager.Instance.RemoveUIForm("ActivityPanel");
    }

    #region 按钮事件
    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("ActivityPanel");
    }

    #endregion
}

/// <summary>
/// Response of the accumulated pay request; a Details entry with status 0 lights the tab's red dot.
/// </summary>
public class AccumulatedPayData
{
    public string StartTime;
    public string EndTime;
    public int ChargePoint;

    public List<AccumulatedPayInfo> Details;
}

public class AccumulatedPayInfo
{
    public string id;
    public int point;
    public int status;
    public List<ItemReward> items;
}

/// <summary>
/// status 1 makes the row purchasable in DailyGiftBagItem, and status 2 lights the tab's red dot.
/// </summary>
public class DailyGiftBagData
{
    public string id;
    public string name;
    public int totalcount;
    public int leavecount;
    public int money;
    public int status;
    public List<ItemReward> items;
    public string memo;
}

public class PaySignData
{
    public string Description;

    public DateTime StartTime;

    public DateTime? EndTime;

    public DateTime SysDate;

    public List<PaySignInfo> List;
}

/// <summary>
/// Available and Received hold the strings "Y" or "N", as compared in clickTab and
/// ResponsePaySignRed.
/// </summary>
public class PaySignInfo
{
    public int Day;

    public string ChargeDate;

    public string Available;

    public string Received;

    public List<Gift> Gift;
}

/// <summary>
/// type is compared against RedDotType values and against the type passed to SetData.
/// </summary>
public class ActivityMenu
{
    public int type;
    public string name;
}

public class CornucopiaData
{
    public int MaxRound;

    public int NextRound;

    public int Consume;

    public int HighVal;

    public int LowVal;

    public string GameEnd;
}

public class LotteryGoldData
{
    public int RewardNum;

    public int NextRound;

    public int Consume;

    public int HighVal;

    public int LowVal;

    public string GameEnd;
}

/// <summary>
/// A card with IsPay 1 and IsDayReceive 0 lights the tab's red dot.
/// </summary>
public class MonthlyCardData
{
    public int IsPay;
    public string ActID;
    public string Name;
    public int Price;
    public int IsDayReceive;
    public int CycleDay;
    public int RemainingDay;
    public List<Gift> PayGift;
    public List<Gift> DayGift;
}

public class CornucopiaRecord
{
    public List<string> RecordAll;
}
