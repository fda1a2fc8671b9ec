using FairyGUI;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The fishing battle's rules: seats and cannons, the bullet count, catch scoring and prop
/// cooldowns, through the battle screen and its messages as the game link hands them on.
/// </summary>
public class BattleTests : System.IDisposable
{
    const uint Me = 7;
    const ushort MyChair = 1;

    public BattleTests()
    {
        Reset();
        FishingUtility.ClearFishing();
        Singleton<SingletonDictMgr<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>>.Instance.Modify(1, new MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM { GroupID = 24113 });
    }

    public void Dispose()
    {
        LeaveRoom();
    }

    static void Send(object message)
    {
        Singleton<GameEventManager>.Instance.Invoke(message);
    }

    /// <summary>
    /// The battle screen open in a gold room, with me at chair 1 holding cannon 1 and 1000 gold.
    /// </summary>
    static void EnterRoom()
    {
        MainUI.LoginMsg = new CMD_GP_LogonSuccess { dwUserID = Me };
        // The room's game link, not connected: what the battle sends goes nowhere.
        Network.FishNetwork = new Network(new FishProtoManager());
        UIManager.Instance.ShowUIForms("FishingBattleUI");
        Send(new MDM_GR_USER_SUB_GR_USER_COME { UserInfoHead = new tagUserInfoHead { UserID = Me, ChairID = MyChair, UserScoreInfo = new tagUserScore { Score = 1000 } } });
        CMD_S_GameStatus status = new CMD_S_GameStatus
        {
            gun_value = new int[4], body_money = new long[4], initialEnergy = new uint[4], maxEnergy = new uint[4],
            gameStatusInfo = new CMD_S_GameStatus.GameStatusInfo[4],
        };
        status.body_money[MyChair] = 1000;
        status.gun_value[MyChair] = 10;
        status.gameStatusInfo[MyChair].CannonID = 1;
        Send(status);
    }

    /// <summary>
    /// The whole job against the server stand-in: logged in, pick a hill of the monster mode and
    /// a cannon, the room's fish come, a shot at the first fish costs the gun
    /// value and its catch pays the fish's score and takes it away, and leaving goes back to MainUI.
    /// </summary>
    [Fact]
    public void ABattleEntersFiresCatchesAFishAndLeaves()
    {
        EnterHill();
        Assert.True(UIManager.Instance.IsShowUIForm("FishingBattleUI"));
        Assert.True(Until(() => !UIManager.Instance.IsShowUIForm("MonsterMode") && !UIManager.Instance.IsShowUIForm(UIName.SelectBattery)));
        Assert.Equal("100000", Player.Find("FishingBattleUI/game_ui/pao_left/info/gold_num").text);
        FishProp fish = SingletonListMgr<FishProp>.Instance.GetItem("1");
        Until(() => fish.checkRendering.isInView);
        Vector3 at = Camera.main.WorldToScreenPoint(fish.fishGo.transform.position);
        Player.Touch(at.x, Screen.height - at.y, 1);
        Until(() => SingletonListMgr<FishProp>.Instance.GetItem("1") == null);

        Assert.True(Until(() => Logged("game catch fish 1 kind 1 blood 0 dies, score 20")));
        Assert.Equal("100010", Player.Find("FishingBattleUI/game_ui/pao_left/info/gold_num").text);
        Assert.NotNull(SingletonListMgr<FishProp>.Instance.GetItem("2"));

        Player.Click("FishingBattleUI/game_ui/return");
        Until(() => UIManager.Instance.IsShowUIForm("MainUI"));
        Assert.False(UIManager.Instance.IsShowUIForm("FishingBattleUI"));
        Assert.Null(Network.FishNetwork);
    }

    /// <summary>
    /// Logged in, the first hill of the monster mode and all cannons picked, against the server
    /// stand-in: the battle once the room's first fish has come.
    /// </summary>
    static void EnterHill()
    {
        Login();
        UIManager.Instance.ShowUIForms("MainUI", true);
        Player.Click("MainUI/MainUI/mode03");
        Until(() => Player.Find("SelectHill/select_huluhill/Content/guanqia_list/0/go") != null);
        Player.Click("SelectHill/select_huluhill/Content/guanqia_list/0/go");
        PickCannons();
        Until(() => SingletonListMgr<FishProp>.Instance.GetItem("1") != null);
    }

