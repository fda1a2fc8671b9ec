using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using Xunit;
using static TestGame;

public class ChapterTests : IDisposable
{
    public ChapterTests()
    {
        Reset();
        MainUI.LoginMsg = new CMD_GP_LogonSuccess { dwUserID = 10001, lGameGold = 100000, lGoldIngots = 500, lGameHP = 100, szNickname = "测试玩家" };
        GuideDialogueUI.ClearGuideLayer();
    }

    /// <summary>
    /// The guide's shared state back as a finished guide has it.
    /// </summary>
    public void Dispose()
    {
        GuideDialogueUI.ClearGuideLayer();
        GRoot.inst.touchable = true;
        FishingUtility.guideProgress = 999;
        TriggerGuideUI.maxBulletCount = 0;
        TriggerGuideUI.bulletCount = 0;
        GuideFiredBullets.canFire = false;
        TriggerGuideUI.prexGuideEnd = null;
        LeaveRoom();
    }

    private static void OpenChapter()
    {
        UIManager.Instance.ShowUIForms("ChapterInfo", null, 0, 0, true);
        Until(() => ((GList)Player.Find("ChapterInfo/ChapterInfo/rewardList")).numItems == 3);
    }

    /// <summary>
    /// The chapter lists its checkpoints from the table with the stars and locks of the role's
    /// gates; a locked one does nothing, one never played opens its opening scene first, and a
    /// cleared one opens its details, from which the battle's room is entered with the cannons
    /// picked. Its targets shot, the game link ends the gate with the stars of the time taken and
    /// its rewards; entered again, a gate end without stars is a failure. Each end leaves the room.
    /// </summary>
    [Fact]
    public void AChapterListsItsCheckpointsEntersOneAndShowsItsEnd()
    {
        Login();
        OpenChapter();

        Assert.Equal(string.Format(Msg(2102), 1), Text("ChapterInfo/ChapterInfo/title"));
        GList points = (GList)Player.Find("ChapterInfo/ChapterInfo/pointList");
        Assert.Equal(5, points.numItems);
        Assert.Equal("第1关", Text("ChapterInfo/ChapterInfo/pointList/0/name"));
        Assert.True(Player.Find("ChapterInfo/ChapterInfo/pointList/0/star3").visible);
        Assert.False(Player.Find("ChapterInfo/ChapterInfo/pointList/1/star3").visible);
        Assert.Equal("ui://ChapterPackage/gate_lock", ((GLoader)Player.Find("ChapterInfo/ChapterInfo/pointList/3/icon")).url);
        // 3 + 2 + 0 stars: the first box (3) is reached, the second (6) not yet.
        Assert.Equal("3/3", Text("ChapterInfo/ChapterInfo/rewardList/0/state"));
        Assert.Equal("5/6", Text("ChapterInfo/ChapterInfo/rewardList/1/state"));

        Player.Click("ChapterInfo/ChapterInfo/pointList/3");
        Assert.False(UIManager.Instance.IsShowUIForm("ChapterDialogue"));
        Player.Click("ChapterInfo/ChapterInfo/pointList/2");
        Assert.True(UIManager.Instance.IsShowUIForm("ChapterDialogue"));
        Player.Click("ChapterDialogue/ChapterDialogue");
        Assert.True(UIManager.Instance.IsShowUIForm("ChapterPanel"));
        Assert.True(Player.Find("ChapterPanel/ChapterPanel/Content/raid").grayed);

        UIManager.Instance.CleanUIForms();
        OpenChapter();
        Player.Click("ChapterInfo/ChapterInfo/pointList/0");
        Until(() => ((GList)Player.Find("ChapterPanel/ChapterPanel/Content/rankList")).numItems == 3);
        Assert.Equal("第1关", Text("ChapterPanel/ChapterPanel/Content/name"));
        Assert.False(Player.Find("ChapterPanel/ChapterPanel/Content/raid").grayed);
        Assert.Equal("海底小王", Text("ChapterPanel/ChapterPanel/Content/rankList/0/name"));

        Player.Click("ChapterPanel/ChapterPanel/Content/start");
        PickCannons();
        Until(() => SingletonListMgr<FishProp>.Instance.GetList().Count > 0);
        Assert.True(Logged("lobby signup 24201"));
        Assert.True(UIManager.Instance.IsShowUIForm("FishingBattleUI"));

        // The gate's ten targets (kind 1, one shot each): the cannon turns within the upper half,
        // so the highest live fish in view is shot each time.
        for (int i = 0; i < 3000 && !UIManager.Instance.IsShowUIForm("CheckoutSuccess"); i++)
        {
            FishProp fish = SingletonListMgr<FishProp>.Instance.GetList().Where(f => f.isAlive && f.checkRendering.isInView).OrderByDescending(f => f.fishGo.transform.position.y).FirstOrDefault();
            if (fish != null)
            {
                UnityEngine.Vector3 at = UnityEngine.Camera.main.WorldToScreenPoint(fish.fishGo.transform.position);
                Player.Touch(at.x, UnityEngine.Screen.height - at.y, 1);
            }
            Player.Frames(9);
        }
        Assert.True(UIManager.Instance.IsShowUIForm("CheckoutSuccess"));
        Assert.Equal("ui://HuluUi/Sign_success", ((GLoader)Player.Find("CheckoutSuccess/ChckoutSuccess/targetList/0/finish")).url);
        Assert.Equal(string.Format(Msg(80), 60), Text("CheckoutSuccess/ChckoutSuccess/targetList/2/text"));
        Assert.Equal("小宝箱", Text("CheckoutSuccess/ChckoutSuccess/goods1/prize/name"));
        Assert.Equal("500", Text("CheckoutSuccess/ChckoutSuccess/goods2/prize/count"));
        Assert.False(Player.Find("CheckoutSuccess/ChckoutSuccess/goods3").visible);
        Assert.True(Until(() => Network.FishNetwork == null));

        Player.Click("CheckoutSuccess/ChckoutSuccess/return");
        Player.Click("ChapterInfo/ChapterInfo/pointList/0");
        Player.Click("ChapterPanel/ChapterPanel/Content/start");
        PickCannons();
        Until(() => SingletonListMgr<FishProp>.Instance.GetList().Count > 0);
        // The gate's time (WinTime1, 180 s) run out: the game link ends it without stars.
        Singleton<GameEventManager>.Instance.Invoke(new CMD_S_UserGateInfos { starlevel = 0, rewardInfos = new RewardInfo[0] });
        Assert.True(UIManager.Instance.IsShowUIForm("CheckoutFailed"));
        Assert.True(Until(() => Network.FishNetwork == null));
        Player.Click("CheckoutFailed/ChckoutFailed/close");
        Assert.True(UIManager.Instance.IsShowUIForm("ChapterInfo"));
    }

