/*
 * Shows the guild roll-for-rewards screen. On open it fetches the player's roll state with the win
 * table, and a best-prize list, over HTTP, and fills two lists plus the counters. The roll button
 * runs three checks in order: a roll already under way, rolls left, and free or paid. A paid roll
 * first asks for confirmation and checks the cached gold ingots. A roll reply is merged into the
 * cached rewardData, and the result pictures play as an animation. When the animation ends, both
 * lists are fetched again and the won props open in a reward panel.
 */
using System;
using System.Collections.Generic;

using FairyGUI;

/// <summary>
/// 行会神手财富ui
/// </summary>
public class GuildSSCF : BaseUIForm {

    #region UI

    private GButton returnButton;       // 返回按钮
    private GList rewardList;           // 战绩列表
    private GList receiveRewardList;    // 兑换列表

    private GObject rollButton;
    private GButton rollBtn;           //摇一摇按钮
    private GTextField state1;          // 上方文本1
    private GTextField num1;            // 消耗数量1
    private GObject cost1;

    private MoneyContent money;          //金币
    private GoldContent gold;            //金锭
    private GuildSSCFCutScene cutScene;   // 摇动动画
    private GTextField num;               //摇动次数
    #endregion

    #region  字段
    private GuildSSCFRewardData rewardData;         //初始界面数据
    private GuildSSCFBestRewardData bestRewardData; //手气最佳

    /// <summary>
    /// Set when a roll is accepted and cleared when the roll animation ends or the form is closed.
    /// </summary>
    public bool isRoll;                              //摇奖中不能操作
    private static GuildSSCF instance;
    private bool success;                            //是否中奖
    private GuildSSCFLotteryData lotteryData;
    #endregion

    #region 单例