    /// <summary>
    /// In the cannon picker a character already placed in the first slot, dragged from the owned
    /// list onto the second slot, moves there: the first slot is empty and it is picked once.
    /// </summary>
    [Fact]
    public void APlacedCharacterDraggedToAnotherSlotMovesThere()
    {
        Login();
        UIManager.Instance.ShowUIForms("MainUI", true);
        Player.Click("MainUI/MainUI/mode03");
        Until(() => Player.Find("SelectHill/select_huluhill/Content/guanqia_list/0/go") != null);
        Player.Click("SelectHill/select_huluhill/Content/guanqia_list/0/go");
        string content = "SelectBattery/select_wa/Content/";
        Until(() => Player.Find(content + "role_list/0") != null);
        SelectBatteryItem owned = (SelectBatteryItem)Player.Find(content + "role_list/0");
        Player.Click(content + "role_list/0");

        owned.onDragStart.Call(0);
        Player.Find(content + "role_list1/1").onDrop.Call();
        Assert.Equal(string.Empty, ((GLoader)Player.Find(content + "role_list1/0/icon")).url);
        Assert.Equal(owned.BatteryUrl, ((GLoader)Player.Find(content + "role_list1/1/icon")).url);
        Assert.Equal(new[] { owned.Battery.id, 0, 0, 0 }, SelectBattery.Instance.SelectCannons());
    }

    /// <summary>
    /// The gun value starts at the room's; `jian` and `jia` ask the game link for the next one,
    /// the answer shows it, and a shot then costs the new value.
    /// </summary>
    [Fact]
    public void TheGunValueStartsAtTheRoomsAndAShotCostsTheChangedOne()
    {
        EnterHill();
        string gunValue = "FishingBattleUI/game_ui/paokou_left/down";
        Assert.Equal("10", Text(gunValue));

        Player.Click("FishingBattleUI/game_ui/pao_left/paotai/jian");
        Assert.True(Until(() => Text(gunValue) == "9"));
        Player.Click("FishingBattleUI/game_ui/pao_left/paotai/jian");
        Assert.True(Until(() => Text(gunValue) == "8"));
        Player.Click("FishingBattleUI/game_ui/pao_left/paotai/jia");
        Assert.True(Until(() => Text(gunValue) == "9"));
        Player.Touch(640, 360, 1);
        Assert.True(Until(() => Logged("at gun value 9, cost 9 gold")));
        // The shot's echo reached the battle before it is left.
        Assert.True(Until(() => Text("FishingBattleUI/game_ui/pao_left/info/gold_num") != "100000"));
    }

    /// <summary>
    /// The prop bar holds the player's skill props from the room's status: one held is spent and
    /// its skill shown; with none left the game link refuses it and the prop's name is shown short.
    /// </summary>
    [Fact]
    public void APropHeldIsUsedAndOneWithNoneLeftIsRefused()
    {
        EnterHill();
        string lockProp = "FishingBattleUI/game_ui/prop/prop_icon/0/";
        Assert.Equal("1", Text(lockProp + "num"));

        Player.Click(lockProp.TrimEnd('/'));
        Assert.True(Until(() => Text(lockProp + "num") == "0"));
        Assert.True(Until(() => Player.Find("FishingBattleUI/game_ui/sf_jn_show_106") != null));
        Player.Click(lockProp.TrimEnd('/'));
        Assert.True(Until(() => Text("TipsBox/TipsBox/tips") == string.Format(Msg(201), Text(lockProp + "name"))));
        Assert.Equal("0", Text(lockProp + "num"));
    }

    /// <summary>
    /// A hill's help lists the fish of its group under the group's name and gun value range.
    /// </summary>
    [Fact]
    public void AHillsHelpListsTheFishOfItsGroup()
    {
        Login();
        UIManager.Instance.ShowUIForms("MainUI", true);
        Player.Click("MainUI/MainUI/mode03");
        Until(() => Player.Find("SelectHill/select_huluhill/Content/guanqia_list/0/help") != null);
        Player.Click("SelectHill/select_huluhill/Content/guanqia_list/0/help");

        Assert.Equal("葫芦山1", Text(Pane("FishList") + "Content/title"));
        Assert.Equal(string.Format(Msg(161), 1, 10), Text(Pane("FishList") + "Content/bei_num"));
        Assert.Equal(3, ((GList)Player.Find(Pane("FishList") + "Content/fishList")).numItems);
        Assert.Equal(string.Format(Msg(189), 2), Text(Pane("FishList") + "Content/fishList/0/bei"));
    }

    /// <summary>
    /// The skill's answer shows its show component and plays the cannon's and the skill's sounds.
    /// </summary>
    [Fact]
    public void AUsedSkillShowsItsEffect()
    {
        EnterRoom();
        string log = Log(() => Send(new CMD_S_UseSkill { chair_id = MyChair, cannonId = 1, SkillId = 101 }));
        Assert.True(Player.Find("FishingBattleUI/game_ui/sf_jn_show_101").visible);
        Assert.Contains("AudioManager: effect wa_101", log);
        Assert.Contains("AudioManager: effect skill_101", log);
    }