    /// <summary>
    /// Back from a won checkpoint the chapter flies the new stars to the next box and then lets
    /// the player touch the map again.
    /// </summary>
    [Fact]
    public void BackFromAWonCheckpointTheNewStarsFlyToTheBox()
    {
        OpenChapter();
        GroupList_GateTable played = LoadTables.GetInstance().GetValue<GroupList_GateTable>(24203);

        UIManager.Instance.ShowUIForms("ChapterInfo", played, 0, 2);
        Until(() => ChapterInfo.Instance.Mask.visible);
        Assert.True(ChapterInfo.Instance.Mask.visible);
        Until(() => !ChapterInfo.Instance.Mask.visible);
        Assert.False(ChapterInfo.Instance.Mask.visible);
    }

    /// <summary>
    /// A three-star checkpoint is swept once: one row of the run's rewards, the same items summed.
    /// </summary>
    [Fact]
    public void ASweepShowsOneRowOfSummedRewards()
    {
        OpenChapter();
        Player.Click("ChapterInfo/ChapterInfo/pointList/0");
        Player.Click("ChapterPanel/ChapterPanel/Content/raid");
        Player.Click("ChapterRaidPanel/clean/Content/clean1");
        Until(() => ((GList)Player.Find("ChapterRaidPanel/clean/Content/cleanlist")).numItems == 1);

        Assert.Equal(string.Format(Msg(180), "1"), Text("ChapterRaidPanel/clean/Content/cleanlist/0/times"));
        Assert.Equal(1, ((GList)Player.Find("ChapterRaidPanel/clean/Content/cleanlist/0/hasItemList")).numItems);
        Assert.Equal("1000", Text("ChapterRaidPanel/clean/Content/cleanlist/0/hasItemList/0/num"));
        Assert.Contains("uid=10001&groupId=24201&count=1", Requests("Gate/ThreeLevelMopUp").Last());
        Until(() => Text("ChapterRaidPanel/clean/Content/clean1") == Msg(206));
    }

