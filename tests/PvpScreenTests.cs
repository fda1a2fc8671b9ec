using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using FairyGUI;
using Xunit;

/// <summary>
/// The server stand-in (stubs/GameServer) on ports of its own for the PvP screens, with the
/// requests it logs; the game's HTTP address points at it while the class runs.
/// </summary>
public class PvpServer : IDisposable
{
    private readonly Process server;
    private readonly List<string> log = new List<string>();
    private readonly string savedUrl;

    public PvpServer() : this(null) { }

    private PvpServer(string unused, [CallerFilePath] string testFile = "")
    {
        string folder = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", "stubs", "GameServer"));
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "run -- 18195 18315 18415") { WorkingDirectory = folder, RedirectStandardOutput = true };
        server = Process.Start(info);
        server.OutputDataReceived += (o, e) => { if (e.Data != null) { lock (log) { log.Add(e.Data); } } };
        server.BeginOutputReadLine();
        for (int i = 0; i < 600 && !Logged("GameServer: ready"); i++)
        {
            Thread.Sleep(100);
        }
        TestGame.Start();
        savedUrl = AndroidBuildConfig.Current.urlPrefix;
        AndroidBuildConfig.Current.urlPrefix = "http://127.0.0.1:18195";
    }

    private bool Logged(string line)
    {
        lock (log)
        {
            return log.Contains(line);
        }
    }

    /// <summary>
    /// The forms posted to path (such as "ArenaCompetition/StartChallenges"), oldest first.
    /// </summary>
    public List<string> Requests(string path)
    {
        Thread.Sleep(100);
        lock (log)
        {
            return log.Where(l => l.StartsWith("HTTP ") && l.Contains(path + ".aspx")).Select(l => l.Substring(l.IndexOf(".aspx", StringComparison.Ordinal) + 6)).ToList();
        }
    }

    public void Dispose()
    {
        AndroidBuildConfig.Current.urlPrefix = savedUrl;
        server.Kill(true);
    }
}

/// <summary>
/// The arena (比武场) from the lobby's PvP entrance, on the stand-in's data: 测试玩家 (10001, rank
/// 120) against three opponents; the challenge's fight input pits 10001 (attack 300) against
/// 20001 (attack 200).
/// </summary>
public class PvpScreenTests : IClassFixture<PvpServer>
{
    private readonly PvpServer server;

    public PvpScreenTests(PvpServer server)
    {
        this.server = server;
        FishingUtility.guideProgress = 999;
        MainUI.LoginMsg = new CMD_GP_LogonSuccess { dwUserID = 10001, lGameGold = 100000, lGoldIngots = 10, szNickname = "测试玩家" };
        UIManager.Instance.CleanUIForms();
    }

    private static void Until(Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); i++)
        {
            Player.Frames(1);
        }
    }

    private static string Text(string path)
    {
        GObject o = Player.Find(path);
        return o == null ? null : o.text;
    }

    private static string Msg(int id)
    {
        return LoadTables.GetInstance().GetValue<Game_StringTable>(id).msg;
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

        Assert.Equal("acuid=20001&pt=0&at=2&ap=1&sid=1&ur=120&cr=95", server.Requests("ArenaCompetition/StartChallenges").Single());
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

    [Fact]
    public void BuyingAChallengeCountTheServerRefusesShowsTheHint()
    {
        OpenArena();

        Player.Click("ContestMainUI/biwu_select/fight/add");

        Assert.Equal("type=1&count=1", server.Requests("ProvingGrounds/CheckBuyCECount").Last());
        Assert.Equal(Msg(338), Text("TipsBox/TipsBox/tips"));
        Assert.False(UIManager.Instance.IsShowUIForm("BuyNumTipsUI"));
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