    [Fact]
    public void CannonsOfAChairTakeTheNextSeatsOnScreenAndKeepTheirOwnRecords()
    {
        SingletonListMgr<CannonProp>.Instance.Add(new CannonProp { ID = "1_0", uniqueChairID = 1, cannonID = 3, selfIndex = 0 });
        SingletonListMgr<CannonProp>.Instance.Add(new CannonProp { ID = "1_1", uniqueChairID = 1, cannonID = 5, selfIndex = 1 });
        SingletonListMgr<CannonProp>.Instance.Add(new CannonProp { ID = "3_1", uniqueChairID = 3, cannonID = 2, selfIndex = 1 });

        Assert.Equal(1, FishingUtility.GetLogicChairID(1, 3));
        Assert.Equal(2, FishingUtility.GetLogicChairID(1, 5));
        Assert.Equal(0, FishingUtility.GetLogicChairID(3, 2));
        Assert.Equal(2, FishingUtility.GetLogicChairID(2, 9));
        Assert.Equal(5u, FishingUtility.GetCannonPropOfLogicChairID(2).cannonID);
        Assert.Equal(new uint[] { 3, 5 }, FishingUtility.GetCannonProps(1).ConvertAll(c => c.cannonID).ToArray());
        // Angles of the top seats are turned upside down, and turning twice gives the angle back.
        Assert.Equal(30f, FishingUtility.GetTargetAngle(1, 30f));
        Assert.Equal(30f, FishingUtility.GetTargetAngle(2, FishingUtility.GetTargetAngle(2, 30f)));
    }

    [Fact]
    public void MyShotIsCountedOnceAndTheEchoedMoneyIsShown()
    {
        EnterRoom();
        string myCannon = Main.uChairIdCannonIdConfig[MyChair][0];
        Assert.Equal(0, SingletonListMgr<BulletCount>.Instance.GetItem(myCannon).count);

        MDM_GF_GAME_CMD_S_UserFire fire = new MDM_GF_GAME_CMD_S_UserFire
        {
            chair_id = MyChair,
            point = new SPoint { x = 600, y = 400 },
            bulletInfo = new BulletInfo { cannonId = 1, bullet_idNum = 1, bullet_idArry = new[] { 1 } },
            body_money = 990,
        };
        Send(fire);
        Assert.Equal(1, SingletonListMgr<BulletCount>.Instance.GetItem(myCannon).count);
        Assert.Equal("990", Player.Find("FishingBattleUI/game_ui/pao_right/info/gold_num").text);

        // The same bullet id again replaces the flying bullet and is not counted twice.
        Send(fire);
        Assert.Equal(1, SingletonListMgr<BulletCount>.Instance.GetItem(myCannon).count);
        Assert.Single(SingletonListMgr<BulletCount>.Instance.GetItem(myCannon).bullets);
    }

    [Fact]
    public void ACatchAddsTheFishScoreAndTheDeadFishLeaves()
    {
        EnterRoom();
        Send(new MDM_GF_GAME_SUB_S_FISH_TRACE_NTF { trace_id = 1, fish_kind_id = 1, fish_uid = 11, Blood = 100 });
        Send(new MDM_GF_GAME_SUB_S_FISH_TRACE_NTF { trace_id = 2, fish_kind_id = 2, fish_uid = 12, Blood = 300 });
        Assert.NotNull(SingletonListMgr<FishProp>.Instance.GetItem("11"));

        CMD_S_BulletCatchFish catchFish = new CMD_S_BulletCatchFish
        {
            chair_id = MyChair,
            bulletInfoCatch = new CMD_S_BulletCatchFish.BulletInfoCatch { cannonId = 1, bullet_id = 1 },
            fishInfoCounts = 2,
            fishInfo = new[]
            {
                new tagFishUidKind { fish_uid = 11, fish_kind_id = 1, fish_score = 20, Blood = 0, BloodAll = 100, fishDie = true },
                new tagFishUidKind { fish_uid = 12, fish_kind_id = 2, fish_score = 0, Blood = 250, BloodAll = 300 },
            },
        };
        Send(catchFish);
        Assert.Equal(1020, FishingUtility.GetUserComeOrMatch(Me).userCome.UserInfoHead.UserScoreInfo.Score);
        Assert.Equal("1020", Player.Find("FishingBattleUI/game_ui/pao_right/info/gold_num").text);
        Assert.Equal(250, SingletonListMgr<FishProp>.Instance.GetItem("12").curBlood);

        Player.Frames(120);
        Assert.Null(SingletonListMgr<FishProp>.Instance.GetItem("11"));
        Assert.NotNull(SingletonListMgr<FishProp>.Instance.GetItem("12"));
    }

    [Fact]
    public void APropCooldownEndsOnceItsTimeHasPassed()
    {
        BattlePropItem item = (BattlePropItem)UIPackage.CreateObject("GameuiPackage", "propItem");
        bool done = false;

        item.RefreshGrid(0, 1f, 3, () => done = true);
        Assert.Equal("3", item.propCountTextField.text);
        Player.Frames(2);
        Assert.False(done);
        Assert.False(item.cooldownGrid.isCanClick);

        Player.Frames(120);
        Assert.True(done);
        Assert.True(item.cooldownGrid.isCanClick);
    }
}
