using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using FairyGUI;
using Xunit;
using static TestGame;

/// <summary>
/// The activity, task, lottery, rank and match screens, logged in as the account test.
/// </summary>
public class EventsTests : IDisposable
{
    public EventsTests()
    {
        Reset();
        Login();
        UIManager.Instance.ShowUIForms("MainUI", true);
        Player.Frames(5);
    }

    public void Dispose()
    {
        LeaveRoom();
    }

    private static bool Shown(string path)
    {
        GObject o = Player.Find(path);
        return o != null && o.visible;
    }

    /// <summary>
    /// The task list puts the claimable task first, its progress held at the target; claiming it
    /// posts the task and its kind, shows the reward and marks the row done.
    /// </summary>
    [Fact]
    public void ATasksRewardIsClaimed()
    {
        Player.Click("MainUI/MainUI/rw");
        Until(() => Text("TaskPanel/task/Content/ItemList/0/playerName") != null);
        string row = "TaskPanel/task/Content/ItemList/0/";
        Assert.Equal("参加1次每日赛", Text(row + "playerName"));
        GProgressBar bar = (GProgressBar)Player.Find(row + "progressBar");
        Assert.Equal(1, bar.value);
        Assert.Equal(1, bar.max);
        Assert.True(Shown(row + "take_prize"));
        Assert.False(Shown(row + "go"));
        Assert.Equal("35/100", ((GProgressBar)Player.Find("TaskPanel/task/Content/ItemList/1/progressBar")).value + "/" + ((GProgressBar)Player.Find("TaskPanel/task/Content/ItemList/1/progressBar")).max);
        Assert.True(Shown("TaskPanel/task/Content/ItemList/1/go"));
        Assert.True(Shown("TaskPanel/task/Content/ItemList/3/finish"));

        Player.Click(row + "take_prize");

        Assert.Equal("uid=10001&taskid=103&type=1", Requests("Task/TaskReceiveAward").Last());
        Assert.True(UIManager.Instance.IsShowUIForm("ReceiveRewardPanel"));
    }

    /// <summary>
    /// The seven-day sign-in claims the first unclaimed day by its day number and marks it; a
    /// second press in the same opening sends nothing and closes the popup.
    /// </summary>
    [Fact]
    public void SevenDaySignClaimsOnceThenRefuses()
    {
        Player.Click("MainUI/MainUI/qiri");
        Until(() => Text("SevenDaySign/SevenDaySign/Content/rewardList/1/day") != null);
        Assert.False(Shown("SevenDaySign/SevenDaySign/Content/rewardList/1/get"));

        Player.Click("SevenDaySign/SevenDaySign/Content/button");

        Assert.Equal("uid=10001&day=2", Requests("Activity/ActivityOpenServiceSignIn").Single());
        Assert.True(Shown("SevenDaySign/SevenDaySign/Content/rewardList/1/get"));
        Assert.Equal(Msg(404), Text("SevenDaySign/SevenDaySign/Content/button"));
        Assert.True(UIManager.Instance.IsShowUIForm("ReceiveRewardPanel"));

        Player.Click("SevenDaySign/SevenDaySign/Content/button");
        Until(() => !UIManager.Instance.IsShowUIForm("SevenDaySign"));
        Assert.Single(Requests("Activity/ActivityOpenServiceSignIn"));
        Assert.False(UIManager.Instance.IsShowUIForm("SevenDaySign"));
    }

