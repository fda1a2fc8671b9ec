using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using Xunit;
using static TestGame;

public class EquipTests
{
    public EquipTests()
    {
        Reset();
        MainUI.LoginMsg = new CMD_GP_LogonSuccess { dwUserID = 10001, lGameGold = 100000, lGoldIngots = 500, lGameJH = 100, lGameTS = 100 };
    }

    private static string GetWayTip()
    {
        return UIManager.Instance.IsShowUIForm("GetWayPanel") ? Text(Pane("GetWayPanel") + "Content/tip") : null;
    }

    /// <summary>
    /// The equipment screen at the page; its pane's path.
    /// </summary>
    private static string Equipment(int page)
    {
        UIManager.Instance.ShowUIForms("EquipmentPanel", page, 1);
        return Pane("EquipmentPanel");
    }

    /// <summary>
    /// The forge lists the category's items with the picked one's materials (gold apart); short of
    /// gold it opens the ways to get gold and sends nothing, else it forges and shows the item.
    /// </summary>
    [Fact]
    public void ForgeNeedsTheGoldItShowsAndSendsTheForge()
    {
        string e = Equipment(1);
        Player.Find(e + "create/consume_Num1").text = string.Empty;
        Until(() => Text(e + "create/consume_Num1") == "2000");

        Assert.Equal(3, ((GList)Player.Find(e + "create/equipment_list1")).numItems);
        Assert.Contains("青锋衣", Text(e + "create/equipment/name"));
        Assert.Equal(1, ((GList)Player.Find(e + "create/material_list1")).numItems);
        Assert.Equal("8/5", Text(e + "create/material_list1/0/num"));

        MainUI.LoginMsg.lGameGold = 1999;
        Player.Click(e + "create/bt_duanzao");
        Assert.Equal(Msg(234), GetWayTip());
        Assert.Empty(Requests("Equipment/EquipmentProduction"));

        UIManager.Instance.CloseOrReturnUIForms("GetWayPanel");
        MainUI.LoginMsg.lGameGold = 2000;
        Player.Click(e + "create/bt_duanzao");
        Assert.Equal("uid=10001&usereid=11&equipmentid=1001&nextequipmentid=0&type=1", Requests("Equipment/EquipmentProduction").Single());
        Assert.True(EquipmentPanel.Instance.createSucess.visible);
        Assert.Contains("青锋衣", EquipmentPanel.Instance.createSucess.GetChild("name").text);
    }

    /// <summary>
    /// Strengthening compares the item with its next level and sends the step; an item at grade 4
    /// and five stars shows the maxed page and asks for no next level; an item of one attribute
    /// compares that one only.
    /// </summary>
    [Fact]
    public void StrengthenShowsTheNextLevelAndStopsAtTheCap()
    {
        string e = Equipment(2);
        Until(() => ((GList)Player.Find(e + "strengthen/material_list2")).numItems == 1 && Text(e + "strengthen/consume_Num2") == "3000");

        Assert.Equal(0, EquipmentPanel.Instance.strengthenContent.GetController("jibie").selectedIndex);
        Assert.Equal("0.5%", Text(e + "strengthen/gong2_changeNum2"));
        Assert.Equal("6/4", Text(e + "strengthen/material_list2/0/num"));
        Player.Click(e + "strengthen/bt_qianghua");
        Assert.Equal("uid=10001&usereid=11&equipmentid=1001&nextequipmentid=1001&type=2", Requests("Equipment/EquipmentProduction").Last());

        int asked = Requests("Equipment/EquipmentstrengthenList").Count;
        Player.Click(e + "strengthen/equipment_list/1");
        Assert.Equal(1, EquipmentPanel.Instance.strengthenContent.GetController("jibie").selectedIndex);
        Assert.True(Player.Find(e + "strengthen/equipment1/manji").visible);
        Assert.Equal(asked, Requests("Equipment/EquipmentstrengthenList").Count);

        Player.Click(e + "strengthen/equipment_list/2");
        Until(() => Text(e + "strengthen/consume_Num2") == "500");
        Assert.Equal("equipmentid=1003", Requests("Equipment/EquipmentstrengthenList").Last());
        Assert.Equal("40", Text(e + "strengthen/gong1_changeNum"));
        Assert.False(Player.Find(e + "strengthen/gong2_changeNum1").visible);
    }

