/*
 * Runs a popup for the weekly daily sign-in. Each time it is shown it queries the user's week of
 * sign-in data, renders one list cell per day, and finds today's entry to set the sign button's
 * label and gray state. A press either closes the popup, when today is already signed, or posts
 * the claim. The claim callback marks today signed, opens the reward panel with the returned goods
 * and queries the data again. The info and match fields carry state between these callbacks.
 * SignDailyItem draws the daily cells, and SignItem draws and claims cumulative rewards on its
 * own.
 */
using System.Collections.Generic;
using FairyGUI;

public class DailySign : BaseUIForm
{
    private GList list;
    private GButton signBtn;

    /// <summary>
    /// Holds the latest weekly response. It is replaced on every query reply and read by the item
    /// renderers and by both sign handlers, so sign() depends on a reply having arrived first.
    /// </summary>
    private SignWeekInfo info;

    /// <summary>
    /// Holds the index in info.weeks of today's entry, the one with Difday 0. It is never reset, so
    /// it stays 0 before any reply and keeps its old value if a reply has no Difday 0 entry.
    /// </summary>
    private int match;

    private static DailySign instance;
    /// <summary>
    /// Creates one shared instance on first access and sets it to popup mode before returning it,
    /// so every caller gets the same configured form.
    /// </summary>
    public static DailySign Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DailySign();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }
    /// <summary>
    /// Resolves the child controls once and wires the list renderer and the button. The list's
    /// numItems is left unset here because rendering needs info, which only the query reply
    /// provides.
    /// </summary>
    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("SignPackage", "DailySign").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent com = contentPane.GetChild("Content").asCom;
        list = com.GetChild("dailySignList").asList;
        signBtn = com.GetChild("sign").asButton;
        list.itemRenderer = DailySignIndex;
        signBtn.onClick.Set(onSign);
    }
    protected override void OnFormShown()
    {
        base.OnFormShown();
        SetHideCallBack(null);
        // Runs on every showing, so the week data is fetched again each time the popup opens.
        freshData();
    }
    private void freshData()
    {
        // Queries this user's week. The reply reaches freshInfos as an HttpConvert whose data is a
        // SignWeekInfo.
        Singleton<HttpHelper>.Instance.requestUserSign<SignWeekInfo>("InterfaceQpApi/UserSignInDataQuery.aspx", freshInfos, MainUI.LoginMsg.dwUserID);
    }
    private void freshInfos(HttpConvert res)
    {
        info = (SignWeekInfo)res.data;


        // Setting numItems makes the list call DailySignIndex for each day, so info must already
        // be assigned at this point.
        list.numItems = info.weeks.Count;

        // Scans every day and keeps the last one with Difday 0. For example, Difday values
        // -2,-1,0,1,2,3,4 give match 2.
        for (int i = 0; i < info.weeks.Count; i++)
        {
            if (info.weeks[i].Difday == 0)
            {
                match = i;
            }
        }
        // Today's Signflag decides the button: above 0 means already claimed, so the button is
        // grayed; otherwise it is enabled with the claim label.
        if (info.weeks[match].Signflag > 0)
        {
            signBtn.title = LoadTables.GetInstance().GetValue<Game_StringTable>(104).msg;//"已签到";
            this.signBtn.grayed = true;
        }
        else
        {
            signBtn.title = LoadTables.GetInstance().GetValue<Game_StringTable>(103).msg;
            this.signBtn.grayed = false;
        }
    }
    /// <summary>
    /// Renders the day list. The same index selects the day in info.weeks and tells SignDailyItem
    /// which cell position it fills.
    /// </summary>
    private void DailySignIndex(int index, GObject item)
    {
        SignDailyItem signItem = (SignDailyItem)item;
        signItem.SetItem(index, info.weeks[index]);
    }
    void onSign()
    {
        sign();
    }
    void sign()
    {
        // Checks the cached flag so a second press on a signed day makes no request: the user gets
        // a tip and the popup closes.
        if (info.weeks[match].Signflag > 0)
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(9).msg);//今日已签到
            close();
            return;
        }
        // Posts the claim for the logged-in user. The reply reaches signCallBack with a
        // SignRewardInfo as its data.
        Singleton<HttpHelper>.Instance.requestUserSign<SignRewardInfo>("InterfaceQpApi/UserSignInReceiveRewards.aspx", signCallBack, MainUI.LoginMsg.dwUserID);
    }

    /// <summary>
    /// On code 0, updates the cached flag and the button at once, so a repeated press hits the
    /// guard in sign(). It wraps the single reward into a one-element gift list for the reward
    /// panel and then queries again. Any other code shows the server message. The popup closes in
    /// both cases.
    /// </summary>
    void signCallBack(HttpConvert res)
    {
        if (res.code == 0)
        {
            SignRewardInfo data = (SignRewardInfo)res.data;
            info.weeks[match].Signflag = 1;
            List<Gift> gifts = new List<Gift>();
            Gift gift = new Gift();
            gift.GiftID = data.GoodSID;
            gift.GiftNOD = data.GoodsNum;
            gifts.Add(gift);
            signBtn.title = LoadTables.GetInstance().GetValue<Game_StringTable>(104).msg;//"已签到";
            this.signBtn.grayed = true;
            UIManager.Instance.ShowUIForms("ReceiveRewardPanel", gifts);
            freshData();
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(res.msg);
        }
        close();
    }
    /// <summary>
    /// Renders one cumulative reward. It counts as reached when CumulativeSignInDays is at least
    /// the entry's CumulativeDays; for example, 5 days reaches the 3-day and 5-day entries but not
    /// the 7-day one.
    /// </summary>
    void SignIndex(int index, GObject item)
    {
        SignItem signItem = (SignItem)item;
        signItem.SetItem(info.CumulativeSignList[index], (info.CumulativeSignInDays >= info.CumulativeSignList[index].CumulativeDays));
    }

    #region 重写父类里面的占位方法

    /// <summary>
    /// 该面板释放时的事件
    /// </summary>
    protected override void OnFormHidden()
    {

        // Hiding removes the form from the UI manager under the same name that close() uses.
        UIManager.Instance.RemoveUIForm("DailySign");

    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("DailySign");
    }



    #endregion
}