    /// <summary>
    /// Created lazily on first access and kept for the life of the program, so field values such as
    /// rewardData and isRoll carry over between openings of the form.
    /// </summary>
    public static GuildSSCF Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GuildSSCF();
                instance.FormMode = UIFormMode.Normal;
            }
            return instance;
        }

    }
    #endregion

    #region  重载

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
    }
    /// <summary>
    /// Builds the form from the package component and binds each child by name. The receive list is
    /// made virtual, so only visible rows are created. The handler for attribute updates is
    /// registered here, so the currency displays follow server pushes for as long as the form
    /// exists.
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();

        contentPane = FairyGUI.UIPackage.CreateObject("ClubPackage", "GuildSSCF").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        returnButton = contentPane.GetChild("return").asButton;
        rewardList = contentPane.GetChild("rewardList").asList;
        receiveRewardList = contentPane.GetChild("getRewardList").asList;
        rollBtn = contentPane.GetChild("rollBtn").asButton;
        rollButton = contentPane.GetChild("roll");
        state1 = contentPane.GetChild("state1").asTextField;
        num1 = contentPane.GetChild("num1").asTextField;
        cost1 = contentPane.GetChild("cost1");

        num = contentPane.GetChild("no.").asTextField;
        money = (MoneyContent)contentPane.GetChild("money");
        gold = (GoldContent)contentPane.GetChild("gold");
        cutScene = (GuildSSCFCutScene)contentPane.GetChild("act");
        returnButton.onClick.Set(close);
        rollBtn.onClick.Set(roll);
        rewardList.itemRenderer = RewardListRenderer;
        receiveRewardList.itemRenderer = ReceiveRewardListRenderer;
        receiveRewardList.SetVirtual();
        Singleton<GameEventManager>.Instance.Register<CMD_GP_UserAttrUpdate>(OnCMD_GP_UserAttrUpdate_Callback);
    }

    //account 更新回掉
    public void OnCMD_GP_UserAttrUpdate_Callback(CMD_GP_UserAttrUpdate _cmdParam)
    {
        // Both currency widgets are overwritten from every attribute update, whatever attribute
        // the update carries.
        this.money.setValue(_cmdParam.GetGameGold());
        this.gold.setValue(_cmdParam.GetGoldIngots());
    }

    /// <summary>
    /// The animation is made visible again because close hides it. Currencies start from the cached
    /// login values. The two requests that follow can reply in either order: one goes to getPoint
    /// and the other to GuildSSCFBestRewardCallback.
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();

        cutScene.setObjVisible(true);
        money.setValue(MainUI.LoginMsg.lGameGold);
        gold.setValue(MainUI.LoginMsg.lGoldIngots);
        // 获取行会神手财富信息
        Singleton<HttpHelper>.Instance.requestUIDTime<GuildSSCFRewardData>("InterfaceQpApi/Society/Copy/ClubCopyWinningList.aspx", getPoint, MainUI.LoginMsg.dwUserID.ToString());
        /// 获取手气最佳接口
        Singleton<HttpHelper>.Instance.requestSSCFBestRewardList<GuildSSCFBestRewardData>("InterfaceQpApi/Society/Copy/ClubCopyBigPrizeList.aspx", GuildSSCFBestRewardCallback, new string[] { MainUI.LoginMsg.dwUserID.ToString(), "100", "1" });
    }

    /// <summary>
    /// Handles the first win-table reply. A null List gives zero rows rather than failing.
    /// setInitData then runs with the default _key of true, so the last roll's pictures are shown
    /// statically and not animated.
    /// </summary>
    public void getPoint(HttpConvert httpConvert)
    {
        rewardData = (GuildSSCFRewardData)httpConvert.data;

        if (rewardData.List != null)
        {
            rewardList.numItems = rewardData.List.Count;
        }
        else
        {
            rewardList.numItems = 0;
        }

        setInitData(rewardData);
    }

    /// <summary>
    /// Handles the win-table reply that follows an animation. It passes the default _key of true,
    /// so the pictures are set in place and not replayed.
    /// </summary>
    void getRewardList(HttpConvert httpConvert)
    {
        rewardData = (GuildSSCFRewardData)httpConvert.data;

        rewardList.numItems = rewardData.List.Count;
        setInitData(rewardData);
    }
    // 神手财富最佳战绩
    void GuildSSCFBestRewardCallback(HttpConvert httpConvert)
    {
        // A null BigPrize gives an empty list. Setting numItems makes the virtual list call
        // ReceiveRewardListRenderer for each visible row.
        bestRewardData = (GuildSSCFBestRewardData)httpConvert.data;

        if (bestRewardData.BigPrize != null)
        {
            receiveRewardList.numItems = bestRewardData.BigPrize.Count;
        }
        else
        {
            receiveRewardList.numItems = 0;
        }

    }

    void setInitData(GuildSSCFRewardData data, bool _key = true)
    {
        // Roll number to display. With SumCrapNumber 10 and CrapRemaining 7, sn is 3. With no
        // rolls used (10 and 10), sn is 1 instead of 0.
        int sn = data.CrapRemaining == data.SumCrapNumber ? 1 : data.SumCrapNumber - data.CrapRemaining;
        this.num.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(364).msg, sn);
        string str1 = LoadTables.GetInstance().GetValue<Game_StringTable>(100).msg;
        string str2 = LoadTables.GetInstance().GetValue<Game_StringTable>(368).msg;
        // While free rolls remain, the text shows the free count and cost1 is hidden. Otherwise it
        // shows the remaining rolls and cost1 is shown, with num1 holding GoldCrap, the price of
        // one paid roll.
        if (data.FreeCrapRemaining <= 0)
        {
            state1.text = String.Format(str1, data.CrapRemaining);
        }
        else
        {
            state1.text = String.Format(str2, data.FreeCrapRemaining);
        }
        cost1.visible = data.FreeCrapRemaining <= 0;

        num1.text = data.GoldCrap.ToString();
        setCutScene(data, _key);
    }

    /// <summary>
    /// 设置动画状态
    /// </summary>
    private void setCutScene(GuildSSCFRewardData data, bool _key)
    {
        // Nothing is drawn when there are no result points. With _key true the final pictures are
        // set directly. With false the transition plays, and success_end is called when it
        // completes.
        if (data.Points != null && data.Points.Count != 0)
        {
            if (_key)
            {
                cutScene.SetState(data.Points);
            }
            else
            {
                cutScene.playTrans(data.Points, success_end);
            }
        }
    }

    /// <summary>
    /// Counts how many result points equal this row's PicId, and marks the row won when that count
    /// equals the row's Number. For example, Points ["2","2","5"] with PicId 2 and Number 2 gives
    /// s_num 2, so the row is won. Int32.Parse throws if a point is not an integer string.
    /// </summary>
    void RewardListRenderer(int index, GObject obj)
    {
        GuildSSCFReward item = (GuildSSCFReward)obj;
        bool success = false;
        if (index == 0)
        {
            // The field is reset on the first row and then only ever set to true, so after a full
            // pass it tells whether any row was won.
            this.success = false;
        }
        if (rewardData.Points != null)
        {
            int s_num = 0;//中奖次数
            for (int i = 0; i < rewardData.Points.Count; i++)
            {
                if (Int32.Parse(rewardData.Points[i]) == rewardData.List[index].PicId)
                {
                    s_num++;
                }
            }
            success = (s_num == rewardData.List[index].Number) ? true : false;
            if (!(this.success))
            {
                this.success = success == true ? true : false;
            }
        }
        item.setItem(rewardData.List[index], success);
    }

    void ReceiveRewardListRenderer(int index, GObject obj)
    {
        GuildSSCFGetReward item = (GuildSSCFGetReward)obj;
        item.setItem(bestRewardData.BigPrize[index]);
    }
    /// <summary>
    /// Ignored while isRoll is set. With no rolls left, a tip is shown. With no free rolls left, a
    /// two-button panel shows the cost, and confirming it calls Req_XYCF. Only a free roll is sent
    /// at once.
    /// </summary>
    void roll()
    {
        // 抽奖资格
        if (isRoll)
        {
            return;
        }
        if (rewardData.CrapRemaining <= 0)
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(365).msg);
            return;
        }

        // 是否免费
        if (rewardData.FreeCrapRemaining <= 0)
        {
            TipsBox.Instance.ShowTwoBtnTipsPanel(string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(366).msg, rewardData.GoldCrap), string.Empty, string.Empty, string.Empty, Req_XYCF, null);
            return;
        }

        Http_CRAP();
    }

    void Http_CRAP()
    {
        Singleton<HttpHelper>.Instance.requestUIDTime<GuildSSCFLotteryData>("InterfaceQpApi/Society/Copy/ClubCopyCrap.aspx", FreeBack, MainUI.LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// 神手财富抽奖回调
    /// </summary>
    void FreeBack(HttpConvert httpConvert)
    {

        // A roll succeeds only when code is 0 and CrapResult is present. In every other case the
        // server message is shown and the cached data stays unchanged.
        if (httpConvert.code == 0)
        {
            lotteryData = (GuildSSCFLotteryData)httpConvert.data;

            if (lotteryData.Display.CrapResult != null)
            {
                // isRoll is set before the redraw so the roll button is blocked while the
                // animation started below plays.
                isRoll = true;
                // The roll results are copied into rewardData so that setInitData redraws the
                // counters from the new values. Passing false plays the animation instead of
                // setting the pictures.
                rewardData.CrapRecordId = lotteryData.Display.CrapRecordId;
                rewardData.HlwCount = lotteryData.Display.HlwCount;
                rewardData.CrapRemaining = lotteryData.Display.CrapRemaining;
                rewardData.FreeCrapRemaining = lotteryData.Display.FreeCrapRemaining;
                rewardData.Points = lotteryData.Display.CrapResult;
                rewardData.GoldCrap = lotteryData.Display.GoldCrap;

                setInitData(rewardData, false);
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(httpConvert.msg);
            }
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(httpConvert.msg);
        }

    }

    /// <summary>
    /// Drops the form from the manager by name whenever it is hidden.
    /// </summary>
    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("GuildSSCF");
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    void close()
    {
        // isRoll is cleared and the animation is hidden and stopped, so the next opening starts
        // with the roll button usable.
        isRoll = false;
        cutScene.setObjVisible(false);
        cutScene.trans.Stop();
        UIManager.Instance.CloseOrReturnUIForms("GuildSSCF");
    }

    void success_end()
    {
        // The reply goes to getRewardList, not getPoint. Both lists refresh while the reward panel
        // is shown.
        Singleton<HttpHelper>.Instance.requestUIDTime<GuildSSCFRewardData>("InterfaceQpApi/Society/Copy/ClubCopyWinningList.aspx", getRewardList, MainUI.LoginMsg.dwUserID.ToString());
        Singleton<HttpHelper>.Instance.requestSSCFBestRewardList<GuildSSCFBestRewardData>("InterfaceQpApi/Society/Copy/ClubCopyBigPrizeList.aspx", GuildSSCFBestRewardCallback, new string[] { MainUI.LoginMsg.dwUserID.ToString(), "100", "1" });

        //奖励
        List<Gift> NewGift = new List<Gift>();
        // Each prop in the roll's reward list becomes one Gift, with PropID as GiftID and Num as
        // GiftNOD, for the reward panel.
        for (int i = 0; i < lotteryData.RewardList.Count; i++)
        {
            Gift gift = new Gift();
            gift.GiftID = lotteryData.RewardList[i].PropID;
            gift.GiftNOD = lotteryData.RewardList[i].Num;
            NewGift.Add(gift);
        }
        UIManager.Instance.ShowUIForms("ReceiveRewardPanel", new object[] { NewGift });
        // Setting numItems renders the rows again against the new Points already merged in
        // FreeBack, so won rows are marked before the refetched table arrives.
        rewardList.numItems = rewardData.List.Count;

    }

    void Req_XYCF()
    {
        // Compares the cached ingot count with the price of one paid roll. When the player has too
        // few, the get-way panel opens with the channels of PropTable entry 9, and no request is
        // sent.
        if (MainUI.LoginMsg.lGoldIngots < rewardData.GoldCrap)
        {
            UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(9).GetChannel, 9, 235);
            return;
        }
        // Sends the same request as Http_CRAP, and the reply also goes to FreeBack.
        Singleton<HttpHelper>.Instance.requestUIDTime<GuildSSCFLotteryData>("InterfaceQpApi/Society/Copy/ClubCopyCrap.aspx", FreeBack, MainUI.LoginMsg.dwUserID.ToString());

    }

    #endregion
}