    /// <summary>
    /// A ten-sweep shows one row labelled as its ten runs, whatever number of kinds it gave.
    /// </summary>
    [Fact]
    public void ATenSweepsRowIsLabelledAsTenRuns()
    {
        OpenChapter();
        Player.Click("ChapterInfo/ChapterInfo/pointList/0");
        Player.Click("ChapterPanel/ChapterPanel/Content/raid");
        Player.Click("ChapterRaidPanel/clean/Content/clean10");
        Until(() => ((GList)Player.Find("ChapterRaidPanel/clean/Content/cleanlist")).numItems == 1);

        Assert.Equal(string.Format(Msg(180), "1-10"), Text("ChapterRaidPanel/clean/Content/cleanlist/0/times"));
        Assert.Contains("uid=10001&groupId=24201&count=10", Requests("Gate/ThreeLevelMopUp").Last());
        Until(() => Text("ChapterRaidPanel/clean/Content/clean10") == Msg(205));
    }

    /// <summary>
    /// A chapter box is claimed once its stars are reached: the normal claim, then the triple
    /// one; once both are taken it is done and asks nothing more. Below the stars nothing is sent.
    /// </summary>
    [Fact]
    public void AChapterBoxIsClaimedOnceForEachWayAndOnlyWhenReached()
    {
        ChapterRewardInfo info = new ChapterRewardInfo { ChapterId = 1, ChapterType = 1, Condition = 6, Price = 30, Received = "N", ThreeReceived = "N", Gift = new List<Gift> { new Gift { GiftID = 1, GiftNOD = 100 } } };
        ChapterReward box = (ChapterReward)UIPackage.CreateObjectFromURL("ui://ChapterPackage/chapterReward");
        GRoot.inst.AddChild(box);
        try
        {
            box.SetData(5, info);
            Assert.Equal("ui://ChapterPackage/goldbox1", ((GLoader)box.GetChild("icon")).url);
            GButton.Click(box);
            Player.Click("ItemDetailsPanel/tips_goods/Content/get");
            Assert.Empty(Requests("Gate/GateReceiveTreasureBox"));

            box.SetData(7, info);
            Assert.Equal("6/6", box.GetChild("state").text);
            Assert.Equal("ui://ChapterPackage/goldbox2", ((GLoader)box.GetChild("icon")).url);
            GButton.Click(box);
            Player.Click("ItemDetailsPanel/tips_goods/Content/get");
            Assert.Equal("uid=10001&chapterId=1&chapterType=1&condition=6", Requests("Gate/GateReceiveTreasureBox").Single());
            Assert.Equal("Y", info.Received);
            Assert.Equal("ui://ChapterPackage/goldbox2", ((GLoader)box.GetChild("icon")).url);

            GButton.Click(box);
            Player.Click("ItemDetailsPanel/tips_goods/Content/get3");
            Assert.Single(Requests("Gate/TriplePickup"));
            Assert.Equal("ui://ChapterPackage/goldbox3", ((GLoader)box.GetChild("icon")).url);

            GButton.Click(box);
            Player.Click("ItemDetailsPanel/tips_goods/Content/get3");
            Assert.Single(Requests("Gate/TriplePickup"));
        }
        finally
        {
            box.RemoveFromParent();
        }
    }