/// <summary>
/// Holds the claim reply's reward good id and amount, which signCallBack copies into a Gift.
/// </summary>
public class SignRewardInfo
{
    public int GoodSID;
    public int GoodsNum;
}
/// <summary>
/// Holds the weekly query reply. This code reads weeks, CumulativeSignList and CumulativeSignInDays
/// from it.
/// </summary>
public class SignWeekInfo
{
    /// <summary>
    /// 累计登录天数
    /// </summary>
    public int CumulativeSignInDays;
    /// <summary>
    /// 累计签到
    /// </summary>
    public List<CumulativeSignData> CumulativeSignList;
    /// <summary>
    /// 周签到
    /// </summary>
    public List<SignWeekData> weeks;
    /// <summary>
    /// 累计天数
    /// </summary>
    public string Total;
    /// <summary>
    /// 已获得天数
    /// </summary>
    public string Obtain;
}
public class CumulativeSignData
{
    /// <summary>
    /// 累计登录天数
    /// </summary>
    public int CumulativeDays;
    /// <summary>
    /// 是否领取：Y：已领取 N:未领取
    /// </summary>
    public string Received;
    /// <summary>
    /// 礼包
    /// </summary>
    public Gift Gift;
}
/// <summary>
/// Holds one day of the week. DailySign uses Difday 0 to find today and Signflag above 0 for
/// claimed; SignDailyItem reads the display fields.
/// </summary>
public class SignWeekData
{
    /// <summary>
    /// 当天日期
    /// </summary>
    public string Dateday;
    /// <summary>
    /// 周天：1.周一 2.周二3.周三4周四5.周五6周六7周天
    /// </summary>
    public int Weekid;
    /// <summary>
    /// 签到状态 0：无签到  1:已签到
    /// </summary>
    public int Signflag;
    /// <summary>
    /// 物品id
    /// </summary>
    public int GoodID;
    /// <summary>
    /// 物品名称
    /// </summary>
    public string GoodName;
    /// <summary>
    /// 物品数量
    /// </summary>
    public int GoodNum;
    /// <summary>
    /// 差天数 (差几天后的日期) -1和0 表示签到和待签到
    /// </summary>
    public int Difday;
    /// <summary>
    /// VIP额外倍数
    /// </summary>
    public int ValueMoney;
    /// <summary>
    /// 累计签到额外倍数
    /// </summary>
    public int RewardRate;
    /// <summary>
    /// VIPID  默认0
    /// </summary>
    public int Vipid;
}
/// <summary>
/// Draws one day cell. Child references are found once when the cell is built from XML, and SetItem
/// restyles the cell each time the list reuses it.
/// </summary>
public class SignDailyItem : GComponent
{
    private GTextField title;
    private GTextField count;
    private GLoader icon;
    private GObject get, mask, no;
    private GLoader bg;
    private PropTable prop;
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        title = GetChild("title").asTextField;
        count = GetChild("Count").asTextField;
        icon = GetChild("Icon").asLoader;
        get = GetChild("Get");
        mask = GetChild("mask");
        no = GetChild("no");
        bg = GetChild("box").asLoader;
    }
    public void SetItem(int index, SignWeekData data)
    {
        // Weekdays other than 7 put getChinaeseNum of Weekid into the title template; day 7 fills
        // the same template with its own string instead.
        if (data.Weekid != 7)
        {
            title.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(307).msg, UIUtility.Instance.getChinaeseNum(data.Weekid));
        }
        else
        {
            title.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(307).msg, LoadTables.GetInstance().GetValue<Game_StringTable>(308).msg);
        }
        count.text = string.Format("x{0}", data.GoodNum);
        // The good's PropTable row supplies the icon name and is kept so a click can show its tip.
        prop = LoadTables.GetInstance().GetValue<PropTable>(data.GoodID);
        icon.url = string.Format("ui://HuluUi/{0}",prop.Pic);
        // Get marks a claimed day. Mask and no together mark a past (Difday below 0) day that was
        // not claimed: Difday -1 with Signflag 0 shows both, and Difday 0 with Signflag 0 shows
        // neither.
        get.visible = !(data.Signflag == 0);
        mask.visible = data.Difday < 0 && data.Signflag == 0;
        no.visible = data.Difday < 0 && data.Signflag == 0;
        // Set replaces the earlier handler, so a reused cell does not collect duplicate click
        // listeners.
        this.onClick.Set( onClickItem);
        // The box art is chosen by list position, not by Weekid: only the seventh cell (index 6)
        // gets the special box.
        if (index == 6)
        {
            bg.url = "ui://SignPackage/Sign_box_seven";
        }
        else
        {
            bg.url = "ui://SignPackage/Sign_box_common";
        }
    }
    void onClickItem()
    {
        TipsBox.Instance.ShowItemTipsPanel(prop);
    }
}
/// <summary>
/// Draws one cumulative sign-in reward. A click opens the item details panel, and that panel's
/// callback claims the reward when the threshold is reached and the reward is still unclaimed.
/// </summary>
public class SignItem : GComponent
{
    private GLoader icon;
    private GTextField days;
    private GObject effect1;
    private GObject effect2;
    private CumulativeSignData data;
    bool hasDone;
    List<Gift> gifts;
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        icon = GetChild("Icon").asLoader;
        days = GetChild("days").asTextField;
        effect1 = GetChild("effect1");
        effect2 = GetChild("bglight");
    }
    public void SetItem(CumulativeSignData data, bool hasDone)
    {
        this.data = data;
        this.hasDone = hasDone;
        days.text = data.CumulativeDays.ToString();
        if (hasDone)
        {
            // A reached reward shows an open box with glow while Received is "N", and a claimed
            // box without glow once it is "Y". An unreached reward shows a closed box with no
            // glow.
            icon.url = data.Received == "Y" ? "ui://HuluUi/gold_box3" : "ui://HuluUi/gold_box2";
            this.effect1.visible = data.Received == "Y" ? false : true;
            this.effect2.visible = data.Received == "Y" ? false : true;
        }
        else
        {
            icon.url = "ui://HuluUi/gold_box1";
            this.effect1.visible = false;
            this.effect2.visible = false;
        }
        // The details panel receives the gift list, the reached flag, the claimed flag and a title
        // formatted with the day count. The gifts field rebuilt here is what sign() later hands to
        // the reward panel.
        this.onClick.Set(() =>
        {
            ItemDetailsPanel.Instance.setCallBack(getAward);
            gifts = new List<Gift>();
            gifts.Add(data.Gift);
            UIManager.Instance.ShowUIForms("ItemDetailsPanel", new object[] { gifts, this.hasDone, (this.data.Received == "Y"), string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(199).msg, data.CumulativeDays) });
        });
    }
    void getAward()
    {
        // Only a reached, unclaimed reward sends a request; any other state does nothing.
        if (hasDone && this.data.Received == "N")
        {
            Singleton<HttpHelper>.Instance.requestPaySign<string>("InterfaceQpApi/User/UserCumulativeSignInReceiveReward.aspx", sign, new string[] { MainUI.LoginMsg.dwUserID.ToString(), data.CumulativeDays.ToString() });
        }
    }
    /// <summary>
    /// On code 0, records the claim locally so the next click sees "Y", switches to the claimed
    /// art, closes the details panel and shows the reward panel with the gifts from the last click.
    /// Otherwise it shows the server message.
    /// </summary>
    void sign(HttpConvert res)
    {
        if (res.code == 0)
        {
            this.data.Received = "Y";
            icon.url = "ui://HuluUi/gold_box3";
            this.effect1.visible = false;
            this.effect2.visible = false;
            ItemDetailsPanel.Instance.SetPlayCloseAct(false);
            UIManager.Instance.CloseOrReturnUIForms("ItemDetailsPanel");
            UIManager.Instance.ShowUIForms("ReceiveRewardPanel", gifts);
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(res.msg);
        }
    }
}