/// <summary>
/// 行会神手财富初始化数据
/// </summary>
public class GuildSSCFRewardData
{
    // 神手财富战绩
    public int CrapRecordId;                        // 摇奖记录Id
    public int HlwCount;                            // 一次抽奖的数量
    /// <summary>
    /// Each entry is parsed as an integer and matched against GuildSSCFRewardInfo.PicId when rows
    /// are rendered.
    /// </summary>
    public List<string> Points;                         // 抽奖图案编号列表
    public long Score;                              // 抽奖金币数
    public long GoldIngots;
    public int SumCrapNumber;                       // 摇奖总次数
    public int CrapRemaining;                       // 剩余摇奖次数
    public int FreeCrapRemaining;                   // 可免费摇奖次数
    public int GoldCrap;                            // 元宝摇奖
    public List<GuildSSCFRewardInfo> List;         // 行会神手财富战绩信息数组


}

/// <summary>
/// One row of the win table. The row counts as won when exactly Number result points equal PicId.
/// </summary>
public class GuildSSCFRewardInfo
{
    public int ResultId;
    public int PicId;
    public int Number;
    public int PropId;                            // 奖励道具Id
    public int PropNum;                           // 奖励数量
}


/// <summary>
/// 行会神手财富最佳战绩
/// </summary>
public class GuildSSCFBestRewardData
{
    public int CurrPageIndex;                      // 当前页码
    public int TotalPageCount;                    // 总页码
    public List<GuildSSCFBestRewardInfo> BigPrize;    // 行会神手财富最佳战绩信息数组
}