    /// <summary>
    /// A socket opens once the item reaches its grade and, at that grade, its stars; the open
    /// socket lists its colour's gems, and a gem is set through its tips.
    /// </summary>
    [Fact]
    public void InlayLocksSocketsBelowTheirGradeAndSetsAGem()
    {
        string e = Equipment(3);
        Until(() => ((GList)Player.Find(e + "inlay/gem_list")).numItems == 4);

        EquipmentGemItem[] sockets = Enumerable.Range(0, 3).Select(i => (EquipmentGemItem)Player.Find(e + "inlay/zhulin_list/" + i)).ToArray();
        Assert.Equal(0, sockets[0].GetController("qian").selectedIndex);
        Assert.Equal("赤炎石", sockets[0].GetChild("name").text);
        Assert.Equal(2, sockets[1].GetController("qian").selectedIndex);
        Assert.Equal("精良五星开启", sockets[1].GetChild("lock_text").text);
        Assert.Equal(2, sockets[2].GetController("qian").selectedIndex);
        Assert.Equal("史诗一星开启", sockets[2].GetChild("lock_text").text);

        Player.Click(e + "inlay/gem_list/1");
        Until(() => Text(Pane("EquipmentGemTips") + "Content/name") == "赤炎石");
        Assert.True(Player.Find(Pane("EquipmentGemTips") + "Content/into").visible);
        Player.Click(Pane("EquipmentGemTips") + "Content/into");
        Assert.Equal("id=21&changeid=22&usereid=11&spirittype=1&groovetype=1", Requests("Equipment/SpiritIntoOut").Last());
        Assert.True(EquipmentPanel.Instance.setSucess.visible);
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
        string e = Equipment(4);
        Until(() => ((GList)Player.Find(e + "remix/material_list")).numItems == 96);

        Player.Click(e + "remix/material_list/0");
        Player.Click(e + "remix/material_list/3");
        Assert.Equal(Msg(411), Text("TipsBox/TipsBox/tips"));
        Player.Click(e + "remix/material_list/1");
        Player.Click(e + "remix/material_list/2");
        Assert.Equal("spirits=7001,7001,7001", Requests("Equipment/EquipmentSpiritReward").Last());
        Assert.Equal("100%", Text(e + "remix/pinjie"));

        Player.Click(e + "remix/bt_compound");
        Assert.Equal("id=21,22,23&spirits=7001,7001,7001", Requests("Equipment/EquipmentSpiritCompose").Last());
        Assert.Equal("赤炎晶", Text(e + "remix/name"));
        Assert.True(EquipmentPanel.Instance.upgradeSuccess.visible);

        // The fuse used up the three gems and emptied their slots: fuse again sends nothing.
        Player.Click(e + "remix/bt_compound");
        Assert.Single(Requests("Equipment/EquipmentSpiritCompose"));
    }

    /// <summary>
    /// The cannon training screen once the cannon's data is shown; its pane's path.
    /// </summary>
    private static string Train()
    {
        UIManager.Instance.ShowUIForms("HLTrain");
        Until(() => Text(Pane("HLTrain") + "zhanli_num1") == "5300");
        return Pane("HLTrain");
    }

    /// <summary>
    /// The cannon's talisman page; the training screen's pane's path.
    /// </summary>
    private static string Magic()
    {
        string t = Train();
        Player.Click(t + "magic1");
        Until(() => Text(t + "magic/zhanli_num") == "800");
        return t;
    }

    /// <summary>
    /// The description tab adds up the cannon's attribute sources: the first four rows as numbers,
    /// the rates with "%"; attack counts the physical or magic one the cannon has.
    /// </summary>
    [Fact]
    public void DescriptionSumsTheCannonsAttributeSources()
    {
        string t = Train();
        Player.Click(t + "sz1");

        Assert.Equal(Msg(341), Text(t + "wuligj_title"));
        Assert.Equal("1500", Text(t + "shengmin"));
        Assert.Equal("500", Text(t + "wuligj"));
        Assert.Equal("100", Text(t + "fashufy"));
        Assert.Equal("4%", Text(t + "ts_zhongji"));
        Assert.Equal("3%", Text(t + "shengminjc"));
    }

    /// <summary>
    /// Training checks the pills and gold it costs before it asks; short of pills it opens their
    /// ways to get, else it sends the train and shows the experience answered.
    /// </summary>
    [Fact]
    public void TrainingNeedsItsPillsAndShowsTheNewExperience()
    {
        string t = Train();
        MainUI.LoginMsg.lGameJH = 9;
        Player.Click(t + "train");
        Assert.Equal(Msg(237), GetWayTip());
        Assert.Empty(Requests("battery/upgradebattery"));

        UIManager.Instance.CloseOrReturnUIForms("GetWayPanel");
        MainUI.LoginMsg.lGameJH = 10;
        Player.Click(t + "train");
        Until(() => ((GProgressBar)Player.Find(t + "prograssBar")).value == 4);
        Assert.Equal("uid=10001&upropid=101&isten=False", Requests("battery/upgradebattery").Single());
    }

