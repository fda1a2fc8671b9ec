using System.Linq;
using FairyGUI;
using UnityEngine;
using Xunit;
using static TestGame;

public class HubTests
{
    public HubTests()
    {
        Reset();
        MainUI.LoginMsg = new CMD_GP_LogonSuccess { dwUserID = 10001, lGameGold = 100000, lGoldIngots = 500, szNickname = "测试玩家" };
    }

    /// <summary>
    /// Whether the log shows that UIManager was asked for the screen: shown, or logged as missing.
    /// </summary>
    private static bool Asked(string log, string name)
    {
        return log.Contains("UIManager: show " + name) || log.Contains("UIManager: no form named " + name);
    }

    private static void OpenMainUI()
    {
        UIManager.Instance.ShowUIForms("MainUI", true);
        Until(() => Text("MainUI/MainUI/role/name") == "测试玩家");
    }

    /// <summary>
    /// From the login the lobby shows the role's name (asked of the server) and the currencies of
    /// the logon packet.
    /// </summary>
    [Fact]
    public void MainUIShowsTheRoleAndTheLoginsCurrencies()
    {
        OpenMainUI();

        Assert.Equal("测试玩家", Text("MainUI/MainUI/role/name"));
        Assert.Equal("100000", Text("MainUI/MainUI/money/CoinValue"));
        Assert.Equal("500", Text("MainUI/MainUI/gold/CoinValue"));
        Assert.Equal("ui://HuluUi/head_vip1", ((GLoader)Player.Find("MainUI/MainUI/role/vip")).url);
        Assert.Equal("8", Text("MainUI/MainUI/leaf/CoinValue"));
    }

    /// <summary>
    /// Opened from the login while the server fails the role's unlock data (RealTimeData), the
    /// lobby shows the daily match and the contest locked and finishes its setup.
    /// </summary>
    [Fact]
    public void WithoutTheUnlockDataTheLobbyShowsTheModesLocked()
    {
        uint uid = MainUI.LoginMsg.dwUserID;
        MainUI.LoginMsg.dwUserID = 10005;
        try
        {
            UIManager.Instance.ShowUIForms("MainUI", true);

            Assert.Equal(1, ((GButton)Player.Find("MainUI/MainUI/mode02")).GetController("suoding").selectedIndex);
            Assert.Equal(1, ((GButton)Player.Find("MainUI/MainUI/mode05")).GetController("suoding").selectedIndex);
            Assert.True(Until(() => Requests("GetPVPConfig").Count > 0));
        }
        finally
        {
            MainUI.LoginMsg.dwUserID = uid;
        }
    }

    /// <summary>
    /// An attribute update from the lobby link changes the one currency it carries; the other
    /// keeps the login's value.
    /// </summary>
    [Fact]
    public void AnAttributeUpdateShowsTheNewGold()
    {
        OpenMainUI();

        Singleton<GameEventManager>.Instance.Invoke(new CMD_GP_UserAttrUpdate { attrType_Enum = (uint)LedgerAttrType.GAME_GOLD, llValue = 123456 });
        Assert.Equal("123456", Text("MainUI/MainUI/money/CoinValue"));
        Assert.Equal("500", Text("MainUI/MainUI/gold/CoinValue"));

        Singleton<GameEventManager>.Instance.Invoke(new CMD_GP_UserAttrUpdate { attrType_Enum = (uint)LedgerAttrType.USER_VIP_GIFT_PACK_GOT_COUNT, llValue = 3 });
        Assert.Equal("123456", Text("MainUI/MainUI/money/CoinValue"));
        Assert.Equal("3", Text("MainUI/MainUI/leaf/CoinValue"));
    }

    /// <summary>
    /// The lobby's buttons open their screens by name; a screen no class has yet is logged.
    /// </summary>
    [Fact]
    public void LobbyButtonsOpenTheirScreensByName()
    {
        OpenMainUI();
        string log = Log(() =>
        {
            Player.Click("MainUI/MainUI/news");
            Player.Click("MainUI/MainUI/mode03");
        });
        Assert.True(Asked(log, "Mail"));
        Assert.True(Asked(log, "MonsterMode"));

        Player.Click("MainUI/MainUI/role/Icon");
        Until(() => Text("RoleMessage/RoleMessage/Content/nickName") == "测试玩家");
        Assert.True(UIManager.Instance.IsShowUIForm("RoleMessage"));
    }

    /// <summary>
    /// The help page's box opens the item tip of the box prop (20022): its name and its text.
    /// </summary>
    [Fact]
    public void HelpPanelsBoxShowsTheBoxPropsTip()
    {
        OpenMainUI();
        Player.Click("MainUI/MainUI/quick");
        Player.Click(Pane("HelpPanel") + "Content/icon_box_click");

        Assert.Equal("宝箱", Text("TipsBox/TipsBox/title"));
        Assert.Equal("打开可获得随机奖励", Text("TipsBox/TipsBox/tips"));
    }

    /// <summary>
    /// The role's screen shows the role's data from the server, and from it the VIP screen opens
    /// at the next level.
    /// </summary>
    [Fact]
    public void RoleMessageShowsTheRolesData()
    {
        UIManager.Instance.ShowUIForms("RoleMessage");
        Until(() => Text("RoleMessage/RoleMessage/Content/nickName") == "测试玩家");

        Assert.Equal("10001", Text("RoleMessage/RoleMessage/Content/uid_num"));
        Assert.Equal(string.Format(Msg(244), 100), Text("RoleMessage/RoleMessage/Content/times_num"));
        Assert.Equal("ui://HuluUi/head_vip1", ((GLoader)Player.Find("RoleMessage/RoleMessage/Content/vipProgressIcon")).url);

        Player.Click("RoleMessage/RoleMessage/Content/rise");
        Until(() => Text("VIPPanel/VIPPanel/Content/level") != null);
        Assert.Equal("VIP2", Text("VIPPanel/VIPPanel/Content/level"));
        Assert.Equal(string.Format(Msg(2005), 50, 2), Text("VIPPanel/VIPPanel/Content/next_tips"));
        Assert.Equal(3, ((GList)Player.Find("VIPPanel/VIPPanel/Content/desc_list")).numItems);
        Assert.Equal("解锁VIP2头像框", Text("VIPPanel/VIPPanel/Content/desc_list/1/info"));
    }

