/*
 * Shows the guild-battle honour screen: the top three entries for one period, the reward lists for
 * that period, a countdown or status line for the match day, and the join and fight buttons.
 * Showing the form waits briefly and then loads the competition config into CgInfo.baseConfig;
 * that response sets the period to the latest one, sets up both buttons, loads rewards and the
 * honour roll, and starts a one-second timer. The arrow buttons move the period between 1 and the
 * latest one and reload both lists for it. The shared config must be loaded before the arrows,
 * buttons or timer read it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

public class ClubMatchHonour : BaseUIForm
{
    private static ClubMatchHonour instance;
    /// <summary>
    /// Lazily created single form. It is built with new rather than found in a scene, and its mode
    /// is set to Normal on first access.
    /// </summary>
    public static ClubMatchHonour Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ClubMatchHonour();
                instance.FormMode = UIFormMode.Normal;
            }
            return instance;
        }
    }

    GList list1;
    GList list2;
    GList list3;
    GButton btnLeft;
    GButton btnRight;
    GTextField timeText;
    GTextField title;

    GObject no_rank;
    /// <summary>
    /// Fixed three slots named rank1 to rank3, filled in order by ShowHonourRoll.
    /// </summary>
    ClubHonourItem[] memberItem = new ClubHonourItem[3];

    /// <summary>
    /// Period being viewed. It starts at 1 and is set to the latest period, ArenaPhase, when the
    /// config arrives.
    /// </summary>
    int curPeriod = 1;

    GButton bt_join;
    GButton bt_fight;
    /// <summary>
    /// Seconds left until the match starts. It is seeded on the first tick after each show and then
    /// counts down once per tick.
    /// </summary>
    int CountDown;

    /// <summary>
    /// Set again on every show so the next tick reseeds CountDown from the clock instead of
    /// continuing an older value.
    /// </summary>
    bool isFirstlyOpen = true;

    /// <summary>
    /// Indexed by ArenaWeekDay minus one, so 1 means Monday and 7 means Sunday.
    /// </summary>
    string[] weekDayNames = new string[7] { "周一", "周二", "周三", "周四", "周五", "周六", "周日" };

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("pvpPackage", "gvg_honour").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        no_rank = contentPane.GetChild("no_rank");

        // Slot i takes child "rank" + (i + 1), giving rank1, rank2 and rank3.
        for (int i = 0; i < memberItem.Length; i++)
        {
            memberItem[i] = (ClubHonourItem)contentPane.GetChild("rank" + (1 + i));
        }

        list1 = contentPane.GetChild("all_prizeList").asList;
        list2 = contentPane.GetChild("parts_prizeList").asList;
        list3 = contentPane.GetChild("mine_prizeList").asList;

        btnLeft = contentPane.GetChild("btnLeft").asButton;
        btnRight = contentPane.GetChild("btnRight").asButton;

        bt_join = contentPane.GetChild("bt_join").asButton;

        btnLeft.onClick.Set(OnClickLeft);
        btnRight.onClick.Set(OnClickRight);

        timeText = contentPane.GetChild("time").asTextField;
        timeText.text = string.Empty;

        title = contentPane.GetChild("title").asTextField;

        contentPane.GetChild("bt_rank").asButton.onClick.Set(() => { UIManager.Instance.ShowUIForms("gvg_ranklist"); });
        contentPane.GetChild("bt_gift").asButton.onClick.Set(() => {
            // The guild check runs at click time, so a change in membership after the form opened
            // is still respected.
            if (MainUI.Instance.isJoinGuild)
            {
                UIManager.Instance.ShowUIForms("gvg_reward");
            }
            else
            {
                TipsBox.Instance.ShowTipsBox("您未加入帮会，无法领奖");
            }
        });
        contentPane.GetChild("bt_info").asButton.onClick.Set(() => { UIManager.Instance.ShowUIForms("gvg_help"); });

        bt_fight = contentPane.GetChild("bt_fight").asButton;

        contentPane.GetChild("return").asButton.onClick.Set(() => { UIManager.Instance.CloseOrReturnUIForms("gvg_honour"); });
    }

    private void ShowPreviousPeriod()
    {
        // Period 1 is the lower bound. When it is reached, nothing is requested and the title is
        // unchanged.
        if (curPeriod > 1)
        {
            curPeriod--;
            title.text = string.Format("公会争霸第{0}期荣誉榜", curPeriod);
            RequestRewardList();
            RequestHonourRoll();
            RefreshArrowButtons();
        }
    }

    private void ShowNextPeriod()
    {
        // The upper bound is the latest period from the loaded config, so this needs
        // CgInfo.baseConfig to be set.
        if (curPeriod < CgInfo.baseConfig.CompetitionConfig[0].ArenaPhase)
        {
            curPeriod++;
            title.text = string.Format("公会争霸第{0}期荣誉榜", curPeriod);
            RequestRewardList();
            RequestHonourRoll();
            RefreshArrowButtons();
        }
    }

    private void RefreshArrowButtons()
    {
        // The check for the latest period runs before the check for period 1. The left arrow is
        // hidden only on period 1, and the right arrow only on the latest period.
        if (curPeriod == CgInfo.baseConfig.CompetitionConfig[0].ArenaPhase)
        {
            btnLeft.visible = true;
            btnRight.visible = false;
        }
        else if (curPeriod == 1)
        {
            btnLeft.visible = false;
            btnRight.visible = true;
        }
        else
        {
            btnLeft.visible = true;
            btnRight.visible = true;
        }
    }

    protected override void OnFormShown()
    {
        base.OnFormShown();
        isFirstlyOpen = true;
        // The config request runs 0.1 seconds after the form is shown, not during OnFormShown
        // itself.
        EntityManager.SetDelay(0.1f, OnOpenDelayed);
    }

    protected override void OnFormHidden()
    {
        base.OnFormHidden();
        // Stops the repeating countdown so it doesn't keep writing to the text while the form is
        // hidden.
        Timers.inst.Remove(OnCountDownTick);
    }

    protected override void AfterFormHidden()
    {

    }

    private void OnOpenDelayed()
    {
        RequestConfigInfo();
    }

    private void RequestConfigInfo()
    {
        string uid = MainUI.LoginMsg.dwUserID.ToString();
        List<string> paramsName = CgInfo.GetParamList("uid");
        List<string> paramsValue = CgInfo.GetParamList(uid);

        Singleton<HttpHelper>.Instance.RequestSameCommond<honourConfigData>("InterfaceQpApi/TradeUnionCompetition/GetConfigInfo.aspx", response =>
        {
            if (response.code == 0)
            {
                honourConfigData hon = (honourConfigData)response.data;
                // Stored in shared CgInfo state before anything else, because both button setups,
                // the arrow bounds and every timer tick read CgInfo.baseConfig.
                CgInfo.baseConfig = hon;

                SetupFightButton();
                SetupJoinButton();

                // Opening always jumps to the latest period, whatever period was being viewed
                // before.
                curPeriod = hon.CompetitionConfig[0].ArenaPhase;

                // With a single period there is nothing to browse, so both arrows are hidden.
                // Above 1, only the left arrow is shown, because the view starts at the latest
                // period.
                if (curPeriod == 1)
                {
                    btnLeft.visible = false;
                    btnRight.visible = false;
                }

                if (curPeriod > 1)
                {
                    btnLeft.visible = true;
                    btnRight.visible = false;
                }

                title.text = string.Format("公会争霸第{0}期荣誉榜", curPeriod);

                RequestRewardList();
                RequestHonourRoll();


                // Remove before adding so that reopening the screen never stacks a second
                // repeating timer. The first tick fires 1 second after the config arrives.
                Timers.inst.Remove(OnCountDownTick);
                Timers.inst.Add(1f, 0, OnCountDownTick);
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(response.msg);
            }
        }, paramsName, paramsValue);
    }

    private void RequestHonourRoll()
    {
        string uid = MainUI.LoginMsg.dwUserID.ToString();
        string ap = curPeriod.ToString();
        string pi = 1.ToString();
        // Requests page 1 with a page size of 3, which matches the three memberItem slots that
        // ShowHonourRoll fills.
        string ps = 3.ToString();

        List<string> paramsName = CgInfo.GetParamList("uid", "ap", "pi", "ps");
        List<string> paramsValue = CgInfo.GetParamList(uid, ap, pi, ps);
        Singleton<HttpHelper>.Instance.RequestSameCommond<clubHonourInfo>("InterfaceQpApi/TradeUnionCompetition/GetHonorRollInfo.aspx", response =>
        {
            if (response.code == 0)
            {
                clubHonourInfo det = (clubHonourInfo)response.data;
                ShowHonourRoll(det);
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(response.msg);
            }
        }, paramsName, paramsValue);
    }

    private void RequestRewardList()
    {
        string uid = MainUI.LoginMsg.dwUserID.ToString();
        string ap = curPeriod.ToString();

        List<string> paramsName = CgInfo.GetParamList("uid", "ap");
        List<string> paramsValue = CgInfo.GetParamList(uid, ap);
        Singleton<HttpHelper>.Instance.RequestSameCommond<gongRewardList>("InterfaceQpApi/TradeUnionCompetition/GetThisTimeRewardInfo.aspx", response =>
        {
            if (response.code == 0)
            {
                gongRewardList det = (gongRewardList)response.data;
                // The same response object is stored under both shared CgInfo fields before it is
                // drawn.
                CgInfo.commRewardList = det;
                CgInfo.curRewardList = det;
                ShowRewardList(det);
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(response.msg);
            }
        }, paramsName, paramsValue);
    }

    private void OnCountDownTick(object param)
    {
        compeConfig ccon = CgInfo.baseConfig.CompetitionConfig[0];
        // The countdown and live status are shown only on the arena weekday. On other days the
        // text shows the weekday and the opening time.
        if (CgInfo.baseConfig.WeekDay == ccon.ArenaWeekDay)
        {
            int nowSeconds = 0;
            int startSeconds = 0;
            int endSeconds = 0;

            // Times are sampled on every tick, so the live and finished messages follow the clock.
            // CountDown is set on the first tick and then drops by one each tick.
            // The local clock is shifted by RingMainUI.TimeDiff minus one second before
            // converting to seconds of the day. The fight button uses the same expression, so
            // both agree on whether the match window is open.
            nowSeconds = FishingUtility.GetTimeNowFromClock(DateTime.Now.ToLocalTime().AddSeconds(RingMainUI.TimeDiff - 1));
            startSeconds = FishingUtility.GetTimeNowFromClock(ccon.OpenTime);
            endSeconds = FishingUtility.GetTimeNowFromClock(ccon.EndTime);

            if (isFirstlyOpen)
            {
                // Example: the match opens at 20:00:00 (72000 s) and the shifted clock reads
                // 19:59:00 (71940 s), so CountDown becomes 60. The next ticks show 60, 59 and so
                // on, one per second.
                CountDown = startSeconds - nowSeconds;
                isFirstlyOpen = false;
            }

            // The bounds are strict. At exactly the start or end second neither status applies,
            // and control falls through to the countdown branch.
            if (nowSeconds - startSeconds > 0 && nowSeconds - endSeconds < 0)
            {
                timeText.text = "正在比赛中...";
            }
            else if (nowSeconds - endSeconds > 0)
            {
                timeText.text = "比赛已结束...";
            }
            else if (CountDown > 0)
            {
                // The value is shown first and then decremented. When it reaches 0, this branch
                // stops updating and the last text stays until the live status takes over.
                timeText.text = FishingUtility.GetCountDown(CountDown--);
            }
        }
        else
        {
              // Each part of the time is zero-padded by hand. For example, ArenaWeekDay 6 with an
              // opening time of 20:05:00 shows the sixth weekday name followed by "20:05:00".
              timeText.text = string.Format("{0}{1}:{2}:{3}",
               weekDayNames[CgInfo.baseConfig.CompetitionConfig[0].ArenaWeekDay - 1],
               ccon.OpenTime.Hour < 10 ? "0" + ccon.OpenTime.Hour : string.Empty + ccon.OpenTime.Hour,
               ccon.OpenTime.Minute < 10 ? "0" + ccon.OpenTime.Minute : string.Empty + ccon.OpenTime.Minute,
               ccon.OpenTime.Second < 10 ? "0" + ccon.OpenTime.Second : string.Empty + ccon.OpenTime.Second);
        }
    }

    private void SetupJoinButton()
    {
        // The click handler checks guild membership when clicked. Set replaces any earlier
        // handler, so running this on each config load does not stack handlers.
        bt_join.onClick.Set(() => {
            if (MainUI.Instance.isJoinGuild)
            {
                UIManager.Instance.ShowUIForms("gvg_member");
            }
            else
            {
                TipsBox.Instance.ShowTipsBox("您未加入帮会，无法参赛");
            }
        });

        // Only MemberLevel 2 gets the sign-up label; every other level gets the entrant-list
        // label.
        bt_join.title = CgInfo.baseConfig.ClubUserInfo.MemberLevel == 2 ? "报名参赛" : "参赛列表";
    }

    private void SetupFightButton()
    {
        // This runs only when the config arrives. Later timer ticks do not re-evaluate it, so the
        // button keeps the state it had at load time until the next config request.
        if (CgInfo.baseConfig.WeekDay == CgInfo.baseConfig.CompetitionConfig[0].ArenaWeekDay)
        {
            int nowSeconds = FishingUtility.GetTimeNowFromClock(DateTime.Now.ToLocalTime().AddSeconds(RingMainUI.TimeDiff - 1));
            int startSeconds = FishingUtility.GetTimeNowFromClock(CgInfo.baseConfig.CompetitionConfig[0].OpenTime);
            int endSeconds = FishingUtility.GetTimeNowFromClock(CgInfo.baseConfig.CompetitionConfig[0].EndTime);

            // These are the same strict window bounds that OnCountDownTick uses for the live
            // status. The handler chosen inside depends on guild membership and BattleGroup.
            if (nowSeconds - startSeconds > 0 && nowSeconds - endSeconds < 0)
            {
                bt_fight.grayed = false;
                bt_fight.enabled = true;
                if (MainUI.Instance.isJoinGuild)
                {
                    // BattleGroup 3 gets the not-on-the-list tip, and any other group opens the
                    // selection form.
                    if (CgInfo.baseConfig.ClubUserInfo.BattleGroup == 3)
                    {
                        bt_fight.onClick.Set(() => {
                            TipsBox.Instance.ShowTipsBox("您不在本次公会争霸赛名单内，无法参赛");
                        });
                    }
                    else
                    {
                        bt_fight.onClick.Set(() => {
                            UIManager.Instance.ShowUIForms("gvg_select");
                        });
                    }
                }
                else
                {
                    bt_fight.onClick.Set(() => {
                        TipsBox.Instance.ShowTipsBox("您未加入帮会，无法参赛");
                    });
                }
            }
            else
            {
                // Outside the window the button is greyed and disabled, but any earlier handler is
                // left in place.
                bt_fight.grayed = true;
                bt_fight.enabled = false;
            }
        }
        else
        {
            bt_fight.grayed = true;
            bt_fight.enabled = false;
            // On days without a match the handler is also replaced with a no-op.
            bt_fight.onClick.Set(() => { });
        }
    }

    private void ShowHonourRoll(clubHonourInfo clubHonourInfo)
    {
        // The empty-state marker shows only when the list is empty. All slots are hidden first, so
        // entries from a previously viewed period never remain.
        no_rank.visible = (clubHonourInfo.DataList.Count == 0);

        for (int i = 0; i < 3; i++)
        {
            memberItem[i].visible = false;
        }

        // Entry i goes into slot i, so this relies on the server returning at most three entries,
        // as the request's page size asks.
        for (int i = 0; i < clubHonourInfo.DataList.Count; i++)
        {
            List<EquipmentInfo> equList = new List<EquipmentInfo>();
            equList.Clear();
            for (int j = 0; j < clubHonourInfo.DataList[i].Equipments.Count; j++)
            {
                // Only the equipment ID is copied into each EquipmentInfo passed to the slot.
                EquipmentInfo info = new EquipmentInfo();
                info.EquipmentId = (int)clubHonourInfo.DataList[i].Equipments[j].ID;
                equList.Add(info);
            }

            memberItem[i].visible = true;
            // The logo resource name is built as "club_icon0" followed by the logo ID. For
            // example, logo 3 becomes "club_icon03".
            memberItem[i].SetData(clubHonourInfo.DataList[i].HeadIcon, clubHonourInfo.DataList[i].TradeUnionName, clubHonourInfo.DataList[i].NickeName, "club_icon0" + clubHonourInfo.DataList[i].TradeUnionLogoID, equList);
        }
    }

    private void ShowRewardList(gongRewardList grl)
    {
        List<int> itemList = new List<int>();
        List<int> itemList1 = new List<int>();
        List<int> itemList2 = new List<int>();
        List<int> itemList3 = new List<int>();
        List<int> itemList4 = new List<int>();
        List<int> itemList5 = new List<int>();

        itemList.Clear();
        itemList1.Clear();
        itemList2.Clear();
        itemList3.Clear();
        itemList4.Clear();
        itemList5.Clear();

        // A null ItemDetail leaves its list empty, so the matching UI list gets zero items instead
        // of failing.
        if (grl.Everybody.ItemDetail != null)
        {
            itemList = CgInfo.GetPropID(grl.Everybody.ItemDetail);
        }

        if (grl.Peak.ItemDetail != null)
        {
            itemList2 = CgInfo.GetPropID(grl.Peak.ItemDetail);
        }

        if (grl.Fierce.ItemDetail != null)
        {
            itemList3 = CgInfo.GetPropID(grl.Fierce.ItemDetail);
        }

        if (grl.Hero.ItemDetail != null)
        {
            itemList4 = CgInfo.GetPropID(grl.Hero.ItemDetail);
        }

        if (grl.Personal.ItemDetail != null)
        {
            itemList5 = CgInfo.GetPropID(grl.Personal.ItemDetail);
        }

        // itemList1 gathers the Peak, Fierce and Hero items in that order.
        for (int i = 0; i < itemList2.Count; i++)
        {
            itemList1.Add(itemList2[i]);
        }

        for (int i = 0; i < itemList3.Count; i++)
        {
            itemList1.Add(itemList3[i]);
        }

        for (int i = 0; i < itemList4.Count; i++)
        {
            itemList1.Add(itemList4[i]);
        }

        // The lists map as follows: Everybody fills list1, Peak fills list2 and Personal fills
        // list3. Setting numItems creates the children that the loops below fill by index.
        list1.numItems = itemList.Count;
        list2.numItems = itemList2.Count;
        list3.numItems = itemList5.Count;

        // Each child is cast to PvpRewardItem and given the item ID at the same index, so child
        // count and list length must match.
        for (int i = 0; i < list1.numChildren; i++)
        {
            (list1.GetChildAt(i) as PvpRewardItem).SetData(itemList[i], 0);
        }

        for (int i = 0; i < list2.numChildren; i++)
        {
            (list2.GetChildAt(i) as PvpRewardItem).SetData(itemList2[i], 0);
        }

        for (int i = 0; i < list3.numChildren; i++)
        {
            (list3.GetChildAt(i) as PvpRewardItem).SetData(itemList5[i], 0);
        }
    }

    private void OnClickLeft()
    {
        ShowPreviousPeriod();
    }

    private void OnClickRight()
    {
        ShowNextPeriod();
    }
}
