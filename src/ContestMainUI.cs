/*
 * Drives the arena challenge screen: the player's score, rank, power and stamina, a list of
 * challengers, the weapon lineups of both sides, and starting a challenge. Showing the form fires
 * three requests whose replies can arrive in any order. The own-info reply then requests the
 * challenger list and starts the stamina timer. The challenger list and the prize list are filled
 * only once both their data and the reward table are present. Selecting a challenger requests that
 * user's batteries, and that reply enables the fight button. A one-second timer drives the award
 * and stamina countdowns, and a server attribute event refreshes stamina.
 */
using FairyGUI;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 竞技场主页面
/// </summary>
public class ContestMainUI : BaseUIForm
{
    private static ContestMainUI _instance;

    /// <summary>
    /// Lazily created single instance; the Normal form mode is set once, when it is first built.
    /// </summary>
    public static ContestMainUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ContestMainUI();
                _instance.FormMode = UIFormMode.Normal;
            }
            return _instance;
        }
    }

    private GTextField jifen_num;
    private GTextField zhong_zhanli_num1;
    private GTextField name1;
    private GTextField rank_num1;
    private GTextField time;
    private GList prize_list;
    private GTextField fight_num;
    private GTextField fight_time;
    private GObject full_tip_icon;
    private GList select_list;
    private DragModelComp walist_self_model;
    private DragModelComp walist_other_model;
    private WaInfo1 self_wa_info1;
    private WaInfo2 self_wa_info2;
    private WaInfo2 self_wa_info3;
    private WaInfo1 other_wa_info1;
    private WaInfo2 other_wa_info2;
    private WaInfo2 other_wa_info3;
    private GTextField self_match_num;
    private GTextField other_match_num;
    private GObject select_tips;
    private GObject other_info;
    private GObject other_wa_info1_node;
    private GTextField other_zhong_zhanli_num1;
    private GTextField other_name1;
    private GTextField other_rank_num1;
    private PvpFightInfo curSelectData; //当前选中数据
    private GButton fightButton;
    private ContestInfo myInfo;
    private PvpFightInfos matches;
    /// <summary>
    /// Holds the UserID of the last clicked challenger. It is reset to -1 on show and to 0 by
    /// PvpRestoreInfo, so the next click is not ignored as a repeat.
    /// </summary>
    int curSelectIndex = -1;
    private int fightId;
    /// <summary>
    /// Seconds left until the next stamina point, computed together with Main.fDownTimes.
    /// </summary>
    private int renderIndex;
    /// <summary>
    /// Seconds left until the award can be claimed; Timer shows it and decrements it once per tick.
    /// </summary>
    private int selectId;
    /// <summary>
    /// Reward table by rank; while it still holds its default value, the challenger and prize lists
    /// stay unsized.
    /// </summary>
    private PvpRankRewardItems myReward;
    /// <summary>
    /// Prizes for the player's current rank, read by OnPrizeRenderer.
    /// </summary>
    private List<PropPair> curReward;
    /// <summary>
    /// Set when a challenger row is touched and cleared by PvpRestoreInfo; StartFightHandler
    /// requires it.
    /// </summary>
    private bool canStartFight = false;
    private DateTime selectTime;
    /// <summary>
    /// Scroll position at touch start, compared by TimerCheckDrageTop to detect dragging.
    /// </summary>
    private float curScrollY;
    private long vitRecTime;  //体力恢复时间 UTC秒
    private bool vitRDTimerOn = false; //体力恢复计时器
    /// <summary>
    /// Builds the page from the pvpPackage component and caches its children; both lists start
    /// empty and are sized later by the network callbacks.
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        this.contentPane = UIPackage.CreateObject("pvpPackage", "biwu_select").asCom;
        UIUtility.Instance.SetUISize(this.contentPane);
        jifen_num = this.contentPane.GetChild("jifen").asCom.GetChild("jifen_num").asTextField;
        zhong_zhanli_num1 = this.contentPane.GetChild("zhong_zhanli_num1").asTextField;
        name1 = this.contentPane.GetChild("name1").asTextField;
        rank_num1 = this.contentPane.GetChild("rank_num1").asTextField;
        time = this.contentPane.GetChild("time").asTextField;
        prize_list = this.contentPane.GetChild("prize_list").asList;
        prize_list.itemRenderer = OnPrizeRenderer;
        prize_list.numItems = 0;
        var fight = contentPane.GetChild("fight").asCom;
        fight_num = fight.GetChild("fight_num").asTextField;
        var timeTip = fight.GetChild("time");
        fight_time = timeTip.asTextField;
        full_tip_icon = fight.GetChild("full_tip");
        full_tip_icon.visible = false;

        select_list = this.contentPane.GetChild("select_list").asList;
        self_wa_info1 = (WaInfo1)this.contentPane.GetChild("self_wa_info1");
        self_wa_info2 = (WaInfo2)this.contentPane.GetChild("self_wa_info2");
        self_wa_info3 = (WaInfo2)this.contentPane.GetChild("self_wa_info3");
        other_wa_info1 = (WaInfo1)this.contentPane.GetChild("other_wa_info1");
        other_wa_info2 = (WaInfo2)this.contentPane.GetChild("other_wa_info2");
        other_wa_info3 = (WaInfo2)this.contentPane.GetChild("other_wa_info3");


        // Each DragModelComp pairs a side's battery list with the name and power fields of that
        // side's main weapon panel.
        var self_list = (contentPane.GetChild("walist_self")).asCom.GetChild("walist").asList;
        walist_self_model = new DragModelComp(self_list, self_wa_info1.asCom.GetChild("wa_name1").asTextField, self_wa_info1.asCom.GetChild("zhanli_num1").asTextField);
        var other_list = (contentPane.GetChild("walist_other")).asCom.GetChild("walist").asList;
        walist_other_model = new DragModelComp(other_list, other_wa_info1.asCom.GetChild("wa_name1").asTextField, other_wa_info1.asCom.GetChild("zhanli_num1").asTextField);
        // Secondary weapon panels start hidden; ShowOtherWa shows info3 only when a side has
        // exactly two batteries.
        self_wa_info2.visible = self_wa_info3.visible = other_wa_info2.visible = other_wa_info3.visible = false;
        walist_other_model.SetData(null);
        self_match_num = contentPane.GetChild("num1").asTextField;
        other_match_num = contentPane.GetChild("num2").asTextField;
        select_tips = contentPane.GetChild("select_tips");

        other_info = contentPane.GetChild("other_info");
        other_wa_info1_node = contentPane.GetChild("other_wa_info1");
        other_zhong_zhanli_num1 = contentPane.GetChild("zhong_zhanli_num").asTextField;
        other_name1 = contentPane.GetChild("name").asTextField;
        other_rank_num1 = contentPane.GetChild("rank_num").asTextField;
        other_info.visible = other_wa_info1_node.visible = false;
        // The pointing hand guide shows only until a challenger is clicked for the first time,
        // which stores this PlayerPrefs key.
        if (PlayerPrefs.HasKey("CONTEST_HAD_FIGHTED"))
        {
            contentPane.GetChild("hand").visible = false;
        }
        else
        {
            contentPane.GetChild("hand").visible = true;
        }

        fightButton = contentPane.GetChild("bt_fight").asButton;
        // The fight button stays grayed until an opponent's battery list arrives in
        // OnGetBatteryInfo.
        fightButton.grayed = true;
        fightButton.onClick.Set(StartFightHandler);
        select_list.itemRenderer = ListItemIndex;
        select_list.numItems = 0;
        contentPane.GetChild("return").onClick.Set(ReturnClickHandler);
        contentPane.GetChild("paihang").onClick.Set(RankClickHanler);
        contentPane.GetChild("zhanbao").onClick.Set(ReportClickHandler);
        contentPane.GetChild("shop").onClick.Set(ContestShopClickHandler);
        contentPane.GetChild("info").onClick.Set(InfoClickHandler);
        fight.GetChild("add").onClick.Set(AddNumClickHandler);
    }

    private void OnStartFight(HttpConvert result)
    {
        TipsBox.Instance.ShowTipsBox(result.msg);
    }

    /// <summary>
    /// A challenge is sent only after a row was touched and an opponent with a nonzero UserID is
    /// selected; OnBackExec zeroes that id. The request carries the opponent's id and rank, the
    /// first competition config's type, phase and id, and the player's own rank. OnStart handles
    /// the reply and OnRefreshCE is passed as the extra callback.
    /// </summary>
    private void StartFightHandler(EventContext context)
    {
        if (canStartFight && curSelectData.UserID != 0)
        {
            var conf = Singleton<AllPvpConfig>.Instance.Tournament.CompetitionConfig[0];
            Singleton<HttpHelper>.Instance.CommonRequest<RingStartChallenges>("InterfaceQpApi/ArenaCompetition/StartChallenges.aspx", OnStart,
                new List<string>() { "acuid", "pt", "at", "ap", "sid", "ur", "cr" },
                new List<object>() { curSelectData.UserID, 0, conf.ArenaType, conf.ArenaPhase, conf.ID, myInfo.Rank, curSelectData.Ranking },
                OnRefreshCE
            );
        }
    }

    /// <summary>
    /// Renders one challenger row. The row's reward count is the Count of the first entry the
    /// reward table gives for that challenger's ranking, or 0 when the table returns null. Touching
    /// the row allows fighting, records the scroll position and starts a per-frame check that stops
    /// as soon as the list scrolls.
    /// </summary>
    private void ListItemIndex(int index, GObject item)
    {
        var item1 = (ContestFightItem)(item);
        CompetitionConfig conf;
        {
            var item_1 = Singleton<AllPvpConfig>.Instance;
            conf = item_1.Tournament.CompetitionConfig[0];
        }
        var data = matches.ChallengeList[index];
        var reward = myReward.GetReward(data.Ranking);
        var single_reward = reward != null ? reward[0].Count : 0;
        item1.SetData(data, 0, conf.ArenaPhase, conf.ID, myInfo.Rank, single_reward, ListItemClick);
        item.onTouchBegin.Set(context =>
        {
            canStartFight = true;
            curScrollY = select_list.scrollPane.percY;
            selectTime = DateTime.Now;
            fightId = data.UserID;
            Timers.inst.AddUpdate(TimerCheckDrageTop, context);
        });
    }

    /// <summary>
    /// A repeat click on the same UserID does nothing; otherwise the opponent's name, rank and
    /// power are shown and that user's batteries are requested.
    /// </summary>
    private void ListItemClick(PvpFightInfo data1)
    {
        Debug.Log(string.Concat(data1.UserID, " ,,, ", this.curSelectIndex));
        if (data1.UserID == this.curSelectIndex)
        {
            return;
        }

        this.curSelectIndex = data1.UserID;
        curSelectData = data1;
        other_info.visible = other_wa_info1_node.visible = true;
        other_zhong_zhanli_num1.text = data1.TotalCombatStrength.ToString();
        other_name1.text = data1.NickeName;
        other_rank_num1.text = data1.Ranking.ToString();
        if (!PlayerPrefs.HasKey("CONTEST_HAD_FIGHTED"))
        {
            PlayerPrefs.SetString("CONTEST_HAD_FIGHTED", "CONTEST_HAD_FIGHTED");
            PlayerPrefs.Save();
            contentPane.GetChild("hand").visible = false;
        }
        // The opponent's UserID goes along as the extra argument; OnGetBatteryInfo tells the two
        // sides apart by the UserID in the reply.
        Singleton<HttpHelper>.Instance.CommonRequest<List<PvpBatteryInfo>>("InterfaceQpApi/GetPVPBatteryInfo.aspx", OnGetBatteryInfo,
            new List<string>() { "pt", "at", "ap" },
            new List<object>() { 0, 0, Singleton<AllPvpConfig>.Instance.Tournament.CompetitionConfig[0].ArenaPhase },
            null,
            (uint)data1.UserID
        );
        // A completed selection ends the drag check that started on touch.
        Timers.inst.Remove(TimerCheckDrageTop);
    }

    /// <summary>
    /// Runs every frame after a touch and removes itself once the list's vertical scroll percentage
    /// differs from the value recorded at touch.
    /// </summary>
    private void TimerCheckDrageTop(object param2)
    {
        if (this.select_list.scrollPane.percY != this.curScrollY)
        {
            Timers.inst.Remove(this.TimerCheckDrageTop);
        }
    }

    /// <summary>
    /// Requests challengers for the given config's type and phase; the reply goes to
    /// OnGetMatchList.
    /// </summary>
    private void GetMatchList(CompetitionConfig conf)
    {
        Singleton<HttpHelper>.Instance.CommonRequest<PvpFightInfos>("InterfaceQpApi/GetPVPChallengeList.aspx", OnGetMatchList,
            new List<string>() { "pt", "at", "ap" },
            new List<object>() { 0, conf.ArenaType, conf.ArenaPhase }
        );
    }

    /// <summary>
    /// Stores the challengers and tries to size the list. It then overwrites the cached own info
    /// with this reply's OwnInfo block before redrawing the header.
    /// </summary>
    private void OnGetMatchList(HttpConvert result)
    {
        matches = (PvpFightInfos)result.data;
        TryFreshList();
        myInfo.Rank = matches.OwnInfo.Ranking;
        myInfo.CE = matches.OwnInfo.TotalCombatStrength;
        myInfo.Score = matches.OwnInfo.RemainderIntegral;
        myInfo.VitCurrent = matches.OwnInfo.RemainderToKen;
        myInfo.Name = matches.OwnInfo.NickeName;
        myInfo.Head = matches.OwnInfo.HeadIcon;
        FreshBase();
    }

    /// <summary>
    /// Sizes the challenger list only when both the challengers and the reward table have arrived,
    /// since each row reads its reward from myReward. Both callbacks call this, so the list fills
    /// whichever reply comes last. Default-valued fields mean not yet loaded.
    /// </summary>
    private void TryFreshList()
    {
        if (!this.matches.Equals(default(PvpFightInfos)))
        {
            if (!myReward.Equals(default(PvpRankRewardItems)))
            {
                select_list.numItems = FishingUtility.GetListCount<PvpFightInfo>(matches.ChallengeList);
            }
        }
    }

    /// <summary>
    /// Reloads everything on each show: own info, the ranking-type-0 reward table and the player's
    /// own batteries (no user id is passed). Selection is reset to -1 and every row deselected, so
    /// an earlier choice does not carry over.
    /// </summary>
    protected override void OnShowExec()
    {
        base.OnShowExec();
        curSelectIndex = -1;
        Singleton<HttpHelper>.Instance.CommonRequest<ContestInfo>("InterfaceQpApi/ProvingGrounds/MyInfo.aspx", OnGetMyInfo);
        Singleton<HttpHelper>.Instance.CommonRequest<PvpRankRewardItems>("InterfaceQpApi/ProvingGrounds/AwardConfig.aspx", OnGetRewardInfo,
            new List<string>() { "pvptypes", "arenatype", "rankingtype" },
            new List<object>() { 0, 0, 0 }
        );
        Singleton<HttpHelper>.Instance.CommonRequest<List<PvpBatteryInfo>>("InterfaceQpApi/GetPVPBatteryInfo.aspx", OnGetBatteryInfo,
            new List<string>() { "pt", "at", "ap" },
            new List<object>() { 0, 0, Singleton<AllPvpConfig>.Instance.Tournament.CompetitionConfig[0].ArenaPhase }
        );
        Singleton<GameEventManager>.Instance.Register<CMD_GP_UserAttrUpdate>(OnUserAttrUpdate);
        for (var i = 0; i < select_list.numChildren; i++)
        {
            select_list.GetChildAt(i).asButton.selected = false;
        }
    }

    /// <summary>
    /// Stores the reward table and retries both the prize list and the challenger list, which each
    /// wait for it.
    /// </summary>
    private void OnGetRewardInfo(HttpConvert result)
    {
        myReward = (PvpRankRewardItems)result.data;
        UpdateRewards();
        TryFreshList();
    }

    private void OnGetBatteryInfo(HttpConvert result)
    {
        var data = (List<PvpBatteryInfo>)result.data;
        var adata = new List<PvpBatteryInfo>();
        // Entries with BatteryID 0 are dropped; the counts shown below are of the remaining
        // batteries.
        for (var j = 0; j < data.Count; j++)
        {
            if (data[j].BatteryID != 0)
            {
                adata.Add (data[j]);
            }
        }

        // The battery endpoint serves both sides. When the first battery belongs to the logged-in
        // user, the list fills the self panel; otherwise it is treated as the selected opponent
        // and enables the fight button. An empty list after filtering out BatteryID 0 names
        // neither side, so it fills nothing.
        if (adata.Count == 0)
        {
            return;
        }
        if (adata[0].UserID == MainUI.LoginMsg.dwUserID)
        {
            self_match_num.text = adata.Count.ToString();
            ShowOtherWa(self_wa_info3, adata);
            ShowOwnWa(self_wa_info1, adata[0]);
            walist_self_model.SetData(adata);
        }
        else
        {
            other_match_num.text = adata.Count.ToString();
            select_tips.visible = false;
            fightButton.grayed = false;
            ShowOtherWa(other_wa_info3, adata);
            ShowOwnWa(other_wa_info1, adata[0]);
            walist_other_model.SetData(adata);
        }
    }

    /// <summary>
    /// Fills the secondary weapon panel from bs[1] only when the side has exactly two batteries;
    /// with one, three or more, the panel stays hidden.
    /// </summary>
    private void ShowOtherWa(WaInfo2 w2, List<PvpBatteryInfo> bs)
    {
        w2.visible = false;
        if (bs.Count == 2)
        {
            w2.visible = true;
            var cannon = LoadTables.GetInstance().GetValue<CannonTable>(bs[1].BatteryID);
            // Quality is the level divided by ten, rounded up: level 20 gives 2, level 21 gives 3,
            // level 0 gives 0.
            var quality = bs[1].Level % 10 == 0 ? (int)(bs[1].Level / 10) : (bs[1].Level / 10 + 1);
            w2.SetData(UIUtility.Instance.GetQualityCannonName(quality, cannon.cannonName, true), $"{bs[1].CE}");
        }
    }

    /// <summary>
    /// Fills the main weapon panel with the cannon name styled by quality and with the battery's
    /// power; quality is rounded up as in ShowOtherWa.
    /// </summary>
    private void ShowOwnWa(WaInfo1 wa, PvpBatteryInfo battery)
    {
        var cannon = LoadTables.GetInstance().GetValue<CannonTable>(battery.BatteryID);
        var quality = battery.Level % 10 == 0 ? (int)(battery.Level / 10) : (battery.Level / 10 + 1);
        wa.SetData(UIUtility.Instance.GetQualityCannonName(quality, cannon.cannonName, true), $"{battery.CE}");
    }

    /// <summary>
    /// Shows the prizes for the player's current rank once both own info and the reward table are
    /// loaded; a null reward list leaves the prize list empty.
    /// </summary>
    private void UpdateRewards()
    {
        if (!myInfo.Equals(default(ContestInfo)))
        {
            if (!myReward.Equals(default(PvpRankRewardItems)))
            {
                curReward = myReward.GetReward(myInfo.Rank);
                prize_list.numItems = curReward?.Count ?? 0;
            }
        }
    }

    /// <summary>
    /// Reads curReward, which UpdateRewards sets before sizing the list.
    /// </summary>
    private void OnPrizeRenderer(int index, GObject item)
    {
        ((PvpRewardItem)item).SetData(curReward[index].PropId, curReward[index].Count);
    }

    /// <summary>
    /// Only stamina updates are handled: the packed value is split, the stamina text refreshed and
    /// the countdown restarted.
    /// </summary>
    private void OnUserAttrUpdate(CMD_GP_UserAttrUpdate update)
    {
        if (update.attrType_Enum == (uint)UpdateAttrType.VitReckoner)
        {
            var vr = this.CalVitVar(update.llValue);
            myInfo.VitCurrent = (int)vr[0];
            myInfo.VitRecTime = vr[1];        
            this.fight_num.text = $"{myInfo.VitCurrent}/{myInfo.VitMax}";
            this.VitRestoreTimerInit();
        }
    }

    /// <summary>
    /// Restarts the one-second timer with fresh countdowns. selectId becomes the seconds left until
    /// GetAwardTime. The next stamina point is due VitRecInterval minutes after VitRecTime: with
    /// VitRecTime 1000, interval 5 and a current time of 1100, the remaining time is 1000 + 300 -
    /// 1100 = 200 seconds.
    /// </summary>
    private void VitRestoreTimerInit()
    {        
        // 领取倒计时         
        this.selectId = (int)(this.myInfo.GetAwardTime - HttpHelper.GetTimeSpanOfSeconds());
        this.vitRecTime = this.myInfo.VitRecTime;
        this.vitRecTime += myInfo.VitRecInterval * 60;
        // The current time is shifted by RingMainUI.TimeDiff minus one second before subtracting;
        // the same remaining seconds go to renderIndex and to Main.fDownTimes, which
        // FreshRecoverTimer shows.
        this.renderIndex = (int)(this.vitRecTime - ConvertDateTimeToInt(DateTime.Now.ToLocalTime().AddSeconds(RingMainUI.TimeDiff -1)));
        Main.fDownTimes = this.vitRecTime - ConvertDateTimeToInt(DateTime.Now.ToLocalTime().AddSeconds(RingMainUI.TimeDiff -1));
        // Removing first stops repeated calls, from OnGetMyInfo and stamina events, from stacking
        // timers; a repeat count of 0 keeps it firing every second until removed.
        Timers.inst.Remove(this.Timer);      
        Timers.inst.Add(1, 0, this.Timer);        
        this.vitRDTimerOn = true;
    }

    /// <summary>
    /// 将c# DateTime时间格式转换为Unix时间戳格式
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static long ConvertDateTimeToInt(System.DateTime time)
    {
        // Seconds since the Unix epoch taken as local time: ticks are 100 ns, so dividing the tick
        // difference by 10,000,000 gives whole seconds.
        DateTime unixEpoch = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
        long t = (time.Ticks - unixEpoch.Ticks) / 10000000;
        return t;
    }

    /// <summary>
    /// Splits a packed decimal value: the lowest eight digits are the current stamina and the next
    /// ten digits the recovery time. For 12345600000003 the result is stamina 3 and time 123456.
    /// </summary>
    private long[] CalVitVar(long calVal)
    {
        var vitCurrent = calVal % (long)100000000L;
        var temper = calVal / (long)100000000L;
        var vitRecTime1 = (long)(temper % (long)10000000000L);
        var param = new long[2] { vitCurrent, vitRecTime1 };
        return param;
    }

    /// <summary>
    /// Clears the opponent selection: disables fighting, hides the opponent panels, empties the
    /// opponent battery list and deselects every row.
    /// </summary>
    public void PvpRestoreInfo()
    {
        canStartFight = false;
        fightButton.grayed = true;
        other_info.visible = false;
        other_wa_info1.visible = false;
        other_wa_info2.visible = false;
        other_wa_info3.visible = false;
        walist_other_model.SetData(null);
        curSelectIndex = 0;
        for (var i = 0; i < select_list.numChildren; i++)
        {
            select_list.GetChildAt(i).asButton.selected = false;
        }
    }

    /// <summary>
    /// Resets the opponent side when the form is left; zeroing curSelectData.UserID blocks
    /// StartFightHandler until a new challenger is picked.
    /// </summary>
    protected override void OnBackExec()
    {
        other_info.visible = other_wa_info1_node.visible = false;
        self_wa_info3.visible = other_wa_info3.visible = false;
        fightButton.grayed = true;
        other_match_num.text = "?";
        curSelectData.UserID = 0;
        select_tips.visible = true;
        walist_other_model.SetData(null);
    }

    /// <summary>
    /// Own info drives the rest of the load chain: it draws the header, retries the prize list,
    /// requests challengers for the first competition config and restarts the countdown timer.
    /// </summary>
    private void OnGetMyInfo(HttpConvert result)
    {
        myInfo = (ContestInfo)result.data;
        FreshBase();
        UpdateRewards();
        CompetitionConfig conf;
        {
            var item = Singleton<AllPvpConfig>.Instance;
            conf = item.Tournament.CompetitionConfig[0];
        }
        GetMatchList(conf);
        VitRestoreTimerInit();
    }

    private void FreshBase()
    {
        jifen_num.text = myInfo.Score.ToString();
        name1.text = myInfo.Name;
        rank_num1.text = myInfo.Rank.ToString();
        zhong_zhanli_num1.text = myInfo.CE.ToString();
        fight_num.text = $"{myInfo.VitCurrent}/{myInfo.VitMax}";
    }

    /// <summary>
    /// 体力数字倒计时
    /// </summary>
    /// <param name="param"></param>
    private void Timer(object param)
    {
        // selectId is shown and then decremented, so it falls by one each tick.
        time.text = FishingUtility.GetCountDown(selectId--);
        FreshRecoverTimer();
    }

    /// <summary>
    /// 体力恢复倒计时
    /// </summary>
    private void FreshRecoverTimer()
    {
        // 当前资源小于上限,才开启计时
        if (myInfo.VitCurrent < myInfo.VitMax)
        {            
            if (vitRDTimerOn)
            {
                if (myInfo.VitRecInterval > 0)
                {
                    // Once the countdown reaches zero the flag is cleared, so later ticks leave
                    // the text at its last value until VitRestoreTimerInit runs again.
                    if (Main.fDownTimes <= 0)
                    {
                        vitRDTimerOn = false;
                    }                         
                    fight_time.text = FishingUtility.GetCountDown((int)Main.fDownTimes);
                    full_tip_icon.visible = false;
                }
                else
                {
                    Debug.LogError("myInfo.VitRecInterval 为0 （找web）");
                }
            }            
        }
        else
        {
            // At or above the cap, the countdown text is cleared and the full marker shown.
            fight_time.text = string.Empty;
            full_tip_icon.visible = true;            
        }
    }

    private void ReturnClickHandler(EventContext context)
    {
        // Stops the per-frame drag check before the form closes.
        Timers.inst.Remove(TimerCheckDrageTop);
        UIManager.Instance.CloseOrReturnUIForms("ContestMainUI");
    }
    private void RankClickHanler(EventContext context)
    {
        UIManager.Instance.ShowUIForms("ContestRankUI", 0);
    }

    private void ReportClickHandler(EventContext context)
    {
        UIManager.Instance.ShowUIForms("PvpResultUI", 0);
    }

    private void ContestShopClickHandler(EventContext context)
    {
        UIManager.Instance.ShowUIForms("RingShop", 7);
    }

    /// <summary>
    /// Asks whether one extra fight count can be bought. If so, a quantity dialog opens with the
    /// price and the allowed maximum; otherwise a string-table message is shown.
    /// </summary>
    private void AddNumClickHandler(EventContext context)
    {
        Singleton<HttpHelper>.Instance.CommonRequest<CheckBuyPvpCount>("InterfaceQpApi/ProvingGrounds/CheckBuyCECount.aspx",
            OnCheckBuyResult,
            new List<string>() { "type", "count" },
            new List<object>() { 1, 1 }
        );

        void OnCheckBuyResult(HttpConvert result)
        {
            var data = (CheckBuyPvpCount)result.data;
            if (data.CanBuy == 1)
            {
                UIManager.Instance.ShowUIForms("BuyNumTipsUI", new BuyCountInfo
                {
                    tips = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(330).msg, LoadTables.GetInstance().GetValue<Game_StringTable>(328).msg),
                    moneyType = 3,
                    price = data.Price,
                    maxCount = data.BuyCount,
                    confirmCallback = BuyConfirmCallback,
                    countChangeCallback = CalcNeedMoney,
                });
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(338).msg);
            }
        }
    }

    /// <summary>
    /// Buys the chosen count; OnGetBuyResult then takes the stamina total from the reply.
    /// </summary>
    private void BuyConfirmCallback(int count)
    {
        Singleton<HttpHelper>.Instance.CommonRequest<BuyContestCount>("InterfaceQpApi/ProvingGrounds/BuyCECount.aspx", OnGetBuyResult,
            new List<string>() { "type", "count" },
            new List<object>() { "1", count }
        );
    }

    /// <summary>
    /// Called when the dialog's count changes: checks that count again and shows its price, or
    /// closes the dialog when the reply says it can no longer be bought.
    /// </summary>
    private void CalcNeedMoney(GTextField tips, int count)
    {
        Singleton<HttpHelper>.Instance.CommonRequest<CheckBuyPvpCount>("InterfaceQpApi/ProvingGrounds/CheckBuyCECount.aspx", OnCheckPriceResult,
            new List<string>() { "type", "count" },
            new List<object>() { 1, count }
        );

        void OnCheckPriceResult(HttpConvert result)
        {
            var data = (CheckBuyPvpCount)result.data;
            if (data.CanBuy == 1)
            {
                tips.text = data.Price.ToString();
            }
            else
            {
                UIManager.Instance.CloseOrReturnUIForms("BuyNumTipsUI");
            }
        }
    }

    private void OnGetBuyResult(HttpConvert result)
    {
        var data = (BuyContestCount)result.data;
        myInfo.VitCurrent = data.CurrentCount;
        fight_num.text = $"{myInfo.VitCurrent}/{myInfo.VitMax}";
    }

    private static void InfoClickHandler()
    {
        UIManager.Instance.ShowUIForms("ContestDesc");
    }

    /// <summary>
    /// Opens the loading form with own info, the chosen opponent and the challenge reply.
    /// </summary>
    private void OnStart(HttpConvert result)
    {
        UIManager.Instance.ShowUIForms("leitai_loading", 0,myInfo,curSelectData, (RingStartChallenges)result.data);
    }

    /// <summary>
    /// Clears the selection and reloads own info, which in turn reloads the challengers and
    /// restarts the timer.
    /// </summary>
    private void OnRefreshCE(HttpConvert result)
    {
        this.PvpRestoreInfo();
        Singleton<HttpHelper>.Instance.CommonRequest<ContestInfo>("InterfaceQpApi/ProvingGrounds/MyInfo.aspx", OnGetMyInfo);
    }
}
