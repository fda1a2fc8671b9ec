/*
 * Drives the lucky draw screen as a lazily created singleton form. OnInit builds the view once,
 * ties the nine prize pictures to item tips, subscribes to user attribute updates and binds the
 * single and ten draw buttons. OnRefresh then sends three HTTP requests, for shop prices, draw
 * history and draw prices, and each reply lands in its own Success callback that fills fields and
 * lists. Once and TenTime check the gold count in the login data and call GetGift, whose success
 * handler requests fresh prices and history and opens the result form with the gifts and the
 * coupon count.
 */
using UnityEngine;
using FairyGUI;
using LitJson;
using System.Collections.Generic;

public class LuckyLottery : BaseUIForm
{
    private GButton Btn_Once;

    private GButton Btn_TenTime;

    private GTextField OnceBtn_Count;

    private GTextField TenBtn_Count;

    private GTextField mDataCount;

    private GList history_all;

    private GList history_myself;

    private SysShopData onceMoneyData;

    private SysShopData tenMoneyData;

    private LuckyLotteryData mData;

    private LuckyLotteryRecord recordData;

    /// <summary>
    /// Filled in OnInit in an order that pairs each picture with the propList entry at the same
    /// index, not by the digit in the child name.
    /// </summary>
    private List<GComponent> rewardList = new List<GComponent>();

    private static LuckyLottery _instance;

    /// <summary>
    /// Created on first access with Normal form mode; every later access returns that same object.
    /// </summary>
    public static LuckyLottery Instance
    {
        get {
            if (_instance == null)
            {
                _instance = new LuckyLottery();
                _instance.FormMode = UIFormMode.Normal;
            }
            return _instance;
        }
    }

    int mUIState;

    /// <summary>
    /// Set by Once or TenTime just before GetGift and read there to choose the draw kind, so the
    /// last button pressed decides the request.
    /// </summary>
    bool isOnce;

    #region 初始化UI
    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("ActivityPackage", "LuckDraw").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        Btn_Once = contentPane.GetChild("bt_LuckDraw1").asButton;
        OnceBtn_Count = Btn_Once.GetChild("quan").asTextField;

        Btn_TenTime = contentPane.GetChild("bt_LuckDraw2").asButton;
        TenBtn_Count = Btn_TenTime.GetChild("quan").asTextField;

        mDataCount = contentPane.GetChild("money").asCom.GetChild("CoinValue").asTextField;
        mDataCount.text = "0";

        contentPane.GetChild("return").onClick.Set(close);

        history_all = contentPane.GetChild("history_all").asList;
        history_myself = contentPane.GetChild("history_myself").asList;

        history_all.itemRenderer = ListItemRenderer;
        history_all.SetVirtual();

        history_myself.itemRenderer = ListItemRenderer1;
        history_myself.SetVirtual();

        // The order matters: pic1 takes the tip for propList[0], pic5 for propList[1], pic2 for
        // propList[2], and so on.
        rewardList.Add(contentPane.GetChild("pic1").asCom);
        rewardList.Add(contentPane.GetChild("pic5").asCom);
        rewardList.Add(contentPane.GetChild("pic2").asCom);
        rewardList.Add(contentPane.GetChild("pic6").asCom);
        rewardList.Add(contentPane.GetChild("pic4").asCom);
        rewardList.Add(contentPane.GetChild("pic7").asCom);
        rewardList.Add(contentPane.GetChild("pic3").asCom);
        rewardList.Add(contentPane.GetChild("pic8").asCom);
        rewardList.Add(contentPane.GetChild("pic9").asCom);

        List<int> propList = new List<int>();
        propList.Add(16004);
        propList.Add(90244);
        propList.Add(16003);
        propList.Add(13104);
        propList.Add(16005);
        propList.Add(90245);
        propList.Add(16005);
        propList.Add(13608);
        propList.Add(910116);

        for (int i = 0; i < propList.Count; i++)
        {
            // Copying i gives each closure its own value; capturing i itself would leave every
            // handler reading 9 after the loop, past the end of propList.
            int index = i;
            rewardList[index].onClick.Set(()=> {
                PropTable _prop = LoadTables.GetInstance().GetValue<PropTable>(propList[index]);
                TipsBox.Instance.ShowItemTipsPanel(_prop);
            });            
        }

        // Keeps the gold label in step with attribute update events, on top of the value written
        // in OnRefresh.
        Singleton<GameEventManager>.Instance.Register<CMD_GP_UserAttrUpdate>(UpdateUserGold);

