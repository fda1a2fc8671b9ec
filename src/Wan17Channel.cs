/*
 * Connects one SDK channel to login, payment and profile updates through a CallWan17SDK component
 * on Camera.main, which CheckComponent adds outside dev mode. Login starts the SDK.
 * CallBackSdkLogin reads accountid, sessionid and nickname and sends them to the server.
 * AfterLoginOfHttpConvert saves the returned password and queues a RequestLogin on
 * Network.plazaProtoQueue. Pay gives the server's Wan17PayInfo to the SDK after recording its
 * orderId. Three override flags return false: OpenSSCF, OpenSwitchAccount and IsCanBindMobile.
 */
using UnityEngine;

public class Wan17Channel : ChannelAbstractFactory
{
    public override void CheckComponent(bool dev)
    {
        GameObject main = Camera.main.gameObject;
        if (main.GetComponent<CallWan17SDK>() == null)
        {
            


            // In dev mode the component is not added, so every later lookup on Camera.main finds
            // none.
            if (dev)
            {
                Debug.LogError("未添加 CallWan17SDK");
            }
            else
            {
                main.AddComponent<CallWan17SDK>();
            }
        }
    }

    public override void Login()
    {
        Camera.main.GetComponent<CallWan17SDK>().loginWan17();
    }

    public override void Pay(string ctype, PayType PT, string price)
    {
        Singleton<HttpHelper>.Instance.requestCreateGoldList<Wan17PayInfo>("charge/CreateOrderID2.aspx", delegate (HttpConvert msg)
        {
            Debug.Log("afterBuy msg.code: " + msg.code);
            // Only code 0 reaches the SDK; any other code ends after the debug log, and no LogPay
            // is called.
            if (msg.code == 0)
            {
                UIUtility.Instance.payType = PT;
                Wan17PayInfo wan17Info = (Wan17PayInfo)msg.data;
                UIUtility.Instance.payListId = wan17Info.orderId.ToString();
                Debug.Log("afterBuy msg.code, isWechat: " + msg.code + "====" + msg.data);
                Camera.main.GetComponent<CallWan17SDK>().payWan17(wan17Info);
            }
        }, MainUI.LoginMsg.dwUserID.ToString(), price, "1350", ctype);
    }

    public override void CallBackSdkLogin(string message)
    {
        Newtonsoft.Json.Linq.JObject o = Newtonsoft.Json.Linq.JObject.Parse(message);
        string accountID = o["accountid"].ToString();
        string sessionid = o["sessionid"].ToString();
        string nickname = o["nickname"].ToString(); ;
        // A missing accountid, sessionid or nickname key makes o[...] null, and ToString throws
        // before the request.
        Singleton<HttpHelper>.Instance.requestSDKLogin3<LoginDataSDK>("InterfaceQpApi/login/f17wanlogin.aspx", AfterLoginOfHttpConvert, accountID, sessionid, nickname);
    }

    public override void AfterLoginOfHttpMsg(HttpMsg msg)
    {
    }

    public override void AfterLoginOfHttpConvert(HttpConvert msg)
    {
        Debug.Log("==afterCallBackSDKLogin===1");
        // Null data ends the login silently; the server code and message are not logged.
        if (msg.data == null)
            return;
        LoginDataSDK res = (LoginDataSDK)msg.data;
        PlayerPrefs.SetString("password", res.pwd);
        RequestLogin rl = new RequestLogin();
        rl.loginType = LoginType.SDKLogin;
        rl.userName = res.username;
        rl.md5Password = res.pwd;
        Network.plazaProtoQueue.Enqueue(rl);
    }

    public override bool OpenSSCF()
    {
        // Always false for this channel.
        return false;
    }

    public override void UpdateUserInfo(PlayerData pd)
    {
        // Six profile values are passed as strings in this order: UID, nickname, VIP level, gold
        // ingots, score and VIP experience.
        Camera.main.GetComponent<CallWan17SDK>().updateUserInfo(pd.UID.ToString(), pd.NickName, pd.VIPLevel.ToString(), pd.GoldIngots.ToString(), pd.Score.ToString(), pd.VIPExp.ToString());
    }

    public override bool OpenSwitchAccount()
    {
        // Always false, so this channel reports no account switching.
        return false;
    }

    public override bool IsCanBindMobile()
    {
        // Always false, so this channel reports no mobile binding.
        return false;
    }
}
