/*
 * Links one SDK channel to login and payment through a CallOppoSDK component on Camera.main, which
 * CheckComponent adds outside dev mode. Login starts the SDK. CallBackSdkLogin reads ssoid, token
 * and nickname from its JSON and sends them to the server. AfterLoginOfHttpConvert turns the typed
 * reply into a RequestLogin on Network.plazaProtoQueue. Pay takes an OppoPayInfo from the server
 * and gives it unchanged to the SDK. The channel also turns mobile binding off.
 */
using UnityEngine;

public class OppoChannel : ChannelAbstractFactory
{
    public override void CheckComponent(bool dev)
    {
        GameObject main = Camera.main.gameObject;
        if (main.GetComponent<CallOppoSDK>() == null)
        {
            


            // In dev mode the component is not added, so Login and Pay would find nothing on
            // Camera.main.
            if (dev)
            {
                Debug.LogError("未添加 CallOppoSDK");
            }
            else
            {
                main.AddComponent<CallOppoSDK>();
            }
        }
    }

    public override void Login()
    {
        Camera.main.GetComponent<CallOppoSDK>().loginOppo();
    }

    public override void Pay(string ctype, PayType PT, string price)
    {
        Singleton<HttpHelper>.Instance.requestCreateGoldList<OppoPayInfo>("charge/CreateOrderID2.aspx", delegate (HttpConvert msg)
        {
            Debug.Log("afterBuy msg.code: " + msg.code);
            // Only code 0 reaches the SDK, and this callback calls no LogPay.
            if (msg.code == 0)
            {
                UIUtility.Instance.payType = PT;
                OppoPayInfo wan17Info = (OppoPayInfo)msg.data;
                // The order field of the server reply is what gets recorded as payListId.
                UIUtility.Instance.payListId = wan17Info.order.ToString();
                Debug.Log("afterBuy msg.code: " + msg.code + "==== msg.data: " + msg.data);
                Camera.main.GetComponent<CallOppoSDK>().payOppo((OppoPayInfo)msg.data);
            }
        }, MainUI.LoginMsg.dwUserID.ToString(), price, "1320", ctype);
    }

    public override void CallBackSdkLogin(string message)
    {
        Newtonsoft.Json.Linq.JObject o = Newtonsoft.Json.Linq.JObject.Parse(message);
        string ssoid = o["ssoid"].ToString();
        string token = o["token"].ToString();
        string nickname = o["nickname"].ToString(); ;
        // A missing key in the SDK JSON makes o[...] null, and ToString throws before this request
        // is sent.
        Singleton<HttpHelper>.Instance.requestSDKLogin4<LoginDataSDK>("InterfaceQpApi/login/oppoLogin.aspx", AfterLoginOfHttpConvert, ssoid, token, nickname);
    }

    public override void AfterLoginOfHttpMsg(HttpMsg msg)
    {
    }

    public override void AfterLoginOfHttpConvert(HttpConvert msg)
    {
        Debug.Log("==afterCallBackSDKLogin===1");
        // On null data only the code is logged and the login stops, with nothing queued.
        if (msg.data == null)
        {
            Debug.LogError("afterCallBackSDKLogin msg.code: " + msg.code);
            return;
        }
        LoginDataSDK res = (LoginDataSDK)msg.data;
        RequestLogin rl = new RequestLogin();
        rl.loginType = LoginType.SDKLogin;
        rl.userName = res.username;
        rl.md5Password = res.pwd;
        Network.plazaProtoQueue.Enqueue(rl);
    }

    public override bool IsCanBindMobile()
    {
        // Returns false for every call, whatever the player state.
        return false;
    }

}