public class GuildSSCFBestRewardInfo
{
    public int RecordId;                  //神手记录ID
    public int ResultId;                 //结果ID
    public string NickName;               // 昵称
    public string RewardIcon;             // 奖励图片
    public int RewardNum;                 // 奖励数量
    public string RewardDesc;              // 奖励描述
    public int PropId;                      //道具ID
}

/// <summary>
/// 神手财富抽奖
/// </summary>
public class GuildSSCFLotteryData
{
    /// <summary>
    /// Turned into Gift entries by success_end once the animation ends.
    /// </summary>
    public List<GuildSSCFReceiveRewarData> RewardList;       // 一次抽奖的奖励列表

    /// <summary>
    /// FreeBack copies these fields into the cached GuildSSCFRewardData. A null CrapResult is
    /// treated as a failed roll.
    /// </summary>
    public SSCFLotteryData Display;                          // 显示奖励数据
}

public class SSCFLotteryData
{
    public List<string> CrapResult;        //图形结果     
    public int CrapRecordId;               //点击抽奖记录ID
    public int HlwCount;                   //一次抽奖数量
    public int CrapRemaining;              //剩余次数
    public int FreeCrapRemaining;          // 可免费摇奖次数
    public int GoldCrap;
}

public class GuildSSCFReceiveRewarData
{
    public int PropID;
    public int Num;
    public string PropName;
}
