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
/// The server stand-in (stubs/GameServer) on ports of its own for the equipment and cultivation
/// screens, with the requests it logs; the game's HTTP address points at it while the class runs.
/// </summary>
public class EquipServer : IDisposable
{
    private readonly Process server;
    private readonly List<string> log = new List<string>();
    private readonly string savedUrl;

    public EquipServer() : this(null) { }

    private EquipServer(string unused, [CallerFilePath] string testFile = "")
    {
        string folder = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", "stubs", "GameServer"));
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "run -- 18183 18303 18403") { WorkingDirectory = folder, RedirectStandardOutput = true };
        server = Process.Start(info);
        server.OutputDataReceived += (o, e) => { if (e.Data != null) { lock (log) { log.Add(e.Data); } } };
        server.BeginOutputReadLine();
        for (int i = 0; i < 1800 && !Logged("GameServer: ready") && !server.HasExited; i++)
        {
            Thread.Sleep(100);
        }
        TestGame.Start();
        savedUrl = AndroidBuildConfig.Current.urlPrefix;
        AndroidBuildConfig.Current.urlPrefix = "http://127.0.0.1:18183";
    }

    private bool Logged(string line)
    {
        lock (log)
        {
            return log.Contains(line);
        }
    }

    /// <summary>
    /// The forms posted to path (such as "Equipment/EquipmentList"), oldest first.
    /// </summary>
    public List<string> Requests(string path)
    {
        Thread.Sleep(100);
        lock (log)
        {
            return log.Where(l => l.StartsWith("HTTP ") && l.Contains("/" + path + ".aspx")).Select(l => l.Substring(l.IndexOf(".aspx", StringComparison.Ordinal) + 6)).ToList();
        }
    }

    public void Dispose()
    {
        AndroidBuildConfig.Current.urlPrefix = savedUrl;
        server.Kill(true);
    }
}

public class EquipTests : IClassFixture<EquipServer>
{
    private readonly EquipServer server;

    public EquipTests(EquipServer server)
    {
        this.server = server;
        MainUI.LoginMsg = new CMD_GP_LogonSuccess { dwUserID = 10001, lGameGold = 100000, lGoldIngots = 500, lGameJH = 100, lGameTS = 100 };
        UIManager.Instance.CleanUIForms();
    }