    /// <summary>
    /// The weekly sign-in marks each day from its state (signed, missed, to come) and claims
    /// today's reward, then shows it and closes.
    /// </summary>
    [Fact]
    public void DailySignShowsTheDaysAndClaimsToday()
    {
        MainUI.Instance.openSign();
        string list = "DailySign/DailySign/Content/dailySignList/";
        Until(() => Text(list + "2/title") != null);
        Assert.Equal("星期一", Text(list + "0/title"));
        Assert.Equal("星期日", Text(list + "6/title"));
        Assert.True(Shown(list + "0/Get"));
        Assert.False(Shown(list + "0/mask"));
        Assert.True(Shown(list + "1/mask"));
        Assert.True(Shown(list + "1/no"));
        Assert.False(Shown(list + "2/mask"));
        Assert.False(Shown(list + "3/mask"));
        Assert.Equal(Msg(103), Text("DailySign/DailySign/Content/sign"));

        Player.Click("DailySign/DailySign/Content/sign");

        Assert.Equal("uid=10001", Requests("UserSignInReceiveRewards").Last());
        Assert.True(UIManager.Instance.IsShowUIForm("ReceiveRewardPanel"));
        Assert.Equal("2000", Text("ReceiveRewardPanel/prize/gift_list/0/prize/count"));
        Until(() => !UIManager.Instance.IsShowUIForm("DailySign"));
        Assert.False(UIManager.Instance.IsShowUIForm("DailySign"));
    }

    /// <summary>
    /// A single draw posts type 1 and shows the gift the server drew; without 400 ingots no draw
    /// is sent and the shop's price of a draw brings the code's tip.
    /// </summary>
    [Fact]
    public void TheLotteryDrawsAndShowsTheResult()
    {
        Player.Click("MainUI/MainUI/gift");
        Until(() => Text("LuckyLottery/LuckDraw/bt_LuckDraw1/quan") == "400元宝");
        Player.Click("LuckyLottery/LuckDraw/bt_LuckDraw1");

        Assert.Equal("uid=10001&type=1", Requests("Activity/ActivityPrizeDraw").Single());
        Until(() => Text("LuckyLotteryResult/gift_get/gift_one/name") != null);
        Assert.Equal("元宝", Text("LuckyLotteryResult/gift_get/gift_one/name"));
        Assert.Equal("100", Text("LuckyLotteryResult/gift_get/gift_one/num"));

        MainUI.LoginMsg.lGameDN = 399;
        Player.Click("LuckyLottery/LuckDraw/bt_LuckDraw1");
        Assert.Single(Requests("Activity/ActivityPrizeDraw"));
        Assert.Equal(Msg(229), Text("TipsBox/TipsBox/tips"));
    }

    /// <summary>
    /// A ten-draw posts type 2 and lays out the ten gifts the server drew.
    /// </summary>
    [Fact]
    public void TheLotteryTenDrawShowsTenGifts()
    {
        Player.Click("MainUI/MainUI/gift");
        Until(() => Text("LuckyLottery/LuckDraw/bt_LuckDraw2/quan") == "4000元宝");
        Player.Click("LuckyLottery/LuckDraw/bt_LuckDraw2");

        Assert.Equal("uid=10001&type=2", Requests("Activity/ActivityPrizeDraw").Single());
        Assert.True(Until(() => ((GList)Player.Find("LuckyLotteryResult/gift_get/gift_list")).numItems == 10));
        Assert.Equal("紫金葫芦", Text("LuckyLotteryResult/gift_get/gift_list/9/name"));
    }

    /// <summary>
    /// The rank lists the first cannon's ranking with the player's own place and the rewards of
    /// its bands.
    /// </summary>
    [Fact]
    public void TheRankLists()
    {
        Player.Click("MainUI/MainUI/rank");
        Until(() => Text("RankList/RankList/Content/ItemList/2/name") != null);

        Assert.StartsWith("uid=10001&cannonid=1&type=1&pi=1&ps=50", Requests("rank/Battery").Last());
        Assert.Equal("渔王", Text("RankList/RankList/Content/ItemList/0/name"));
        Assert.Equal("雷霆 Lv.30", Text("RankList/RankList/Content/ItemList/0/battery"));
        Assert.True(Shown("RankList/RankList/Content/ItemList/0/dz"));
        Assert.Equal("3", Text("RankList/RankList/Content/myRank"));
        Assert.Equal(string.Format(Msg(96), "2-10"), Text("RankList/RankList/Content/rewardList/1/rankText"));
    }