    /// <summary>
    /// The mountain lists its hills, and its ranking shows the players with their times; the
    /// layer reward is claimed once.
    /// </summary>
    [Fact]
    public void TheMountainListsItsHillsAndRanks()
    {
        MainUI.Instance.hdcyGroupItems.Clear();
        foreach (ushort id in new ushort[] { 24100, 24101 })
        {
            MainUI.Instance.hdcyGroupItems.Add(new MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem { GroupID = id, pk = new MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem.PK { lMinCe = 0, lMaxCe = 100000 } });
        }
        UIManager.Instance.ShowUIForms("MonsterMode");
        Until(() => ((GList)Player.Find("SelectHill/select_huluhill/Content/guanqia_list")).numItems == 2);
        Assert.Equal("20", Text("SelectHill/select_huluhill/Content/guanqia_list/1/paobei_num"));
        Assert.Equal(2, ((GList)Player.Find("SelectHill/select_huluhill/Content/guanqia_list/0/gift_list")).numItems);

        UIManager.Instance.ShowUIForms("ClassicMode");
        Until(() => ClassicMode.Instance.mountainRewardData != null);
        UIManager.Instance.ShowUIForms("MountainRank");
        Until(() => ((GList)Player.Find("MountainRank/mountain_Rank/Content/ItemList")).numItems == 4);
        Assert.Equal("海底小王", Text("MountainRank/mountain_Rank/Content/ItemList/0/playerName"));
        Assert.True(Player.Find("MountainRank/mountain_Rank/Content/ItemList/0/top1").visible);
        Assert.Equal("01:02:05", Text("MountainRank/mountain_Rank/Content/ItemList/0/time_num"));
        Assert.Equal("4", Text("MountainRank/mountain_Rank/Content/ItemList/3/rankText"));

        Player.Click("MountainRank/mountain_Rank/Content/get_gift");
        Assert.True(Player.Find("MountainRank/mountain_Rank/Content/get_gift").grayed);
        Assert.Equal(Msg(106), Text("MountainRank/mountain_Rank/Content/get_gift"));
        int claims = Requests("CalabashFish/ReceiveAward").Count;
        Player.Click("MountainRank/mountain_Rank/Content/get_gift");
        Assert.Equal(claims, Requests("CalabashFish/ReceiveAward").Count);
    }

    /// <summary>
    /// The mountain's layer, started from its screen with the cannons picked: the room's gate info
    /// gives the player's layer, whose waves come from the qcsf tables one after the other. Its
    /// fish shot, the game link ends it won, with the time and the layer's rewards, and "next"
    /// plays the next layer; lost (its time run out), "retry" plays that layer again, and "return"
    /// goes back to the lobby.
    /// </summary>
    [Fact]
    public void AMountainLayerIsPlayedWonLostAndPlayedAgain()
    {
        Login();
        UIManager.Instance.ShowUIForms("MainUI", true);
        Player.Click("MainUI/MainUI/mode01");
        Player.Click("ClassicMode/select_mountain/start");
        PickCannons();
        Until(() => SingletonListMgr<FishProp>.Instance.GetList().Count > 0);
        Assert.True(Logged("lobby signup 24601"));
        Assert.Equal(string.Format(Msg(397), 3), Text("FishingBattleUI/game_ui/checkpoint/Checkpoint"));

        string waves = Log(() => ShootUntil("MountainCheckoutSucess"));
        Assert.Contains("curWaveNeedKill: 1 curGateWave: 2", waves);
        Assert.True(Logged("game mountain layer 3 ends, stars"));
        Assert.Equal(string.Format(Msg(397), 3), Text("MountainCheckoutSucess/end_Success/Checkpoint"));
        Assert.Matches("^[0-9]+$", Text("MountainCheckoutSucess/end_Success/time"));
        Assert.Equal("5000", Text("MountainCheckoutSucess/end_Success/n38/0/num1"));

        Player.Click("MountainCheckoutSucess/end_Success/bt_ontinue");
        Assert.True(Until(() => Text("FishingBattleUI/game_ui/checkpoint/Checkpoint") == string.Format(Msg(397), 4)));
        Assert.True(Logged("game mountain next layer 4"));
        Assert.True(Until(() => SingletonListMgr<FishProp>.Instance.GetList().Any(f => f.isAlive)));

        Singleton<GameEventManager>.Instance.Invoke(new CMD_S_UserGateInfos { starlevel = 0, rewardInfos = new RewardInfo[0] });
        Assert.Equal(string.Format(Msg(397), 4), Text("MountainCheckoutFail/End_Failed/Checkpoint"));
        Player.Click("MountainCheckoutFail/End_Failed/bt_ontinue");
        Assert.True(Until(() => Logged("game mountain retry layer 4")));
        Assert.Equal(3, FishingBattleUI.qcsfLayer);

        Singleton<GameEventManager>.Instance.Invoke(new CMD_S_UserGateInfos { starlevel = 0, rewardInfos = new RewardInfo[0] });
        Player.Click("MountainCheckoutFail/End_Failed/return");
        Assert.True(Until(() => Network.FishNetwork == null && !UIManager.Instance.IsShowUIForm("FishingBattleUI")));
        Assert.True(UIManager.Instance.IsShowUIForm("MainUI"));
    }

