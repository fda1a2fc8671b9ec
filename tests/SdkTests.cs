using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class SdkTests : IDisposable
{
    private readonly ChannelAbstractFactory savedChannel;

    public SdkTests()
    {
        Reset();
        savedChannel = ChannelAbstractFactory.channel;
        MainUI.LoginMsg = new CMD_GP_LogonSuccess { dwUserID = 10001, szNickname = "测试玩家" };
        Network.plazaProtoQueue.Clear();
    }

    public void Dispose()
    {
        ChannelAbstractFactory.channel = savedChannel;
        SdkService.SetPaid(false);
        Network.plazaProtoQueue.Clear();
    }

    /// <summary>
    /// The official channel's sign-in is the login form.
    /// </summary>
    [Fact]
    public void OfficialSignInShowsTheLoginForm()
    {
        ChannelAbstractFactory.channel.Login();

        Assert.True(MainLogin.Instance.isShowing);
    }

    /// <summary>
    /// A purchase on the official channel makes the order with the server, pays the WeChat order
    /// it gives and comes back unpaid, which the game says; only when a test makes the payment
    /// stand-in answer paid is the pay type announced, with no failure shown.
    /// </summary>
    [Fact]
    public void OfficialPurchaseMakesTheOrderAndComesBackUnpaidUnlessPaid()
    {
        List<PayTypeChange> paid = new List<PayTypeChange>();
        Singleton<GameEventManager>.Instance.Register<PayTypeChange>(paid.Add);

        ChannelAbstractFactory.channel.Pay("12", PayType.Shop, "6");

        Assert.Equal("uid=10001&price=6&channel=0&ctype=12", Requests("charge/CreateOrderID2").Single());
        Assert.Equal("202601010001", UIUtility.Instance.payListId);
        Assert.Equal(PayType.Shop, UIUtility.Instance.payType);
        Assert.Equal(Msg(1005), Text("TipsBox/TipsBox/tips"));
        Assert.Empty(paid);

        UIManager.Instance.CleanUIForms();
        SdkService.SetPaid(true);
        ChannelAbstractFactory.channel.Pay("3", PayType.MonthlyCard, "30");
        Assert.Equal(PayType.MonthlyCard, paid.Single().type);
        Assert.Null(Player.Find("TipsBox"));
    }

    /// <summary>
    /// On a channel that signs in through its SDK (Baidu, whose server answer is read as the
    /// account type) the login button starts that sign-in, once: the SDK gives back the account
    /// entered, the server turns it into the game account, and the lobby login is queued with it.
    /// </summary>
    [Fact]
    public void LoginButtonSignsInThroughTheChannelsSdkOnce()
    {
        ChannelAbstractFactory.channel = ChannelAbstractFactory.Create(1370);
        ChannelAbstractFactory.channel.CheckComponent(false);
        UIManager.Instance.ShowUIForms("MainLogin");
        Player.Type("MainLogin/MainLogin/account", "test");

        Player.Click("MainLogin/MainLogin/login");
        Player.Click("MainLogin/MainLogin/login");

        Assert.StartsWith("uid=test&accessToken=", Requests("InterfaceQpApi/login/baiduLogin").Single());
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

        Assert.Matches("^token=[0-9a-f]+&openid=test&name=test$", Requests("InterfaceQpApi/vivoLogin").Single());
        Assert.Equal("test", CallthirdSDK.s_openid);
        RequestLogin request = (RequestLogin)Network.plazaProtoQueue.Single();
        Assert.Equal(LoginType.SDKLogin, request.loginType);
        Assert.Equal("test", request.userName);
    }

    /// <summary>
    /// A channel that reads its order as an object (Baidu's ClientSignRequest) hands it to its SDK,
    /// which comes back unpaid: the game says so and nothing is announced as paid.
    /// </summary>
    [Fact]
    public void ChannelOrderObjectReachesTheSdkAndComesBackUnpaid()
    {
        List<PayTypeChange> paid = new List<PayTypeChange>();
        Singleton<GameEventManager>.Instance.Register<PayTypeChange>(paid.Add);
        ChannelAbstractFactory.channel = ChannelAbstractFactory.Create(1370);
        ChannelAbstractFactory.channel.CheckComponent(false);

        ChannelAbstractFactory.channel.Pay("12", PayType.Shop, "6");

        Assert.Equal("uid=10001&price=6&channel=1370&ctype=12", Requests("charge/CreateOrderID2").Single());
        Assert.Equal("202601010001", UIUtility.Instance.payListId);
        Assert.Equal(Msg(1005), Text("TipsBox/TipsBox/tips"));
        Assert.Empty(paid);
    }

    /// <summary>
    /// When the server cannot answer a channel's sign-in, the sign-in ends there: no lobby login
    /// is queued, and the game goes on.
    /// </summary>
    [Fact]
    public void AChannelSignInTheServerCannotAnswerQueuesNoLogin()
    {
        string url = AndroidBuildConfig.Current.urlPrefix;
        PlayerPrefs.SetString("account", "test");
        AndroidBuildConfig.Current.urlPrefix = "http://127.0.0.1:1";
        try
        {
            foreach (int id in new[] { 1250, 1260, 1280, 1290, 1300, 1320, 1340, 1350, 1360, 1370, 1380, 1390 })
            {
                ChannelAbstractFactory.channel = ChannelAbstractFactory.Create(id);
                ChannelAbstractFactory.channel.CheckComponent(false);
                ChannelAbstractFactory.channel.Login();
            }
        }
        finally
        {
            AndroidBuildConfig.Current.urlPrefix = url;
        }

        Assert.Empty(Network.plazaProtoQueue);
    }

    /// <summary>
    /// When the server gives no order for a channel's purchase, the channel's SDK is not asked to
    /// pay: no unpaid tip is shown and the order under way stays as it was.
    /// </summary>
    [Fact]
    public void AChannelOrderTheServerDoesNotGiveCallsNoPaySdk()
    {
        string url = AndroidBuildConfig.Current.urlPrefix;
        string order = UIUtility.Instance.payListId;
        AndroidBuildConfig.Current.urlPrefix = "http://127.0.0.1:1";
        try
        {
            foreach (int id in new[] { 1250, 1260, 1290, 1300, 1360, 1370, 1380, 1390 })
            {
                ChannelAbstractFactory.channel = ChannelAbstractFactory.Create(id);
                ChannelAbstractFactory.channel.CheckComponent(false);
                ChannelAbstractFactory.channel.Pay("12", PayType.Shop, "6");
            }
        }
        finally
        {
            AndroidBuildConfig.Current.urlPrefix = url;
        }

        Assert.Equal(order, UIUtility.Instance.payListId);
        Assert.Null(Player.Find("TipsBox"));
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
        Player.Click(Bind + "getCodeBtn");
        Assert.Equal(Msg(134), Text("TipsBox/TipsBox/tips"));
        Player.Type(Bind + "phoneInput", "1380013800");
        Player.Click(Bind + "getCodeBtn");
        Assert.Empty(Requests("InterfaceQpApi/User/UserCheckBoundTelPhone"));

        Player.Type(Bind + "phoneInput", "13800138000");
        Player.Click(Bind + "getCodeBtn");
        Assert.Equal("uid=10001&phone=13800138000", Requests("InterfaceQpApi/User/UserCheckBoundTelPhone").Single());
        Assert.Equal("phone=13800138000&type=2", Requests("InterfaceQpApi/sendsms2").Single());
        Assert.Equal("验证码已发送", Text("TipsBox/TipsBox/tips"));
        Player.Frames(31);
        Assert.Equal(string.Format(Msg(131), 60), Text(Bind + "getCodeBtn"));

        Player.Click(Bind + "confirmBtn");
        Assert.Equal(Msg(135), Text("TipsBox/TipsBox/tips"));
        Player.Type(Bind + "codeInput", "123456");
        Player.Click(Bind + "confirmBtn");
        Assert.Equal("uid=10001&phone=13800138000&type=2&code=123456", Requests("InterfaceQpApi/User/UserBindTelePhone").Single());
        Assert.Equal("绑定成功", Text("TipsBox/TipsBox/tips"));
        Until(() => !UIManager.Instance.IsShowUIForm("BindingPhonePanel"));
        Assert.False(UIManager.Instance.IsShowUIForm("BindingPhonePanel"));
    }
}
