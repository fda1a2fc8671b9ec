using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using FairyGUI;
using UnityEngine;
using Xunit;

/// <summary>
/// The server stand-in (stubs/GameServer) on ports of its own for the channels' requests, with the
/// forms it logs; the game's HTTP address points at it while the class runs.
/// </summary>
public class SdkServer : IDisposable
{
    private readonly Process server;
    private readonly List<string> log = new List<string>();
    private readonly string savedUrl;

    public SdkServer() : this(null) { }

    private SdkServer(string unused, [CallerFilePath] string testFile = "")
    {
        string folder = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", "stubs", "GameServer"));
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "run -- 18186 18306 18406") { WorkingDirectory = folder, RedirectStandardOutput = true };
        server = Process.Start(info);
        server.OutputDataReceived += (o, e) => { if (e.Data != null) { lock (log) { log.Add(e.Data); } } };
        server.BeginOutputReadLine();
        for (int i = 0; i < 600 && !Logged("GameServer: ready"); i++)
        {
            Thread.Sleep(100);
        }
        TestGame.Start();
        savedUrl = AndroidBuildConfig.Current.urlPrefix;
        AndroidBuildConfig.Current.urlPrefix = "http://127.0.0.1:18186";
    }

    private bool Logged(string line)
    {
        lock (log)
        {
            return log.Contains(line);
        }
    }

    /// <summary>
    /// The forms posted to path (such as "charge/CreateOrderID2"), oldest first.
    /// </summary>
    public List<string> Requests(string path)
    {
        Thread.Sleep(50);
        lock (log)
        {
            return log.Where(l => l.StartsWith("HTTP " + path + ".aspx")).Select(l => l.Substring(l.IndexOf(".aspx", StringComparison.Ordinal) + 6)).ToList();
        }
    }

    public void Dispose()
    {
        AndroidBuildConfig.Current.urlPrefix = savedUrl;
        server.Kill(true);
    }
}

public class SdkTests : IClassFixture<SdkServer>, IDisposable
{
    private readonly SdkServer server;
    private readonly ChannelAbstractFactory savedChannel;

    public SdkTests(SdkServer server)
    {
        this.server = server;
        savedChannel = ChannelAbstractFactory.channel;
        MainUI.LoginMsg = new CMD_GP_LogonSuccess { dwUserID = 10001, szNickname = "测试玩家" };
        UIManager.Instance.CleanUIForms();
        Network.plazaProtoQueue.Clear();
    }

    public void Dispose()
    {
        ChannelAbstractFactory.channel = savedChannel;
        SdkService.SetPaid(false);
        Network.plazaProtoQueue.Clear();
    }

    private static string Text(string path)
    {
        GObject o = Player.Find(path);
        return o == null ? null : o.text;
    }

