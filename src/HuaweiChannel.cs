/*
 * Connects one SDK channel to the game's login and payment flows, and every call reaches the SDK
 * through a CallHuaweiSDK component looked up on Camera.main. CheckComponent must therefore run
 * first. Login hands control to the SDK, whose result comes back through CallBackSdkLogin. That
 * method posts the SDK fields to the server, and AfterLoginOfHttpConvert turns the typed reply
 * into a RequestLogin on Network.plazaProtoQueue. Pay asks the server for an order, stores payType
 * and payListId on UIUtility.Instance, then passes the typed order to the SDK.
 */
using UnityEngine;

public class HuaweiChannel : ChannelAbstractFactory
{
    public override void CheckComponent(bool dev)
    {
        GameObject main = Camera.main.gameObject;
        if (main.GetComponent<CallHuaweiSDK>() == null)
        {
           
            // In dev mode a missing component is only logged, so later Camera.main lookups in this
            // class find no component.
            if (dev)
            {
                Debug.LogError("未添加 CallHuaweiSDK");
            }
            else
            {
                main.AddComponent<CallHuaweiSDK>();
            }
        }
    }

    public override void Login()
    {
        Camera.main.GetComponent<CallHuaweiSDK>().loginHuawei();
    }

    public override void Pay(string ctype, PayType pt, string price)
    {
        Singleton<HttpHelper>.Instance.requestCreateGoldList<HuaweiPayInfo>("charge/CreateOrderID2.aspx", delegate (HttpConvert msg)
        {
            LogPay(ctype, pt, price, msg.code, msg.data, msg.msg);
            // The reply is accepted on non-null data alone; msg.code is only logged.
            if (msg.data == null)
                return;
            UIUtility.Instance.payType = pt;

            HuaweiPayInfo hp = (HuaweiPayInfo)msg.data;
            // payType and payListId are written before the SDK call, so they hold this order's
            // values while the payment runs.
            UIUtility.Instance.payListId = hp.requestId.ToString();
            Camera.main.GetComponent<CallHuaweiSDK>().payHuawei(hp);

        }, MainUI.LoginMsg.dwUserID.ToString(), price, "1250", ctype);
    }

    public override void CallBackSdkLogin(string message)
    {

         Newtonsoft.Json.Linq.JObject o = Newtonsoft.Json.Linq.JObject.Parse(message);
         string uid = o["uid"].ToString();
         string ts = o["ts"].ToString();
         string nickname = o["nickname"].ToString(); ;
         string sign = o["sign"].ToString();
         // The sign is turned into bytes with the platform default encoding and sent
         // Base64-encoded, not as the SDK returned it.
         byte[] bytes = System.Text.Encoding.Default.GetBytes(sign);
         sign = System.Convert.ToBase64String(bytes);


         Singleton<HttpHelper>.Instance.requestSDKLogin2<LoginDataSDK>("InterfaceQpApi/hwLogin.aspx", AfterLoginOfHttpConvert, uid, ts, nickname, sign);
    }

    public override void AfterLoginOfHttpMsg(HttpMsg msg)
    {
    }

    public override void AfterLoginOfHttpConvert(HttpConvert msg)
    {
        Debug.Log("==afterCallBackSDKLogin===1, msg.data: " + msg.data);
        if (msg.data == null)
            return;
        LoginDataSDK res = (LoginDataSDK)msg.data;
        // The returned pwd is also kept in PlayerPrefs under "password" before the login request
        // is queued.
        PlayerPrefs.SetString("password", res.pwd);
        RequestLogin rl = new RequestLogin();
        rl.loginType = LoginType.SDKLogin;
        rl.userName = res.username;
        rl.md5Password = res.pwd;
        Network.plazaProtoQueue.Enqueue(rl);
    }
}