    /// <summary>
    /// A skill upgrade checks the books it costs before it asks: short of them it opens their ways
    /// to get, else it sends the upgrade of that skill.
    /// </summary>
    [Fact]
    public void SkillUpgradeNeedsItsBooks()
    {
        string t = Train();
        MainUI.LoginMsg.lGameTS = 9;
        Player.Click(t + "jn_bisha/upGrade");
        Assert.Equal(Msg(238), GetWayTip());
        Assert.Empty(Requests("battery/upgradeskill"));

        UIManager.Instance.CloseOrReturnUIForms("GetWayPanel");
        MainUI.LoginMsg.lGameTS = 10;
        Player.Click(t + "jn_bisha/upGrade");
        Assert.Equal("uid=10001&upropid=101&skillid=101", Requests("battery/upgradeskill").Single());
    }

    /// <summary>
    /// A cannon the server marks ready (lockflag 2) is unlocked as the training screen shows it,
    /// once: the unlock screen shows, and the list then has it unlocked.
    /// </summary>
    [Fact]
    public void ACannonReadyToUnlockIsUnlockedOnce()
    {
        MainUI.LoginMsg.dwUserID = 10002;
        string t = Train();
        Assert.True(Until(() => UIManager.Instance.IsShowUIForm("UnlockHLPanel")));
        Player.Frames(30);
        Assert.Equal(new[] { "uid=10002&bid=2" }, Requests("battery/unlockbattery").Distinct());
        Assert.False(Player.Find(t + "HLIconList/1/can").visible);
    }

    /// <summary>
    /// The talisman upgrade counts gold as the player's own; short of it the tips close onto the
    /// ways to get gold, else the upgrade is sent for the cannon.
    /// </summary>
    [Fact]
    public void TalismanUpgradeNeedsItsGoldAndIsSentForTheCannon()
    {
        string t = Magic();
        Assert.Contains("如意", Text(t + "magic/ruyi_name"));

        MainUI.LoginMsg.lGameGold = 4999;
        Player.Click(t + "magic/bt_fenjie");
        Assert.Equal("[color=#ff0000]4999/5000[/color]", Text(Pane("TalismanUpgradeTips") + "Content1/consume_list/0/consume_num"));
        Player.Click(Pane("TalismanUpgradeTips") + "Content1/confirm");
        Assert.Equal(string.Format(Msg(340), "金币"), GetWayTip());

        UIManager.Instance.CloseOrReturnUIForms("GetWayPanel");
        MainUI.LoginMsg.lGameGold = 5000;
        Until(() => !UIManager.Instance.IsShowUIForm("TalismanUpgradeTips"));
        Player.Click(t + "magic/bt_fenjie");
        Player.Click(Pane("TalismanUpgradeTips") + "Content1/confirm");
        Assert.Equal("magicId=5001&userBatteryId=1", Requests("Magic/MagicUpgrade").Last());
    }

    /// <summary>
    /// A spirit upgrades only with all its materials: one short opens their ways to get, one with
    /// enough sends the upgrade of that spirit, and the server may still refuse it.
    /// </summary>
    [Fact]
    public void SpiritUpgradeNeedsAllItsMaterials()
    {
        string t = Magic();
        Player.Click(t + "magic/yuanhun");
        Until(() => ((GList)Player.Find(Pane("SpiritPanel") + "yh_list")).numItems == 2);

        Player.Click(Pane("SpiritPanel") + "yh_list/1/bt_updage");
        Player.Click(Pane("SpiritUpgradePanel") + "Content/bt_lock");
        Assert.Equal(string.Format(Msg(340), "元魂石"), GetWayTip());

        UIManager.Instance.CloseOrReturnUIForms("GetWayPanel");
        Player.Click(Pane("SpiritPanel") + "yh_list/0/bt_updage");
        Player.Click(Pane("SpiritUpgradePanel") + "Content/bt_lock");
        Assert.Equal("userMagicSoulId=51&spiritId=6001", Requests("Magic/MagicSoulUpgrade").Last());
        Until(() => !UIManager.Instance.IsShowUIForm("SpiritUpgradePanel"));

        // A refused upgrade or unlock shows the server's message, not the success.
        UIManager.Instance.ShowUIForms("SpiritUpgradePanel", new object[] { 6011, new List<MaterialData>(), 52 });
        Player.Click(Pane("SpiritUpgradePanel") + "Content/bt_lock");
        Assert.Equal("升级失败", Text("TipsBox/TipsBox/tips"));
        TipsBox.Instance.contentPane.GetChild("tips").text = string.Empty;
        UIManager.Instance.ShowUIForms("TalismanUpgradeTips", new object[] { 3, new List<MaterialData>(), new int[] { 52, 6011 } });
        Player.Click(Pane("TalismanUpgradeTips") + "Content1/confirm");
        Assert.Equal("升级失败", Text("TipsBox/TipsBox/tips"));
    }
}