    /// <summary>
    /// A CD key is sent with the player's id and the server's answer is shown: its rewards.
    /// </summary>
    [Fact]
    public void ExchangeCDKeySendsTheKeyAndShowsTheRewards()
    {
        UIManager.Instance.ShowUIForms("ExchangeCDKey");
        Player.Type("ExchangeCDKey/gift_exchange/Content/number", "ABC123");
        Player.Click("ExchangeCDKey/gift_exchange/Content/exchange");

        Assert.StartsWith("uid=10001&cdkey=ABC123&ip=", Requests("Charge/PayCard2").Single());
        Assert.True(UIManager.Instance.IsShowUIForm("ReceiveRewardPanel"));
        Assert.Equal("10000", Text("ReceiveRewardPanel/prize/gift_list/0/prize/count"));
        Assert.Equal("金币", Text("ReceiveRewardPanel/prize/gift_list/0/prize/name"));
        Until(() => !UIManager.Instance.IsShowUIForm("ExchangeCDKey"));
        Assert.False(UIManager.Instance.IsShowUIForm("ExchangeCDKey"));
    }

    /// <summary>
    /// The settings' switches flip (music off stops it) and are kept (PlayerPrefs) and shown
    /// again on the next open; switching account asks first, then goes back to the login form.
    /// </summary>
    [Fact]
    public void GameSetKeepsItsSwitchesAndSwitchesAccount()
    {
        PlayerPrefs.SetInt("BGM", 1);
        PlayerPrefs.SetInt("SoundEffect", 1);
        UIManager.Instance.ShowUIForms("GameSet");
        string log = Log(() => Player.Click("GameSet/Setting/Content/musicVolume"));
        Assert.Contains("AudioManager: music stopped", log);
        Assert.Equal(0, PlayerPrefs.GetInt("BGM"));

        Player.Click("GameSet/Setting/Content/frame/closeButton");
        Player.Frames(30);
        UIManager.Instance.ShowUIForms("GameSet");
        Assert.True(((GButton)Player.Find("GameSet/Setting/Content/musicVolume")).selected);
        Assert.False(((GButton)Player.Find("GameSet/Setting/Content/effectVoulume")).selected);

        Player.Click("GameSet/Setting/Content/change");
        Assert.Equal(Msg((int)Game_String_ID.ChangeAccount), Text("TipsBox/TipsBox/tips"));
        Player.Click("TipsBox/TipsBox/ok");
        Assert.True(UIManager.Instance.IsShowUIForm("MainLogin"));
        Assert.False(UIManager.Instance.IsShowUIForm("GameSet"));
    }

    /// <summary>
    /// Renaming asks for a name before sending anything; a name is sent and the server's answer
    /// shown.
    /// </summary>
    [Fact]
    public void ChangeNicknameAsksForANameThenSendsIt()
    {
        OpenMainUI();
        UIManager.Instance.ShowUIForms("ChangeNickname");
        Player.Click("ChangeNickname/change_name/Content/ok");
        Assert.Equal(Msg(2004), Text("TipsBox/TipsBox/tips"));
        Assert.Empty(Requests("User/UserUpdateNickName"));

        Player.Type("ChangeNickname/change_name/Content/name", "新名字");
        Player.Click("ChangeNickname/change_name/Content/ok");
        Assert.Equal("nickname=新名字&uid=10001", Requests("User/UserUpdateNickName").Single());
        Assert.Equal("昵称修改成功", Text("TipsBox/TipsBox/tips"));
        Assert.Equal("新名字", MainUI.LoginMsg.szNickname);
    }

    /// <summary>
    /// From the login the lobby shows the offline reward the server holds, and claiming it shows
    /// what was received.
    /// </summary>
    [Fact]
    public void TheOfflineRewardShowsAndIsClaimed()
    {
        OpenMainUI();
        string o = Pane("OffLineReward") + "Content/";
        Assert.Equal(string.Format(Msg(2003), 2, 30), Text(o + "time"));
        Assert.Equal("3000", Text(o + "gift_list/0/num"));

        Player.Click(o + "get");
        Assert.StartsWith("uid=10001&time=", Requests("OfflineAwardReceive").Single());
        Assert.Equal("3000", Text("ReceiveRewardPanel/prize/gift_list/0/prize/count"));
    }

    /// <summary>
    /// The lobby's logon ends with the server's notices, which scroll in the lobby's top news.
    /// </summary>
    [Fact]
    public void TheLobbysNoticeScrollsInTheTopNews()
    {
        UIManager.Instance.ShowUIForms("MainLogin");
        Player.Type("MainLogin/MainLogin/account", "test");
        Player.Type("MainLogin/MainLogin/password", "123456");
        Player.Click("MainLogin/MainLogin/login");

        Assert.True(Until(() => Text("MainUI/MainUI/top_news/info") == "系统公告：欢迎来到测试服务器"));
        Assert.True(Player.Find("MainUI/MainUI/top_news").visible);
    }
}
