/*
 * Base for per-channel login, payment and reporting: Create maps a channel id to a subclass,
 * subclasses must implement login and the two post-login handlers, and the virtual hooks default
 * to doing nothing or allowing the feature. Shared helpers log payment results and queue a lobby
 * login with credentials from the server.
 */
using UnityEngine;

/// <summary>
/// 渠道基类：登录、支付和上报各渠道各自实现。渠道由配置文件的 channelID 创建（Main 启动时），
/// channelID 即各渠道下单时报给服务器的渠道号，其余为官方渠道。
/// </summary>
public abstract class ChannelAbstractFactory
{
    /// <summary>
    /// Shared by callers; Create does not assign it.
    /// </summary>
    public static ChannelAbstractFactory channel;

    /// <summary>
    /// The channel of a channelID: 1250 gives HuaweiChannel, an unknown one OfficialChannel.
    /// </summary>
    public static ChannelAbstractFactory Create(int channelID)
    {
        // Each listed id maps to one channel class; any other id, including 0 or a negative one,
        // falls back to OfficialChannel.
        switch (channelID)
        {
            case 1250: return new HuaweiChannel();
            case 1260: return new Qh360Channel();
            case 1280: return new M4399Channel();
            case 1290: return new VivoChannel();
            case 1300: return new SogouChannel();
            case 1320: return new OppoChannel();
            case 1340: return new MeizuChannel();
            case 1350: return new Wan17Channel();
            case 1360: return new LenovoChannel();
            case 1370: return new BaiduChannel();
            case 1380: return new BlackSharkChannel();
            case 1390: return new DownJoyChannel();
            case 1400: return new KuaishouChannel();
            case 1410: return new ToutiaoChannel();
            case 1420: return new ZhangxinChannel();
            default: return new OfficialChannel();
        }
    }

    /// <summary>
    /// 启动对象（挂着 Main 的 GameObject）
    /// </summary>
    public static GameObject GetHlwMainGo()
    {
        // Finds an active object named Main; GameObject.Find gives null when there is none.
        return GameObject.Find("Main");
    }

    public abstract void Login();
    public abstract void AfterLoginOfHttpMsg(HttpMsg msg);
    public abstract void AfterLoginOfHttpConvert(HttpConvert msg);
    public virtual void CheckComponent(bool dev) { }
    public virtual void CallBackSdkLogin(string message) { }
    public virtual void Pay(string ctype, PayType et, string price) { }
    public virtual string AndroidJavaObjectClassName() { return string.Empty; }
    /// <summary>
    /// Feature switches default to true, so a channel overrides only the ones it turns off.
    /// </summary>
    public virtual bool OpenSSCF() { return true; }
    public virtual void ReportRoleMsg(CMD_GP_LogonSuccess lgMsg) { }
    public virtual bool OpenLuckyLottery() { return true; }
    public virtual void Logout() { }
    public virtual bool IsCanBindMobile() { return true; }
    public virtual void UpdateUserInfo(PlayerData pd) { }
    public virtual void CheckAccessToken(FairyGUI.GButton go) { }
    public virtual bool OpenSwitchAccount() { return true; }

    /// <summary>
    /// 下单结果日志
    /// </summary>
    protected void LogPay(string ctype, PayType et, string price, int code, object data, string msg)
    {
        Debug.Log("Pay " + GetType().Name + " ctype: " + ctype + " payType: " + et + " price: " + price + " code: " + code + " data: " + data + " msg: " + msg);
    }

    /// <summary>
    /// 用服务器返回的账号密码登录大厅
    /// </summary>
    protected void RequestWebLogin(string username, string pwd)
    {
        // The password is stored locally before the request is queued, so it is kept even if that
        // login later fails.
        PlayerPrefs.SetString("password", pwd);
        Network.plazaProtoQueue.Enqueue(new RequestLogin
        {
            loginType = LoginType.SDKLogin,
            userName = username,
            md5Password = pwd
        });
    }
}