    private static void Until(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Player.Frames(1);
        }
    }

    /// <summary>
    /// The object at path under the form's pane ("create/bt_duanzao").
    /// </summary>
    private static GObject Get(BaseUIForm form, string path)
    {
        return Player.Find(form.GetType().Name + "/" + form.contentPane.name + "/" + path);
    }

    private static void Click(BaseUIForm form, string path)
    {
        Player.Click(form.GetType().Name + "/" + form.contentPane.name + "/" + path);
    }

    private static string Text(BaseUIForm form, string path)
    {
        GObject o = Get(form, path);
        return o == null ? null : o.text;
    }

    private static string Msg(int id)
    {
        return LoadTables.GetInstance().GetValue<Game_StringTable>(id).msg;
    }

    private static string GetWayTip()
    {
        return UIManager.Instance.IsShowUIForm("GetWayPanel") ? Text(GetWayPanel.Instance, "Content/tip") : null;
    }

    private static EquipmentPanel Equipment(int page)
    {
        UIManager.Instance.ShowUIForms("EquipmentPanel", page, 1);
        return EquipmentPanel.Instance;
    }

    /// <summary>
    /// The forge lists the category's items with the picked one's materials (gold apart); short of
    /// gold it opens the ways to get gold and sends nothing, else it forges and shows the item.
    /// </summary>
    [Fact]
    public void ForgeNeedsTheGoldItShowsAndSendsTheForge()
    {
        EquipmentPanel panel = Equipment(1);
        Get(panel, "create/consume_Num1").text = string.Empty;
        Until(() => Text(panel, "create/consume_Num1") == "2000");

        Assert.Equal(3, ((GList)Get(panel, "create/equipment_list1")).numItems);
        Assert.Contains("青锋衣", Text(panel, "create/equipment/name"));
        Assert.Equal(1, ((GList)Get(panel, "create/material_list1")).numItems);
        Assert.Equal("8/5", Text(panel, "create/material_list1/0/num"));

        int before = server.Requests("Equipment/EquipmentProduction").Count;
        MainUI.LoginMsg.lGameGold = 1999;
        Click(panel, "create/bt_duanzao");
        Assert.Equal(Msg(234), GetWayTip());
        Assert.Equal(before, server.Requests("Equipment/EquipmentProduction").Count);

        UIManager.Instance.CloseOrReturnUIForms("GetWayPanel");
        MainUI.LoginMsg.lGameGold = 2000;
        Click(panel, "create/bt_duanzao");
        Assert.Equal("uid=10001&usereid=11&equipmentid=1001&nextequipmentid=0&type=1", server.Requests("Equipment/EquipmentProduction").Last());
        Assert.True(panel.createSucess.visible);
        Assert.Contains("青锋衣", panel.createSucess.GetChild("name").text);
    }

    /// <summary>
    /// Strengthening compares the item with its next level and sends the step; an item at grade 4
    /// and five stars shows the maxed page and asks for no next level.
    /// </summary>
    [Fact]
    public void StrengthenShowsTheNextLevelAndStopsAtTheCap()
    {
        EquipmentPanel panel = Equipment(2);
        Until(() => ((GList)Get(panel, "strengthen/material_list2")).numItems == 1 && Text(panel, "strengthen/consume_Num2") == "3000");

        Assert.Equal(0, panel.strengthenContent.GetController("jibie").selectedIndex);
        Assert.Equal("0.5%", Text(panel, "strengthen/gong2_changeNum2"));
        Assert.Equal("6/4", Text(panel, "strengthen/material_list2/0/num"));
        Click(panel, "strengthen/bt_qianghua");
        Assert.Equal("uid=10001&usereid=11&equipmentid=1001&nextequipmentid=1001&type=2", server.Requests("Equipment/EquipmentProduction").Last());

        int asked = server.Requests("Equipment/EquipmentstrengthenList").Count;
        Click(panel, "strengthen/equipment_list/1");
        Assert.Equal(1, panel.strengthenContent.GetController("jibie").selectedIndex);
        Assert.True(Get(panel, "strengthen/equipment1/manji").visible);
        Assert.Equal(asked, server.Requests("Equipment/EquipmentstrengthenList").Count);
    }

    /// <summary>
    /// A socket opens once the item reaches its grade and, at that grade, its stars; the open
    /// socket lists its colour's gems, and a gem is set through its tips.
    /// </summary>
    [Fact]
    public void InlayLocksSocketsBelowTheirGradeAndSetsAGem()
    {
        EquipmentPanel panel = Equipment(3);
        Until(() => ((GList)Get(panel, "inlay/gem_list")).numItems == 4);

        EquipmentGemItem[] sockets = Enumerable.Range(0, 3).Select(i => (EquipmentGemItem)Get(panel, "inlay/zhulin_list/" + i)).ToArray();
        Assert.Equal(0, sockets[0].GetController("qian").selectedIndex);
        Assert.Equal("赤炎石", sockets[0].GetChild("name").text);
        Assert.Equal(2, sockets[1].GetController("qian").selectedIndex);
        Assert.Equal("精良五星开启", sockets[1].GetChild("lock_text").text);
        Assert.Equal(2, sockets[2].GetController("qian").selectedIndex);
        Assert.Equal("史诗一星开启", sockets[2].GetChild("lock_text").text);

        Click(panel, "inlay/gem_list/1");
        Until(() => Text(EquipmentGemTips.Instance, "Content/name") == "赤炎石");
        Assert.True(Get(EquipmentGemTips.Instance, "Content/into").visible);
        Click(EquipmentGemTips.Instance, "Content/into");
        Assert.Equal("id=21&changeid=22&usereid=11&spirittype=1&groovetype=1", server.Requests("Equipment/SpiritIntoOut").Last());
        Assert.True(panel.setSucess.visible);
        Until(() => !UIManager.Instance.IsShowUIForm("EquipmentGemTips"));
        Assert.False(UIManager.Instance.IsShowUIForm("EquipmentGemTips"));
    }

    /// <summary>
    /// Remix takes three gems of one grade (another grade is refused with the code's tip), asks
    /// their cost, and fuses them into the answered gem.
    /// </summary>
    [Fact]
    public void RemixTakesThreeGemsOfOneGradeAndFusesThem()
    {
        EquipmentPanel panel = Equipment(4);
        Until(() => ((GList)Get(panel, "remix/material_list")).numItems == 96);

        Click(panel, "remix/material_list/0");
        Click(panel, "remix/material_list/3");
        Assert.Equal(Msg(411), Text(TipsBox.Instance, "tips"));
        Click(panel, "remix/material_list/1");
        Click(panel, "remix/material_list/2");
        Assert.Equal("spirits=7001,7001,7001", server.Requests("Equipment/EquipmentSpiritReward").Last());
        Assert.Equal("100%", Text(panel, "remix/pinjie"));

        Click(panel, "remix/bt_compound");
        Assert.Equal("id=21,22,23&spirits=7001,7001,7001", server.Requests("Equipment/EquipmentSpiritCompose").Last());
        Assert.Equal("赤炎晶", Text(panel, "remix/name"));
        Assert.True(panel.upgradeSuccess.visible);
    }

    private static HLTrain Train()
    {
        UIManager.Instance.ShowUIForms("HLTrain");
        Until(() => Text(HLTrain.Instance, "zhanli_num1") == "5300");
        return HLTrain.Instance;
    }

    /// <summary>
    /// The description tab adds up the cannon's attribute sources: the first four rows as numbers,
    /// the rates with "%"; attack counts the physical or magic one the cannon has.
    /// </summary>
    [Fact]
    public void DescriptionSumsTheCannonsAttributeSources()
    {
        HLTrain train = Train();
        Click(train, "sz1");

        Assert.Equal(Msg(341), Text(train, "wuligj_title"));
        Assert.Equal("1500", Text(train, "shengmin"));
        Assert.Equal("500", Text(train, "wuligj"));
        Assert.Equal("100", Text(train, "fashufy"));
        Assert.Equal("4%", Text(train, "ts_zhongji"));
        Assert.Equal("3%", Text(train, "shengminjc"));
    }

    /// <summary>
    /// Training checks the pills and gold it costs before it asks; short of pills it opens their
    /// ways to get, else it sends the train and shows the experience answered.
    /// </summary>
    [Fact]
    public void TrainingNeedsItsPillsAndShowsTheNewExperience()
    {
        HLTrain train = Train();
        int before = server.Requests("battery/upgradebattery").Count;
        MainUI.LoginMsg.lGameJH = 9;
        Click(train, "train");
        Assert.Equal(Msg(237), GetWayTip());
        Assert.Equal(before, server.Requests("battery/upgradebattery").Count);

        UIManager.Instance.CloseOrReturnUIForms("GetWayPanel");
        MainUI.LoginMsg.lGameJH = 10;
        Click(train, "train");
        Until(() => ((GProgressBar)Get(train, "prograssBar")).value == 4);
        Assert.Equal("uid=10001&upropid=101&isten=False", server.Requests("battery/upgradebattery").Last());
    }

    /// <summary>
    /// The talisman upgrade counts gold as the player's own; short of it the tips close onto the
    /// ways to get gold, else the upgrade is sent for the cannon.
    /// </summary>
    [Fact]
    public void TalismanUpgradeNeedsItsGoldAndIsSentForTheCannon()
    {
        HLTrain train = Train();
        Click(train, "magic1");
        Until(() => Text(train, "magic/zhanli_num") == "800");
        Assert.Contains("如意", Text(train, "magic/ruyi_name"));

        MainUI.LoginMsg.lGameGold = 4999;
        Click(train, "magic/bt_fenjie");
        Assert.Equal("[color=#ff0000]4999/5000[/color]", Text(TalismanUpgradeTips.Instance, "Content1/consume_list/0/consume_num"));
        Click(TalismanUpgradeTips.Instance, "Content1/confirm");
        Assert.Equal(string.Format(Msg(340), "金币"), GetWayTip());

        UIManager.Instance.CloseOrReturnUIForms("GetWayPanel");
        MainUI.LoginMsg.lGameGold = 5000;
        Until(() => !UIManager.Instance.IsShowUIForm("TalismanUpgradeTips"));
        Click(train, "magic/bt_fenjie");
        Click(TalismanUpgradeTips.Instance, "Content1/confirm");
        Assert.Equal("magicId=5001&userBatteryId=1", server.Requests("Magic/MagicUpgrade").Last());
    }

    /// <summary>
    /// A spirit upgrades only with all its materials: one short opens their ways to get, one with
    /// enough sends the upgrade of that spirit.
    /// </summary>
    [Fact]
    public void SpiritUpgradeNeedsAllItsMaterials()
    {
        HLTrain train = Train();
        Click(train, "magic1");
        Until(() => Text(train, "magic/zhanli_num") == "800");
        Click(train, "magic/yuanhun");
        Until(() => ((GList)Get(SpiritPanel.Instance, "yh_list")).numItems == 2);

        Click(SpiritPanel.Instance, "yh_list/1/bt_updage");
        Click(SpiritUpgradePanel.Instance, "Content/bt_lock");
        Assert.Equal(string.Format(Msg(340), "元魂石"), GetWayTip());

        UIManager.Instance.CloseOrReturnUIForms("GetWayPanel");
        Click(SpiritPanel.Instance, "yh_list/0/bt_updage");
        Click(SpiritUpgradePanel.Instance, "Content/bt_lock");
        Assert.Equal("userMagicSoulId=51&spiritId=6001", server.Requests("Magic/MagicSoulUpgrade").Last());
        Until(() => !UIManager.Instance.IsShowUIForm("SpiritUpgradePanel"));
    }
}