    /// <summary>
    /// The activity tabs leave out the kinds that get none and the events not yet started; the
    /// top-up sign-in tab moves its bar to the first day still to do, whose reward is claimed.
    /// </summary>
    [Fact]
    public void ActivityTabsFollowTheServersDates()
    {
        Player.Click("MainUI/MainUI/ad");
        Until(() => Text("ActivityPanel/ActivityPanel/Content/payList/1/point") != null);
        GList tabs = (GList)Player.Find("ActivityPanel/ActivityPanel/Content/tabList");
        Assert.Equal(new[] { "累计充值", "充值签到", "首充" }, tabs.GetChildren().Select(t => ((GComponent)t).GetChild("title1").text));
        Assert.Equal(150, ((GProgressBar)Player.Find("ActivityPanel/ActivityPanel/Content/payList/1/progress")).value);

        Player.Click("ActivityPanel/ActivityPanel/Content/tabList/1");
        Assert.True(Shown("ActivityPanel/ActivityPanel/Content/paySign"));
        Assert.Equal(25, ((GProgressBar)Player.Find("ActivityPanel/ActivityPanel/Content/bar")).value);

        Player.Click("ActivityPanel/ActivityPanel/Content/signList/1/receive");
        Player.Click("ItemDetailsPanel/tips_goods/Content/get");
        Assert.Equal("uid=10001&day=2", Requests("Activity/ActivityChargeSignInReceiveAward").Single());
        Assert.Equal("20", Text("ReceiveRewardPanel/prize/gift_list/0/prize/count"));
        Assert.True(Shown("ActivityPanel/ActivityPanel/Content/signList/1/Get"));
        Assert.False(Shown("ActivityPanel/ActivityPanel/Content/signList/1/red"));
    }

    /// <summary>
    /// A quick-match task's go opens the match hall (its ModularTypeTable row); the quick room
    /// opens only while its window runs, with the schedule's quick rooms, and signs up. In the
    /// match the standings fill the rank list; return asks first with the match's figures:
    /// continue stays, exit leaves the room.
    /// </summary>
    [Fact]
    public void AQuickMatchFromATaskPlaysWithStandingsAndAsksBeforeLeaving()
    {
        Player.Click("MainUI/MainUI/rw");
        Until(() => Text("TaskPanel/task/Content/ItemList/2/playerName") != null);
        Player.Click("TaskPanel/task/Content/ItemList/2/go");
        Player.Frames(3);
        Assert.Equal(Msg(124), Text("MatchPanel/Match_hall/room_quick/time"));

        Player.Click("MatchPanel/Match_hall/room_quick");
        Assert.Equal("快速赛", Text("QuickMatchPanel/Room_quick/table_quick/0/Scene"));
        Assert.Equal("2000金币", Text("QuickMatchPanel/Room_quick/table_quick/0/Num_ticket"));
        Player.Click("QuickMatchPanel/Room_quick/table_quick/0/play");
        PickCannons();
        Until(() => Shown("FishingBattleUI/game_ui/bt_rank"));
        Player.Click("FishingBattleUI/game_ui/bt_rank");
        Assert.Equal("测试玩家", Text("FishingBattleUI/game_ui/match_rank/ItemList/0/name"));

        Player.Click("FishingBattleUI/game_ui/return");
        Assert.Equal("1", Text("ExitMatchResultPanel/End_Result/time"));
        Player.Click("ExitMatchResultPanel/End_Result/bt_ontinue");
        Player.Frames(5);
        Assert.False(Logged("game leave"));
        Player.Click("FishingBattleUI/game_ui/return");
        Player.Click("ExitMatchResultPanel/End_Result/bt_out");
        Assert.True(Until(() => Logged("game leave 10001")));
        Assert.False(UIManager.Instance.IsShowUIForm("FishingBattleUI"));
    }