        Btn_Once.onClick.Set(Once);
        Btn_TenTime.onClick.Set(TenTime);
        contentPane.GetChild("chou_list").onClick.Set(()=> {
            UIManager.Instance.ShowUIForms("LuckyLotteryTips");
        });
    }

    /// <summary>
    /// Renderer for the virtual list: reads RecordAll by index, so numItems must never exceed that
    /// list's count, which SuccessGetHistoryData ensures.
    /// </summary>
    void ListItemRenderer(int index, GObject obj)
    {
        obj.asCom.GetChild("n1").asTextField.text = recordData.RecordAll[index];
    }

    /// <summary>
    /// Same as ListItemRenderer but reads the player's own records from RecordMy.
    /// </summary>
    void ListItemRenderer1(int index, GObject obj)
    {
        obj.asCom.GetChild("n1").asTextField.text = recordData.RecordMy[index];
    }

    void UpdateUserGold(CMD_GP_UserAttrUpdate data)
    {
        mDataCount.text = data.GetGameDN().ToString();
    }

    #endregion

    #region 请求数据
    /// <summary>
    /// 刷新界面 得到数据
    /// </summary>
    protected override void OnRefresh()
    {
        base.OnRefresh();
        // Sends the user id followed by three fixed strings; the reply goes to SuccessGetOnceData,
        // which caches the single and ten draw shop entries that Once and TenTime test.
        Singleton<HttpHelper>.Instance.requestGetShopList<SysShopInfo>("InterfaceQpApi/sysshop/shoplist.aspx", SuccessGetOnceData, new string[] { MainUI.LoginMsg.dwUserID.ToString(), "1", "1", "100" });

        // Shows the gold count from the login data at once; UpdateUserGold overwrites it when an
        // update event arrives.
        mDataCount.text = MainUI.LoginMsg.lGameDN.ToString();

        GetHistoryData();
        GetPrizeDrawData();
    }

    //获取开奖记录
    void GetHistoryData()
    {
        Singleton<HttpHelper>.Instance.requestUIDTime<LuckyLotteryRecord>("InterfaceQpApi/Activity/ActivityPrizeDrawWinningRecord.aspx", SuccessGetHistoryData, MainUI.LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// With duplicate ids the later entry wins; if an id is missing, its field keeps its previous
    /// value, which is null before the first reply that contains it.
    /// </summary>
    void SuccessGetOnceData(HttpConvert convert)
    {
        SysShopInfo _data = (SysShopInfo)convert.data;
        for (int i = 0; i < _data.list.Count; i++)
        {
            if (_data.list[i].ShopID == 20101)  //购买1次抽奖的id
            {
                onceMoneyData = _data.list[i];
            }
            else if (_data.list[i].ShopID == 20102) //购买10次抽奖的id
            {
                tenMoneyData = _data.list[i];
            }
        }
    }

    /// <summary>
    /// On success each virtual list is sized to its record list and scrolled to its end, while a
    /// null or empty list gets zero items; on failure both lists are cleared and the server message
    /// is shown.
    /// </summary>
    void SuccessGetHistoryData(HttpConvert convert)
    {
        if (convert.code == 0)
        {
            recordData = (LuckyLotteryRecord)convert.data;
            if (recordData.RecordAll != null && recordData.RecordAll.Count > 0)
            {
                history_all.numItems = recordData.RecordAll.Count;
                // Count - 1 is the last index, so 12 records scroll to index 11.
                history_all.ScrollToView(recordData.RecordAll.Count - 1);
            }
            else
            {
                history_all.numItems = 0;
            }
            if (recordData.RecordMy != null && recordData.RecordMy.Count > 0)
            {
                history_myself.numItems = recordData.RecordMy.Count;
                history_myself.ScrollToView(recordData.RecordMy.Count - 1);
            }
            else
            {
                history_myself.numItems = 0;
            }
        }
        else
        {
            history_all.numItems = 0;
            history_myself.numItems = 0;
            TipsBox.Instance.ShowTipsBox(convert.msg);
        }
    }

    void GetPrizeDrawData()
    {
        Singleton<HttpHelper>.Instance.requestUIDTime<LuckyLotteryData>("InterfaceQpApi/Activity/ActivityPrizeDrawView.aspx", SuccessGetPrizeDrawData, MainUI.LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// On success stores mData, which SuccessGetGift later reads for the coupon count, and writes
    /// the prices into string table formats 468 and 469 for the two button labels.
    /// </summary>
    void SuccessGetPrizeDrawData(HttpConvert convert)
    {       
        if (convert.code == 0)
        {
            mData = (LuckyLotteryData)convert.data;
            if (data != null)
            {
                OnceBtn_Count.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(468).msg, mData.SinglePrice);
                TenBtn_Count.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(469).msg, mData.TenPrice);
            }
        } 
    }

    /// <summary>
    /// Splits seconds into zero-padded hours, minutes and seconds: 3725 gives 1, 2 and 5, so
    /// "01:02:05". Hours are not wrapped at 24, so 90000 gives "25:00:00".
    /// </summary>
    string BetTimerStr(int _time)
    {
        int leftHour = _time / 3600;
        int leftMinute = (_time % 3600) / 60;
        int leftSecond = _time % 60;
        string result = string.Empty;
        result += leftHour < 10 ? "0" : "";
        result += leftHour + ":";
        result += leftMinute < 10 ? "0" : "";
        result += leftMinute + ":";
        result += leftSecond < 10 ? "0" : "";
        result += leftSecond;
        return result;
    }
    #endregion

    #region 抽奖
    /// <summary>
    /// Draws at once when the login data shows at least 400 gold; otherwise it shows string 229 as
    /// a notice, but only if the single draw shop entry has loaded.
    /// </summary>
    public void Once()
    {
        isOnce = true;
        
        if (MainUI.LoginMsg.lGameDN >= 400)  //400元宝
        {
            GetGift();
        }
        else
        {
            if (onceMoneyData != null)
            {
                TipsBox.Instance.ShowTipsPanel(LoadTables.GetInstance().GetValue<Game_StringTable>(229).msg);
            }
        }
    }

    /// <summary>
    /// Callback form of a draw: code 0 goes straight to GetGift with whatever isOnce was last set
    /// to, and any other code shows the server message.
    /// </summary>
    void TenTimeBySdk(HttpConvert convert)
    {
        if (convert.code == 0)
        {
            GetGift();
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(convert.msg);
        }
    }

    /// <summary>
    /// Same pattern as Once, but it needs 4000 gold and the ten draw shop entry, and it clears
    /// isOnce so GetGift asks for the ten draw kind.
    /// </summary>
    public void TenTime()
    {
        isOnce = false;
       
        if (MainUI.LoginMsg.lGameDN >= 4000)  //4000元宝
        {
            GetGift();
        }
        else
        {
            if (tenMoneyData != null)
            {
                TipsBox.Instance.ShowTipsPanel(LoadTables.GetInstance().GetValue<Game_StringTable>(229).msg);  
            }               
        } 
    }

    /// <summary>
    /// Identical to TenTimeBySdk; the draw kind still comes from isOnce, not from which callback
    /// ran.
    /// </summary>
    void OnceBySdk(HttpConvert convert)
    {
        if (convert.code == 0)
        {
            GetGift();
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(convert.msg);
        }
    }

    void GetGift()
    {
        // The last argument is "1" after Once and "2" after TenTime, read from isOnce when the
        // request is sent.
        Singleton<HttpHelper>.Instance.requestLuckyLottery<List<Gift>>("InterfaceQpApi/Activity/ActivityPrizeDraw.aspx", SuccessGetGift, MainUI.LoginMsg.dwUserID.ToString(), isOnce == true ? "1" : "2");
    }

    /// <summary>
    /// On success, requests fresh draw data and history so labels and lists reflect the new draw,
    /// then opens LuckyLotteryResult with the gift list and the CouponNumber held in mData at this
    /// moment; on failure it shows the server message.
    /// </summary>
    void SuccessGetGift(HttpConvert convert)
    {
        if (convert.code == 0)
        {
            List<Gift> giftList = (List<Gift>)convert.data;
            //更新抽奖记录             
            GetPrizeDrawData();
            GetHistoryData();
            UIManager.Instance.ShowUIForms("LuckyLotteryResult", giftList, mData.CouponNumber);
        }
        else
        {
            TipsBox.Instance.ShowTipsPanel(convert.msg);
        }
    }
    #endregion

    /// <summary>
    /// Both OnRemove and close address this form by the string "LuckyLottery", the same name used
    /// when it is shown from elsewhere.
    /// </summary>
    protected override void OnRemove()
    {
        UIManager.Instance.RemoveUIForm("LuckyLottery");
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("LuckyLottery");
    }
}
