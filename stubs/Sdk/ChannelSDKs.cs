// Stand-ins for the channels' SDK bridges: the MonoBehaviours on the main camera through which
// the game reaches each vendor's Android SDK (sign-in, payment, role reports). There is no Java
// side here: each call goes to SdkService, the stand-in of the vendors' services, which answers
// sign-in with the account the user entered and payment with unpaid.
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>百度 SDK</summary>
public class CallBaiduSDK : MonoBehaviour
{
    public void Login()
    {
        SdkService.SignIn(this, new JObject { { "uid", SdkService.Account }, { "AccessToken", SdkService.NewToken() }, { "ret", "0" } });
    }

    public void Pay(string cpOrderNumber, string notifyUrl, string orderAmount, string productName, string productDesc)
    {
        SdkService.Pay(this, cpOrderNumber + " " + orderAmount + " " + productName);
    }

    public void reportRoleMsg(string serverId, string serverName, string roleId, string roleName)
    {
        SdkService.Log(this, "reportRoleMsg " + serverId + " " + serverName + " " + roleId + " " + roleName);
    }
}

/// <summary>黑鲨、当乐、联想、360、vivo 共用的 SDK 桥</summary>
public class CallthirdSDK : MonoBehaviour
{
    public static string s_openid = string.Empty;
    private string accessToken = string.Empty;
    private string qhUserInfo;

    public void loginSDK()
    {
        string account = SdkService.Account;
        string token = SdkService.NewToken();
        SdkService.SignIn(this, new JObject
        {
            { "ret", "0" }, { "token", token }, { "session", token }, { "gameUid", account }, { "umid", account },
            { "openid", account }, { "username", account }, { "nickname", account }, { "name", account }
        });
    }

    public void logout()
    {
        SdkService.Log(this, "logout");
    }

    public void paySDK_shark(string cpOrderNumber, string notifyUrl, string orderAmount, string productName, string productDesc)
    {
        SdkService.Pay(this, cpOrderNumber + " " + orderAmount + " " + productName);
    }

    public void paySDK_lenovo(string cpOrderNumber, string notifyUrl, string orderAmount, string productName, string productDesc)
    {
        SdkService.Pay(this, cpOrderNumber + " " + orderAmount + " " + productName);
    }

    public void paySDK_downjoy(string order)
    {
        SdkService.Pay(this, order);
    }

    public void paySDK_360(int amount, string order, string product)
    {
        SdkService.Pay(this, order + " " + amount + " " + product);
    }

    public void paySDK_vivo(string extuid, string signature, string cpOrderNumber, string notifyUrl, string orderAmount, string productName, string productDesc)
    {
        SdkService.Pay(this, cpOrderNumber + " " + orderAmount + " " + productName);
    }

    public void reportRoleMsg(string roleId, string roleLevel, string roleName, string gold = "")
    {
        SdkService.Log(this, "reportRoleMsg " + roleId + " " + roleLevel + " " + roleName + " " + gold);
    }

    public void reportRoleMsg_downJoy(string serverId, string serverName, string roleId, string roleName)
    {
        SdkService.Log(this, "reportRoleMsg_downJoy " + serverId + " " + serverName + " " + roleId + " " + roleName);
    }

    public void setQhuserInfo(string info)
    {
        qhUserInfo = info;
    }

    /// <summary>The token of a sign-in the SDK kept from before; none here.</summary>
    public string getAccessToken()
    {
        return accessToken;
    }

    public void clearAccessToken()
    {
        accessToken = string.Empty;
    }
}

/// <summary>华为 SDK</summary>
public class CallHuaweiSDK : MonoBehaviour
{
    public void loginHuawei()
    {
        string account = SdkService.Account;
        SdkService.SignIn(this, new JObject { { "uid", account }, { "ts", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString() }, { "nickname", account }, { "sign", SdkService.NewToken() } });
    }

    public void payHuawei(HuaweiPayInfo payInfo)
    {
        SdkService.Pay(this, payInfo.requestId + " " + payInfo.amount + " " + payInfo.productName);
    }
}

/// <summary>4399 SDK</summary>
public class Call4399SDK : MonoBehaviour
{
    public void login4399()
    {
        string account = SdkService.Account;
        SdkService.SignIn(this, new JObject { { "uid", account }, { "state", SdkService.NewToken() }, { "nickname", account } });
    }

    public void pay4399(int amount, string order, string productName)
    {
        SdkService.Pay(this, order + " " + amount + " " + productName);
    }
}

/// <summary>魅族 SDK</summary>
public class CallMeiZuSDK : MonoBehaviour
{
    public string MZUid;

    public void loginMeiZu()
    {
        string account = SdkService.Account;
        SdkService.SignIn(this, new JObject { { "uid", account }, { "session", SdkService.NewToken() }, { "nickname", account } });
    }

    public void payMeiZu(MeiZuPayInfo payInfo)
    {
        SdkService.Pay(this, payInfo.cp_order_id + " " + payInfo.total_price + " " + payInfo.product_subject);
    }
}

/// <summary>OPPO SDK</summary>
public class CallOppoSDK : MonoBehaviour
{
    public void loginOppo()
    {
        string account = SdkService.Account;
        SdkService.SignIn(this, new JObject { { "ssoid", account }, { "token", SdkService.NewToken() }, { "nickname", account } });
    }

    public void payOppo(OppoPayInfo payInfo)
    {
        SdkService.Pay(this, payInfo.order + " " + payInfo.amount + " " + payInfo.productName);
    }
}

/// <summary>搜狗 SDK</summary>
public class CallSougouSDK : MonoBehaviour
{
    public void loginSougou()
    {
        string account = SdkService.Account;
        SdkService.SignIn(this, new JObject { { "uid", account }, { "sessionkey", SdkService.NewToken() }, { "nickname", account } });
    }

    public void paySougou(SougouPayInfo payInfo)
    {
        SdkService.Pay(this, payInfo.orderId + " " + payInfo.amount + " " + payInfo.productName);
    }
}

/// <summary>17玩 SDK</summary>
public class CallWan17SDK : MonoBehaviour
{
    public void loginWan17()
    {
        string account = SdkService.Account;
        SdkService.SignIn(this, new JObject { { "accountid", account }, { "sessionid", SdkService.NewToken() }, { "nickname", account } });
    }

    public void payWan17(Wan17PayInfo payInfo)
    {
        SdkService.Pay(this, payInfo.orderId + " " + payInfo.orderAmt + " " + payInfo.productDesc);
    }

    public void updateUserInfo(string uid, string nickname, string vipLevel, string goldIngots, string score, string vipExp)
    {
        SdkService.Log(this, "updateUserInfo " + uid + " " + nickname + " " + vipLevel + " " + goldIngots + " " + score + " " + vipExp);
    }
}

/// <summary>微信 SDK（官方渠道）</summary>
public class CallWechatSDK : MonoBehaviour
{
    /// <summary>Pays the WeChat order the server made (its JSON: appid, partnerid, prepayid, ...).</summary>
    public void weChaPay(string order)
    {
        SdkService.Pay(this, order);
    }
}