    /// <summary>
    /// On a phone whose date separator is not "/" (de-DE) the match hall still shows the quick
    /// match running, and its daily match opens the daily rooms.
    /// </summary>
    [Fact]
    public void TheMatchTimesWorkUnderACultureWithAnotherDateSeparator()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            UIManager.Instance.ShowUIForms("MatchPanel");
            Player.Frames(3);
            Assert.Equal(Msg(124), Text("MatchPanel/Match_hall/room_quick/time"));

            Player.Click("MatchPanel/Match_hall/room_everyday");
            Player.Frames(3);
            Assert.Equal("每日赛", Text("DailyMatchPanel/Room_DayRace/table_day/0/Scene"));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    /// <summary>
    /// While cannon 2 is locked (player2's RealTimeData) the daily match tells how to unlock it,
    /// and its go opens the module of TriggerUnlockTable's row: the cannons' training.
    /// </summary>
    [Fact]
    public void TheLockedDailyMatchGoesToTheModuleItsRowNames()
    {
        UIManager.Instance.CleanUIForms();
        MainUI.LoginMsg.dwUserID = 10002;
        UIManager.Instance.ShowUIForms("MainUI", true);
        Player.Click("MainUI/MainUI/mode02");
        Assert.Equal("解锁2号炮台后开启每日赛", Text("TipsBox/TipsBox/tips"));

        // The training opens as the test account: opened as player2 it would unlock player2's
        // ready cannon on the server, which EquipTests' unlock needs.
        MainUI.LoginMsg.dwUserID = 10001;
        Player.Click("TipsBox/TipsBox/ok");

        Assert.True(UIManager.Instance.IsShowUIForm("HLTrain"));
        Assert.False(UIManager.Instance.IsShowUIForm(UIName.DailyMatchPanel));
    }

    /// <summary>
    /// The daily match opens from the lobby once unlocked (cannon 2, the account's RealTimeData);
    /// a daily room shows its group's ranking rewards and signs up on the lobby link once a cannon
    /// is picked, the lobby enters its room, the score panel follows the catches, and when the
    /// room's time (MatchConfigTable) ends the end screen shows the player's row with that score.
    /// </summary>
    [Fact]
    public void ADailyMatchSignsUpAndEndsWithTheStandings()
    {
        List<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM> entered = new List<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>();
        Singleton<GameEventManager>.Instance.Register<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>(entered.Add);
        long score = 0;
        Singleton<GameEventManager>.Instance.Register<CMD_S_BulletCatchFish>(c => score += c.fishInfo.Sum(x => x.fish_score));
        Player.Click("MainUI/MainUI/mode02");
        Player.Frames(3);
        string room = "DailyMatchPanel/Room_DayRace/table_day/0/";
        Assert.Equal("每日赛", Text(room + "Scene"));
        Assert.Equal("500元宝", Text(room + "Num"));
        Assert.Equal(Msg(193), Text(room + "play"));
        Player.Click(room + "rankings");
        Assert.Equal("第2-10名", Text("MatchRankPanel/rank_reward/Content/ItemList/1/rank"));
        Assert.Equal("元宝x100 金币x20000", Text("MatchRankPanel/rank_reward/Content/ItemList/1/prize"));

        Player.Click(room + "play");
        PickCannons();
        Until(() => entered.Count > 0);
        Assert.True(Logged("lobby signup 24401"));
        Assert.Equal(24401, entered.Single().GroupID);

        // A few shots at the highest fish in view (the cannon turns within the upper half), until
        // one is caught; then the room's 30 s run out.
        for (int i = 0; i < 1000 && score == 0; i++)
        {
            FishProp fish = SingletonListMgr<FishProp>.Instance.GetList().Where(f => f.isAlive && f.checkRendering.isInView).OrderByDescending(f => f.fishGo.transform.position.y).FirstOrDefault();
            if (fish != null)
            {
                UnityEngine.Vector3 at = UnityEngine.Camera.main.WorldToScreenPoint(fish.fishGo.transform.position);
                Player.Touch(at.x, UnityEngine.Screen.height - at.y, 1);
            }
            Player.Frames(9);
        }
        Until(() => Text("FishingBattleUI/game_ui/jifen/jf_num") == score.ToString());
        Assert.Equal(score.ToString(), Text("FishingBattleUI/game_ui/jifen/jf_num"));
        for (int i = 0; i < 40 && !UIManager.Instance.IsShowUIForm(UIName.EndMatchResultPanel); i++)
        {
            Until(() => UIManager.Instance.IsShowUIForm(UIName.EndMatchResultPanel));
        }

        Assert.True(score > 0);
        string first = "EndMatchResultPanel/End_matchResult/rankList/0/";
        Assert.True(Shown(first + "self"));
        Assert.Equal(score.ToString(), Text(first + "self_num"));
    }