    private static void Until(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Player.Frames(1);
        }
    }

    private static string Msg(int id)
    {
        return LoadTables.GetInstance().GetValue<Game_StringTable>(id).msg;
    }

    /// <summary>
    /// The settings' channel 0 makes the official channel, whose sign-in is the login form, with
    /// the WeChat bridge and the pay answer's receiver on the main camera.
    /// </summary>
    [Fact]
    public void DefaultChannelIsOfficialAndSignsInThroughTheLoginForm()
    {
        Assert.IsType<OfficialChannel>(ChannelAbstractFactory.channel);
        Assert.NotNull(Camera.main.GetComponent<CallWechatSDK>());
        Assert.NotNull(Camera.main.GetComponent<WechatPay>());

        ChannelAbstractFactory.channel.Login();
        Assert.True(MainLogin.Instance.isShowing);
        Player.Type("MainLogin/MainLogin/account", "test");
        Player.Click("MainLogin/MainLogin/login");

        RequestLogin request = (RequestLogin)Network.plazaProtoQueue.Single();
        Assert.Equal(LoginType.Common, request.loginType);
        Assert.Equal("test", request.userName);
    }

    /// <summary>
    /// A purchase on the official channel makes the order with the server, pays the WeChat order
    /// it gives and comes back unpaid, which the game says.
    /// </summary>
    [Fact]
    public void OfficialPurchaseMakesTheOrderAndComesBackUnpaid()
    {
        List<PayTypeChange> paid = new List<PayTypeChange>();
        Singleton<GameEventManager>.Instance.Register<PayTypeChange>(paid.Add);

        ChannelAbstractFactory.channel.Pay("12", PayType.Shop, "6");

        Assert.Equal("uid=10001&price=6&channel=0&ctype=12", server.Requests("charge/CreateOrderID2").Last());
        Assert.Equal("202601010001", UIUtility.Instance.payListId);
        Assert.Equal(PayType.Shop, UIUtility.Instance.payType);
        Assert.Equal(Msg(1005), Text("TipsBox/TipsBox/tips"));
        Assert.Empty(paid);
    }

    /// <summary>
    /// Only when a test makes the payment stand-in answer paid does the purchase count: the pay
    /// type is announced and no failure is shown.
    /// </summary>
    [Fact]
    public void APaidAnswerAnnouncesThePayType()
    {
        List<PayTypeChange> paid = new List<PayTypeChange>();
        Singleton<GameEventManager>.Instance.Register<PayTypeChange>(paid.Add);
        SdkService.SetPaid(true);

        ChannelAbstractFactory.channel.Pay("3", PayType.MonthlyCard, "30");

        Assert.Equal(PayType.MonthlyCard, paid.Single().type);
        Assert.Null(Player.Find("TipsBox"));
    }

    /// <summary>
    /// A channel whose server answer is read as the account type (Baidu): the SDK's sign-in gives
    /// back the account entered, the server turns it into the game account, and the lobby login
    /// is queued with it.
    /// </summary>
    [Fact]
    public void BaiduSignInQueuesTheLobbyLoginOfTheServersAccount()
    {
        PlayerPrefs.SetString("account", "test");
        ChannelAbstractFactory.channel = ChannelAbstractFactory.Create(1370);
        ChannelAbstractFactory.channel.CheckComponent(false);

        ChannelAbstractFactory.channel.Login();

        Assert.StartsWith("uid=test&accessToken=", server.Requests("InterfaceQpApi/login/baiduLogin").Last());
        RequestLogin request = (RequestLogin)Network.plazaProtoQueue.Single();
        Assert.Equal(LoginType.SDKLogin, request.loginType);
        Assert.Equal("test", request.userName);
        Assert.Equal("e10adc3949ba59abbe56e057f20f883e", request.md5Password);
        Assert.Equal("e10adc3949ba59abbe56e057f20f883e", PlayerPrefs.GetString("password"));
    }

    /// <summary>
    /// A channel whose server answer is read as JSON text (vivo) does the same.
    /// </summary>
    [Fact]
    public void VivoSignInQueuesTheLobbyLoginOfTheServersAccount()
    {
        PlayerPrefs.SetString("account", "test");
        ChannelAbstractFactory.channel = ChannelAbstractFactory.Create(1290);
        ChannelAbstractFactory.channel.CheckComponent(false);

        ChannelAbstractFactory.channel.Login();

        Assert.Matches("^token=[0-9a-f]+&openid=test&name=test$", server.Requests("InterfaceQpApi/vivoLogin").Last());
        Assert.Equal("test", CallthirdSDK.s_openid);
        RequestLogin request = (RequestLogin)Network.plazaProtoQueue.Single();
        Assert.Equal(LoginType.SDKLogin, request.loginType);
        Assert.Equal("test", request.userName);
    }

    private const string Bind = "BindingPhonePanel/bangding/Content/";

    /// <summary>
    /// Binding a phone from the role's screen: a missing or short number gets the code's hint and
    /// sends nothing; a whole one is checked, the code is texted and the button counts down; then
    /// the code is sent with the number, the server's answer is shown and the panel closes.
    /// </summary>
    [Fact]
    public void BindingPhoneSendsTheNumberAndTheCodeAndShowsTheAnswers()
    {
        UIManager.Instance.ShowUIForms("RoleMessage");
        Until(() => Text("RoleMessage/RoleMessage/Content/nickName") == "测试玩家");
        Player.Click("RoleMessage/RoleMessage/Content/binding");
        int checks = server.Requests("InterfaceQpApi/User/UserCheckBoundTelPhone").Count;
        Player.Click(Bind + "getCodeBtn");
        Assert.Equal(Msg(134), Text("TipsBox/TipsBox/tips"));
        Player.Type(Bind + "phoneInput", "1380013800");
        Player.Click(Bind + "getCodeBtn");
        Assert.Equal(checks, server.Requests("InterfaceQpApi/User/UserCheckBoundTelPhone").Count);

        Player.Type(Bind + "phoneInput", "13800138000");
        Player.Click(Bind + "getCodeBtn");
        Assert.Equal("uid=10001&phone=13800138000", server.Requests("InterfaceQpApi/User/UserCheckBoundTelPhone").Last());
        Assert.Equal("phone=13800138000&type=2", server.Requests("InterfaceQpApi/sendsms2").Last());
        Assert.Equal("验证码已发送", Text("TipsBox/TipsBox/tips"));
        Player.Frames(31);
        Assert.Equal(string.Format(Msg(131), 60), Text(Bind + "getCodeBtn"));

        Player.Click(Bind + "confirmBtn");
        Assert.Equal(Msg(135), Text("TipsBox/TipsBox/tips"));
        Player.Type(Bind + "codeInput", "123456");
        Player.Click(Bind + "confirmBtn");
        Assert.Equal("uid=10001&phone=13800138000&type=2&code=123456", server.Requests("InterfaceQpApi/User/UserBindTelePhone").Last());
        Assert.Equal("绑定成功", Text("TipsBox/TipsBox/tips"));
        Until(() => !UIManager.Instance.IsShowUIForm("BindingPhonePanel"));
        Assert.False(UIManager.Instance.IsShowUIForm("BindingPhonePanel"));
    }
}
