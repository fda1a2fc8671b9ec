using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using Xunit;
using static TestGame;

/// <summary>
/// The arena (比武场) from the lobby's PvP entrance, on the stand-in's data: 测试玩家 (10001, rank
/// 120) against four opponents; the challenge's fight input pits 10001 (attack 300) against
/// 20001 (attack 200).
/// </summary>
public class PvpScreenTests
{
    public PvpScreenTests()
    {
        Reset();
        MainUI.LoginMsg = new CMD_GP_LogonSuccess { dwUserID = 10001, lGameGold = 100000, lGoldIngots = 10, szNickname = "测试玩家" };
    }

    /// <summary>
    /// The lobby, then its PvP entrance (the schedule comes with the lobby), then the arena.
    /// </summary>
    private static void OpenArena()
    {
        UIManager.Instance.ShowUIForms("MainUI", true);
        Until(() => Singleton<AllPvpConfig>.Instance.Tournament.CompetitionConfig != null);
        Player.Click("MainUI/MainUI/mode05");
        Player.Click("PvpEntranceSelect/pvp_entrance/Content/biwu");
        Until(() => Player.Find("ContestMainUI/biwu_select/select_list/2") != null);
    }

    [Fact]
    public void AChallengeRunsTheFightOnBothSidesAndShowsItsWinner()
    {
        OpenArena();
        Assert.Equal("守擂人", Text("ContestMainUI/biwu_select/select_list/0/name"));

        Player.Click("ContestMainUI/biwu_select/select_list/0");
        Player.Click("ContestMainUI/biwu_select/bt_fight");

        Assert.Equal("acuid=20001&pt=0&at=2&ap=1&sid=1&ur=120&cr=95", Requests("ArenaCompetition/StartChallenges").Single());
        Assert.True(UIManager.Instance.IsShowUIForm("leitai_loading"));
        Assert.Equal("测试玩家", Text("PvpLoading/leitai_loading/name1"));
        Assert.Equal("守擂人", Text("PvpLoading/leitai_loading/name2"));
        // The fight ran on the challenge's input: 20001's only role lost.
        Assert.Equal(new List<int> { 20001 }, EntityManager.Inst.pvpListLoseUser);
        Assert.Equal(new List<int> { 1 }, EntityManager.Inst.pvpArrayWaL);
        Assert.Equal(new List<int> { 2 }, EntityManager.Inst.pvpArrayWaR);

        Until(() => UIManager.Instance.IsShowUIForm("End_seccess_biwu"));
        Assert.Equal("95", Text("PvpMatchSuccess/End_seccess_biwu/paimin_num"));
        Assert.Equal("25", Text("PvpMatchSuccess/End_seccess_biwu/rise_num"));

        // Closing the result leaves the PvP scene back to the arena.
        Player.Click("PvpMatchSuccess/End_seccess_biwu/close");
        Until(() => UIManager.Instance.IsShowUIForm("ContestMainUI"));
        Assert.False(UIManager.Instance.IsShowUIForm("gameui_pvp"));
    }

    /// <summary>
    /// An opponent's cannons come by its own uid and make the fight possible; one with no cannons
    /// fills no cannon panel and leaves the fight off.
    /// </summary>
    [Fact]
    public void AnOpponentsCannonsAreItsOwnAndEnableTheFight()
    {
        OpenArena();

        Player.Click("ContestMainUI/biwu_select/select_list/3");
        Assert.Equal("pt=0&at=0&ap=1&uid=20004", Requests("GetPVPBatteryInfo").Last());
        Assert.Equal("新秀", Text("ContestMainUI/biwu_select/name"));
        Assert.True(Player.Find("ContestMainUI/biwu_select/bt_fight").grayed);

        Player.Click("ContestMainUI/biwu_select/select_list/1");

        Assert.Equal("pt=0&at=0&ap=1&uid=20002", Requests("GetPVPBatteryInfo").Last());
        Assert.Equal("剑客", Text("ContestMainUI/biwu_select/name"));
        Assert.Equal("2", Text("ContestMainUI/biwu_select/num2"));
        Assert.Equal("3600", Text("ContestMainUI/biwu_select/other_wa_info1/zhanli_num1"));
        Assert.Equal("2500", Text("ContestMainUI/biwu_select/other_wa_info3/zhanli_num2"));
        Assert.False(Player.Find("ContestMainUI/biwu_select/bt_fight").grayed);
    }

    /// <summary>
    /// The account test may buy challenges: the count's price is asked again as it changes, and
    /// the bought total replaces the stamina shown.
    /// </summary>
    [Fact]
    public void BuyingChallengeCountsShowsTheNewTotal()
    {
        Login();
        OpenArena();

        Player.Click("ContestMainUI/biwu_select/fight/add");
        string buy = Pane("BuyNumTipsUI") + "Content/";
        Assert.Equal("50", Text(buy + "price"));
        Player.Click(buy + "add");
        Player.Click(buy + "confirm");

        Assert.Equal(new[] { "type=1&count=1", "type=1&count=2" }, Requests("ProvingGrounds/CheckBuyCECount"));
        Assert.Equal("type=1&count=2", Requests("ProvingGrounds/BuyCECount").Single());
        Assert.Equal("6/5", Text("ContestMainUI/biwu_select/fight/fight_num"));
    }

    /// <summary>
    /// My rank 120 falls in the tier 101-500 (one prize); opponent rank 95 in the tier 1-100,
    /// whose first prize counts 50.
    /// </summary>
    [Fact]
    public void RewardsAreTheTierOfEachRank()
    {
        OpenArena();

        Assert.Equal(1, ((GList)Player.Find("ContestMainUI/biwu_select/prize_list")).numItems);
        Assert.Equal("20", Text("ContestMainUI/biwu_select/prize_list/0/num"));
        Assert.Equal("50", Text("ContestMainUI/biwu_select/select_list/0/jiangli_num"));
    }

    /// <summary>
    /// The pushed stamina packs the count into the low eight decimal digits, the recovery time
    /// above them.
    /// </summary>
    [Fact]
    public void AStaminaPushShowsTheCountFromItsLowDigits()
    {
        OpenArena();

        Singleton<GameEventManager>.Instance.Invoke(new CMD_GP_UserAttrUpdate { attrType_Enum = (uint)UpdateAttrType.VitReckoner, llValue = 1700000000L * 100000000L + 3 });

        Assert.Equal("3/5", Text("ContestMainUI/biwu_select/fight/fight_num"));
    }
}
