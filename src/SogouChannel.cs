using UnityEngine;

/// <summary>
/// Hooks one SDK channel into login and payment through a CallSougouSDK component on Camera.main,
/// which CheckComponent adds outside dev mode. Login starts the SDK. Its JSON result reaches
/// CallBackSdkLogin, which sends uid, sessionkey and nickname to the server with the same
/// requestSDKLogin2 helper used for Huawei. AfterLoginOfHttpConvert saves the returned pwd and
/// queues a RequestLogin. Pay records the server's orderId before passing the whole SougouPayInfo
/// to the SDK.
/// </summary>
public class SogouChannel : ChannelAbstractFactory
{
    public override void CheckComponent(bool dev)
    {
        GameObject main = Camera.main.gameObject;
        if (main.GetComponent<CallSougouSDK>() == null)
        {
            // In dev mode the component is not added, so later lookups on Camera.main find none.
            if (dev)
            {
                Debug.LogError("未添加 CallSougouSDK");
            }
            else
            {
                main.AddComponent<CallSougouSDK>();
            }
        }
    }

    public override void Login()
    {
        Camera.main.GetComponent<CallSougouSDK>().loginSougou();
    }


    public override void Pay(string ctype, PayType PT, string price)
    {
        Singleton<HttpHelper>.Instance.requestCreateGoldList<SougouPayInfo>("charge/CreateOrderID2.aspx", delegate (HttpConvert msg)
        {
            LogPay(ctype, PT, price, msg.code, msg.data, msg.msg);
            // Success is judged only by non-null data; msg.code is only passed to LogPay.
            if (msg.data == null)
                return;
            UIUtility.Instance.payType = PT;
            SougouPayInfo sgInfo = (SougouPayInfo)msg.data;
            UIUtility.Instance.payListId = sgInfo.orderId.ToString();
            Camera.main.GetComponent<CallSougouSDK>().paySougou(sgInfo);

        }, MainUI.LoginMsg.dwUserID.ToString(), price, "1300", ctype);
    }

    public override void CallBackSdkLogin(string message)
    {
        // A missing uid, sessionkey or nickname key makes o[...] null, and ToString throws before
        // the request.
        Newtonsoft.Json.Linq.JObject o = Newtonsoft.Json.Linq.JObject.Parse(message);
        string uid = o["uid"].ToString();
        string sessionkey = o["sessionkey"].ToString();
        string nickname = o["nickname"].ToString();
        Debug.Log("uid===" + uid);
        Debug.Log("sessionkey===" + sessionkey);
        Debug.Log("nickname===" + nickname);
        Singleton<HttpHelper>.Instance.requestSDKLogin2<LoginDataSDK>("InterfaceQpApi/login/sgLogin.aspx", AfterLoginOfHttpConvert, uid ,sessionkey, nickname);
    }

    public override void AfterLoginOfHttpMsg(HttpMsg msg)
    {
    }

    public override void AfterLoginOfHttpConvert(HttpConvert msg)
    {
        Debug.Log("==afterCallBackSDKLogin===1, msg.data: " + msg.data);
        if (msg.data == null)
        {
            // A failed login logs the code and message and stops without queuing anything.
            Debug.LogError("sgLogin failed, code: " + msg.code + ", msg: " + msg.msg);
            return;
        }
        LoginDataSDK res = (LoginDataSDK)msg.data;
        // The password is saved to PlayerPrefs before the login request is queued.
        PlayerPrefs.SetString("password", res.pwd);
        RequestLogin rl = new RequestLogin();
        rl.loginType = LoginType.SDKLogin;
        rl.userName = res.username;
        rl.md5Password = res.pwd;
        Network.plazaProtoQueue.Enqueue(rl);
    }
}