    /// <summary>
    /// Shoots the highest live fish in view every few frames until the form shows (the cannon
    /// turns within the upper half).
    /// </summary>
    private static void ShootUntil(string form)
    {
        for (int i = 0; i < 3000 && !UIManager.Instance.IsShowUIForm(form); i++)
        {
            FishProp fish = SingletonListMgr<FishProp>.Instance.GetList().Where(f => f.isAlive && f.checkRendering.isInView).OrderByDescending(f => f.fishGo.transform.position.y).FirstOrDefault();
            if (fish != null)
            {
                UnityEngine.Vector3 at = UnityEngine.Camera.main.WorldToScreenPoint(fish.fishGo.transform.position);
                Player.Touch(at.x, UnityEngine.Screen.height - at.y, 1);
            }
            Player.Frames(9);
        }
    }

    /// <summary>
    /// The mountain's result screens show the layer fought (one above the server's index) and the
    /// rewards; leaving with no game link closes the battle here.
    /// </summary>
    [Fact]
    public void TheMountainsResultScreensShowTheLayerAndRewards()
    {
        List<peakReward> rewards = new List<peakReward> { new peakReward { rewardPropId = 1, rewardPropNum = 300 } };
        UIManager.Instance.ShowUIForms("MountainCheckoutSucess", 4, 95, rewards, new List<peakReward>());
        Assert.Equal(string.Format(Msg(397), 5), Text("MountainCheckoutSucess/end_Success/Checkpoint"));
        Assert.Equal("300", Text("MountainCheckoutSucess/end_Success/n38/0/num1"));

        UIManager.Instance.ShowUIForms("MountainCheckoutFail", rewards);
        Assert.Equal(1, ((GList)Player.Find("MountainCheckoutFail/End_Failed/gift")).numItems);
        string log = Log(() => Player.Click("MountainCheckoutFail/End_Failed/return"));
        Assert.Contains("UIManager: close MountainCheckoutFail", log);
    }

