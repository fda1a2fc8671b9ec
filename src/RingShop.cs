/*
 * A popup shop form, shared as a lazy singleton, for one score type chosen through SetData. On
 * show it loads the shop items and the player's score over HTTP, shows the gold count, and starts
 * a one-second timer that counts down to local midnight. Server attribute updates keep the gold
 * and score labels current. Paying for a refresh first checks the gold shown on screen against the
 * cost, then asks for confirmation. After that it requests the shop again, and RefreshScroll
 * refills the list. OnHide stops the timer.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine.Events;
public class RingShop : BaseUIForm {
    private GList shopList;
    private GButton changeButton;
    private GTextField price;
    private GTextField score;
    private GLoader scoreLoader;
    private GTextField gold;
    private GTextField leftTime;
    /// <summary>
    /// Holds a MallType value cast to int, set by SetData; OnShow and every request read it, so
    /// SetData must run before the form is shown.
    /// </summary>
    private int type;
    /// <summary>
    /// The Unix epoch turned to local time; adding a timestamp in seconds to it gives the local
    /// clock time.
    /// </summary>
    private System.DateTime startTime;
    private RingShopData data;
    private static RingShop mInstance = null;
    public RingShop()
    {
        
    }
        
    public static RingShop Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new RingShop();
                mInstance.FormMode = UIFormMode.Popup;
            }
            return mInstance;
        }
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // The first argument must be a boxed int, or the unboxing cast throws.
        this.type = (int)arvgs[0];
    }

    protected override void OnInit()
    {
        base.OnInit();
        this.contentPane = UIPackage.CreateObject("ShopPackage", "Shop_leitai").asCom;
        UIUtility.Instance.SetUISize(this.contentPane);
        var buttonRoot = this.contentPane.GetChild("Content").asCom;
        //本次刷新结果
        this.shopList = buttonRoot.GetChild("ItemList_jb").asList;
        //刷新按钮
        this.changeButton = buttonRoot.GetChild("bt_LuckDraw2").asButton;
        this.price = this.changeButton.GetChild("price").asTextField;
        this.scoreLoader = buttonRoot.GetChild("own").asCom.GetChild("icon").asLoader;
        this.score = buttonRoot.GetChild("own").asCom.GetChild("CoinValue").asTextField;
        //元宝
        this.gold = buttonRoot.GetChild("Gold").asCom.GetChild("CoinValue").asTextField;
        this.leftTime = buttonRoot.GetChild("times").asTextField;
        //关闭
        var closeButton = buttonRoot.GetChild("frame").asCom.GetChild("closeButton");
        closeButton.onClick.Set(close);
        this.startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        this.shopList.itemRenderer = ShopListRenderer;
        this.changeButton.onClick.Set(RefreshClick);
        // Registered once in OnInit, so the handler stays subscribed while the form is hidden.
        Singleton<GameEventManager>.Instance.Register<CMD_GP_UserAttrUpdate>(OnPlayerAttrUpdate);
    }

    private void OnPlayerAttrUpdate(CMD_GP_UserAttrUpdate CMD)
    {
        this.gold.text = CMD.GetGoldIngots().ToString();
        
        RefreshScoreValue(CMD.attrType_Enum,CMD.llValue);
    }
        
    /// <summary>
    /// 刷新积分值
    /// </summary>
    private void RefreshScoreValue(uint attrType = 0,long value = 0)
    {
        if (this.type == (int) MallType.Rank) {
            //如果是本命令则刷新数据
            if (attrType == (uint) AttrType_Enum.eAttrType_ChampionPts) {
                this.score.text = value.ToString();
                return;
            }
            Singleton<HttpHelper>.Instance.CommonRequest<PvpScoreInfo>("InterfaceQpApi/GetPVPScoreInfo.aspx", RefreshTPScore, null, null, null, 0);
        }else if (this.type == (int) MallType.Arena) {
            if (attrType == (uint) AttrType_Enum.eAttrType_GongXun) {
                this.score.text = value.ToString();
                return;
            }
            Singleton<HttpHelper>.Instance.CommonRequest<PvpScoreInfo>("InterfaceQpApi/GetPVPScoreInfo.aspx", RefreshArenaScore, null, null, null, 0);
        }
    }
        
    protected override void OnShow()
    {
        base.OnShow();
        this.getShopMsg();
        this.gold.text = MainUI.LoginMsg.lGoldIngots.ToString();
        this.scoreLoader.url = this.type == (int) MallType.Rank ? "ui://HuluUi/icon_jifen_biwu" : "ui://HuluUi/icon_jifen_leitai";
        LeftTimeUpdate();
        // FairyGUI timer with a one-second interval and a repeat count of 0, so it repeats until
        // OnHide removes it.
        Timers.inst.Add(1,0,LeftTimeUpdate);
    }

    private void LeftTimeUpdate(object param = null)
    {
        // Works out the seconds left until the next local midnight and formats them as zero-padded
        // hours:minutes:seconds. At 22:30:15 the span is 1:29:45, so left is 5385: 5385/3600 gives
        // "01", 1785/60 gives "29" and 45 stays "45", which shows "01:29:45".
        DateTime time = this.startTime.AddSeconds(double.Parse(HttpHelper.GetTimeStamp()));
        TimeSpan span = time.Date.AddDays(1) - time;
        long left = (long)span.TotalSeconds;
        leftTime.text = string.Format("{0}:{1}:{2}", left / 3600L < 10 ? "0" + (left / 3600L) : (left / 3600L).ToString(),
            (left % 3600L)/60 < 10 ? "0" + (left % 3600L) / 60 : ((left % 3600L) / 60).ToString(),left%60 < 10 ? "0" + left%60 : (left%60).ToString());
    }
    /// <summary>
    /// 获得商城数据
    /// </summary>
    public void getShopMsg()
    {
        //刷新一次积分
        this.RefreshScoreValue();
        // This matches ConfirmRefreshClick except that the third argument is "0" instead of "1".
        Singleton<HttpHelper>.Instance.requestRingShop<RingShopData>("InterfaceQpApi/sysshop/GetRandomShop.aspx", RefreshScroll, new string[]
        {
            MainUI.LoginMsg.dwUserID.ToString(),this.type.ToString(),"0"
        });
    }

    private void RefreshClick()
    {
        // This needs data from an earlier successful RefreshScroll; until then this.data is null.
        PropTable table = LoadTables.GetInstance().GetValue<PropTable>(this.data.RefreshConsumeInfo.GiftID);
        // The check uses the gold label, which comes from login data or the latest attribute
        // update.
        if (long.Parse(this.gold.text) < this.data.RefreshConsumeInfo.GiftNOD) {
            UIUtility.Instance.OpenGetWayPanel(table.GetChannel,this.data.RefreshConsumeInfo.GiftID,340,table.PropName);
            return;
        }
        TipsBox.Instance.ShowTwoBtnTipsPanel(string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(389).msg, this.data.RefreshConsumeInfo.GiftNOD, table.PropName), string.Empty, string.Empty, string.Empty, ConfirmRefreshClick);
    }
    
    private void RefreshScroll(HttpConvert data)
    {
        // Any nonzero code leaves the list and price as they were.
        if (data.code == 0) {
            this.data = (RingShopData)data.data;
            // Setting numItems makes the list call ShopListRenderer for each visible index.
            this.shopList.numItems = this.data.ShopInfos.Count;
            if (this.data.RefreshConsumeInfo != null) {
                this.price.text = this.data.RefreshConsumeInfo.GiftNOD.ToString();
            }
        }
    }

    private void ShopListRenderer(int idx,GObject item)
    {
        // The list's item resource must be backed by the ShopItem class, or this cast throws.
        var component = (ShopItem)item;
        component.setItem(idx, this.type, data.ShopInfos[idx]);
    }

    public int Score
    {
        // Reads the score back from its label, so the text must be a plain int, or int.Parse
        // throws.
        get { return int.Parse(this.score.text); }
    }
    protected override void OnHide()
    {
        UIManager.Instance.RemoveUIForm("RingShop");
        Timers.inst.Remove(LeftTimeUpdate);
    }
    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("RingShop");
    }
    /// <summary>
    /// Both score callbacks use the same endpoint and differ only in which field they show.
    /// </summary>
    private void RefreshTPScore(HttpConvert convert)
    {
        PvpScoreInfo Info = (PvpScoreInfo)convert.data;
        this.score.text = Info.TournamentScore.ToString();
    }

    private void RefreshArenaScore(HttpConvert convert)
    {
        PvpScoreInfo Info = (PvpScoreInfo)convert.data;
        this.score.text = Info.ArenaScore.ToString();
    }

    private void ConfirmRefreshClick()
    {
        Singleton<HttpHelper>.Instance.requestRingShop<RingShopData>("InterfaceQpApi/sysshop/GetRandomShop.aspx", RefreshScroll, new string[]
        {
            MainUI.LoginMsg.dwUserID.ToString(),this.type.ToString(),1.ToString()
        });
    }
}
/// <summary>
/// The server reply for a shop request: the cost of a refresh and the items on offer.
/// </summary>
public class RingShopData
{
    public Gift RefreshConsumeInfo;
    public List<RingShopInfo> ShopInfos;
}

/// <summary>
/// One shop entry; ShopItem.setItem receives it together with the shop type.
/// </summary>
public class RingShopInfo
{
    /// <summary>
    /// 商品ID
    /// </summary>
    public int ID;
    public int SalesGroup;
    public bool IsDiscount;
    /// <summary>
    /// 奖品ID
    /// </summary>
    public int PropID;
    /// <summary>
    /// 奖品数量
    /// </summary>
    public int PropNumber;
    /// <summary>
    /// 奖品名字
    /// </summary>
    public string PropName;
    /// <summary>
    /// 兑换ID
    /// </summary>
    public int CPropID;
    /// <summary>
    /// 兑换价格
    /// </summary>
    public int CPrice;
    /// <summary>
    /// 兑换状态  true已兑换
    /// </summary>
    public bool BuyStatus;
    /// <summary>
    /// 0无优惠，大于0  折扣价=CPrice=_DiscountNumber
    /// </summary>
    public int DiscountNumber;
    /// <summary>
    /// 优惠信息  0无优惠，1优惠1，2优惠2,3优惠3
    /// </summary>
    public string Discount;
}