    /// <summary>
    /// The end screen lists the standings by rank, leaving out the unranked, with the player's own
    /// row in its own fields and the top three as icons.
    /// </summary>
    [Fact]
    public void TheEndScreenShowsTheStandings()
    {
        ByteBuffer packet = new ByteBuffer();
        packet.writeBytes(BitConverter.GetBytes(3));
        foreach (var (chair, score, rank, name) in new[] { (2, 500u, 2, "玩家二"), (1, 900u, 1, "测试玩家"), (3, 0u, -1, "离开") })
        {
            packet.writeUInt16((ushort)chair);
            packet.writeBytes(BitConverter.GetBytes(score));
            packet.writeBytes(BitConverter.GetBytes(rank));
            byte[] text = new byte[32];
            Encoding.UTF8.GetBytes(name).CopyTo(text, 0);
            packet.writeBytes(text);
        }
        CMD_S_MATCH_QUICK_END_NTF end = new CMD_S_MATCH_QUICK_END_NTF();
        end.FromByteBuffer(new ByteBuffer(packet.ToArray()));
        BulletCount.MyUniqueChairID = 1;

        UIManager.Instance.ShowUIForms(UIName.EndMatchResultPanel, end);

        GList list = (GList)Player.Find("EndMatchResultPanel/End_matchResult/rankList");
        Assert.Equal(2, list.numItems);
        string first = "EndMatchResultPanel/End_matchResult/rankList/0/";
        Assert.True(Shown(first + "self"));
        Assert.False(Shown(first + "name"));
        Assert.Equal("900", Text(first + "self_num"));
        Assert.Equal("ui://HuluUi/no1", ((GLoader)Player.Find(first + "rank1_3")).url);
        Assert.Equal("玩家二", Text("EndMatchResultPanel/End_matchResult/rankList/1/name"));
    }

    /// <summary>
    /// The result popup during a match shows its score and rank and offers exit or continue; at
    /// the match's end only close.
    /// </summary>
    [Fact]
    public void TheMatchResultPopupShowsTheScoring()
    {
        UIManager.Instance.ShowUIForms(UIName.ExitMatchResultPanel, new MatchCalculate { score = 120, historyMaxScore = 300, upgradeRank = 8, rank = 5, isEnd = false });
        Assert.Equal("120", Text("ExitMatchResultPanel/End_Result/This integral"));
        Assert.Equal("300", Text("ExitMatchResultPanel/End_Result/Total integral"));
        Assert.Equal("5", Text("ExitMatchResultPanel/End_Result/time"));
        Assert.True(Shown("ExitMatchResultPanel/End_Result/bt_ontinue"));
        Assert.False(Shown("ExitMatchResultPanel/End_Result/bt_close"));

        Player.Click("ExitMatchResultPanel/End_Result/bt_ontinue");
        Until(() => !UIManager.Instance.IsShowUIForm(UIName.ExitMatchResultPanel));
        UIManager.Instance.ShowUIForms(UIName.ExitMatchResultPanel, new MatchCalculate { isEnd = true });
        Assert.True(Shown("ExitMatchResultPanel/End_Result/bt_close"));
        Assert.False(Shown("ExitMatchResultPanel/End_Result/bt_out"));
    }
}