    /// <summary>
    /// At logon a new role (the server's guide progress below 999) is walked through the guide's
    /// first lines, each step's progress saved; the last line hands over to the lobby, which points
    /// at the training button. A role that finished the guide logs on to the lobby alone.
    /// </summary>
    [Fact]
    public void ANewRoleIsWalkedThroughTheFirstGuideSteps()
    {
        Singleton<GameEventManager>.Instance.Invoke(new CMD_GP_LogonSuccess { dwUserID = 10002, lGameGold = 5000, szNickname = "玩家二" });
        Assert.Equal("uid=10002", Requests("NewbieGuide/GuideGetPoint").Last());
        Assert.True(UIManager.Instance.IsShowUIForm("GuideDialogueUI"));
        Player.Find("MainUI/MainUI/mode04").SetXY(300, 200);
        Until(() => Player.Find("GuideDialogueUI/Dialogue_guide/tips").visible);
        Assert.Equal(LoadTables.GetInstance().GetValue<GuideDialogueTable>(1).content, Text("GuideDialogueUI/Dialogue_guide/Content_Left"));
        Assert.Equal(1, FishingUtility.guideProgress);
        Assert.Equal("uid=10002&progress=1", Requests("NewbieGuide/GuideSavePoint").Last());

        Player.Frames(2);
        Player.Click("GuideDialogueUI/Dialogue_guide");
        Assert.Equal(LoadTables.GetInstance().GetValue<GuideDialogueTable>(2).content, Text("GuideDialogueUI/Dialogue_guide/Content_Left"));

        Player.Frames(2);
        Player.Click("GuideDialogueUI/Dialogue_guide");
        Assert.Equal(5, FishingUtility.guideProgress);
        Assert.Equal("uid=10002&progress=5", Requests("NewbieGuide/GuideSavePoint").Last());
        Until(() => !UIManager.Instance.IsShowUIForm("GuideDialogueUI") && GRoot.inst.touchable);
        Assert.False(UIManager.Instance.IsShowUIForm("GuideDialogueUI"));
        Assert.Equal(new UnityEngine.Vector2(300, 200), GuideDialogueUI.guideLayer.GetChild("window").xy);

        UIManager.Instance.CleanUIForms();
        Singleton<GameEventManager>.Instance.Invoke(new CMD_GP_LogonSuccess { dwUserID = 10001, lGameGold = 100000, lGoldIngots = 500, lGameHP = 100, szNickname = "测试玩家" });
        Assert.Equal(999, FishingUtility.guideProgress);
        Assert.True(UIManager.Instance.IsShowUIForm("MainUI"));
        Assert.False(UIManager.Instance.IsShowUIForm("GuideDialogueUI"));
    }

    /// <summary>
    /// Back in the guide's battle, the trigger guide goes on at the role's step; closing it lets the
    /// guide cannons fire and the step's dialogue saves the step, brings the cannon and points at the
    /// guide fish. Held on the fish, the cannon fires until its bullets are spent; the fish's death
    /// goes on to the guide's end, each step saved, and its last line.
    /// </summary>
    [Fact]
    public void TheGuideCannonCatchesTheGuideFishAndTheGuideEnds()
    {
        Login();
        FishingUtility.guideProgress = (int)f.NEWPLAYER_STATE.妖姬自由炮;
        UIManager.Instance.ShowUIForms("GuideFishingBattleUI");
        Assert.Equal("        " + LoadTables.GetInstance().GetValue<TriggerGuideTable>(40).content, Text("TriggerGuideUI/guide_block/Content"));
        Assert.False(GuideFiredBullets.canFire);
        Assert.Equal("version=1.1.10.5&schedule=40&point=1", Requests("NewbieGuide/GuideSaveNewPoint").Last());

        Until(() => GRoot.inst.touchable);
        Player.Click("TriggerGuideUI");
        Assert.True(GuideFiredBullets.canFire);
        Assert.Equal("uid=10001&progress=40", Requests("NewbieGuide/GuideSavePoint").Last());
        Until(() => !UIManager.Instance.IsShowUIForm("GuideDialogueUI") && GuideFiredBullets.fishMoveEnd && GRoot.inst.touchable);
        Assert.Equal(LoadTables.GetInstance().GetValue<GuideDialogueTable>(41).arrowContent, Text("GuideLayer/down/tip_word"));

        FishProp fish = SingletonListMgr<FishProp>.Instance.GetItem("0");
        UnityEngine.Vector3 at = UnityEngine.Camera.main.WorldToScreenPoint(fish.fishGo.transform.position);
        Player.Touch(at.x, UnityEngine.Screen.height - at.y, 60);
        Assert.Null(GuideDialogueUI.guideLayer);
        Assert.Equal(0, fish.curBlood);
        Assert.Equal(999, FishingUtility.guideProgress);
        Assert.Equal(new[] { "version=1.1.10.5&schedule=41&point=1", "version=1.1.10.5&schedule=999&point=1" }, Requests("NewbieGuide/GuideSaveNewPoint").Skip(1));
        Assert.True(Until(() => Text("GuideDialogueUI/Dialogue_guide/Content_Left") == LoadTables.GetInstance().GetValue<GuideDialogueTable>(999).content));
        Assert.Equal("uid=10001&progress=999", Requests("NewbieGuide/GuideSavePoint").Last());
        // Its death played, the fish bursts and leaves.
        Assert.True(Until(() => SingletonListMgr<FishProp>.Instance.GetItem("0") == null));
    }

    /// <summary>
    /// In the guide's battle, the step after a click plays a gold effect: the gold shows its count
    /// added at once, and once the effect is played and the guide has gone on to its next step,
    /// it has risen by that count only.
    /// </summary>
    [Fact]
    public void AGuideStepsGoldEffectAddsItsGoldOnce()
    {
        Dictionary<int, object> steps = LoadTables.GetInstance().GetDict<TriggerGuideTable>();
        steps.Add(90001, new TriggerGuideTable { ID = 90001, nextID = 90002 });
        steps.Add(90002, new TriggerGuideTable { ID = 90002, nextID = 40, goldEffectName = "gold_boss", goldCount = 100, effectDelayTime = 500 });
        try
        {
            FishingUtility.guideProgress = 90001;
            UIManager.Instance.ShowUIForms("GuideFishingBattleUI");
            int gold = int.Parse(Text("GuideFishingBattleUI/guide_battle/gold"));
            Player.Click("TriggerGuideUI");
            Assert.Equal((gold + 100).ToString(), Text("GuideFishingBattleUI/guide_battle/gold"));

            Assert.True(Until(() => Text("TriggerGuideUI/guide_block/Content") == "        " + LoadTables.GetInstance().GetValue<TriggerGuideTable>(40).content));
            Assert.Equal((gold + 100).ToString(), Text("GuideFishingBattleUI/guide_battle/gold"));
        }
        finally
        {
            steps.Remove(90001);
            steps.Remove(90002);
        }
    }

    /// <summary>
    /// The guide's last line, once the guide is done, asks whether the role ever changed its name:
    /// a role that did goes on, one that never did is offered the rename.
    /// </summary>
    [Fact]
    public void TheGuidesLastLineOffersTheRenameToARoleThatNeverRenamed()
    {
        foreach (uint uid in new uint[] { 10001, 10002 })
        {
            MainUI.LoginMsg.dwUserID = uid;
            UIManager.Instance.ShowUIForms("GuideDialogueUI", 999);
            Player.Frames(2);
            Player.Click("GuideDialogueUI/Dialogue_guide");
            Until(() => !UIManager.Instance.IsShowUIForm("GuideDialogueUI"));
            Assert.StartsWith("uid=" + uid + "&", Requests("User/UserCheckUpdatedNickName").Last());
            Player.Frames(10);
            Assert.Equal(uid == 10002, UIManager.Instance.IsShowUIForm("ChangeNickname"));
        }
    }

    /// <summary>
    /// Skipping the guide finishes it and saves that once; trigger guides wait for a finished
    /// guide, and only then ask the server whether this one was seen.
    /// </summary>
    [Fact]
    public void SkippingFinishesTheGuideOnceAndTriggerGuidesWaitForIt()
    {
        FishingUtility.guideProgress = 15;
        bool opened = false;
        UIUtility.Instance.DetectTriggerGuide(TriggerGuideUI.COMPULSORY_CONFIG[0], () => opened = true);
        TriggerGuideUI.ReqGuidePoint(TriggerGuideUI.HLTRAIN_CONFIG[0]);
        Assert.True(opened);
        Assert.Empty(Requests("NewbieGuide/GuideGetSaveNewPoint"));

        GuideDialogueUI.IgnoreGuide();
        GuideDialogueUI.IgnoreGuide();
        Assert.Equal(999, FishingUtility.guideProgress);
        Assert.Equal("uid=10001&progress=999", Requests("NewbieGuide/GuideSavePoint").Single());

        opened = false;
        UIUtility.Instance.DetectTriggerGuide(TriggerGuideUI.COMPULSORY_CONFIG[0], () => opened = true);
        Assert.True(opened);
        Assert.Equal("schedule=70101", Requests("NewbieGuide/GuideGetSaveNewPoint").Single());
        Assert.False(UIManager.Instance.IsShowUIForm("TriggerGuideUI"));
    }
}
