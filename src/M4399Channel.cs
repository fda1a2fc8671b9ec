/*
 * Routes login and payment for one SDK channel through a Call4399SDK component on Camera.main,
 * which CheckComponent adds outside dev mode. Login starts the SDK. Its JSON result reaches
 * CallBackSdkLogin, which forwards uid, state and nickname to the server. AfterLoginOfHttpConvert
 * then queues a RequestLogin with the returned username and pwd. Pay receives the order id as
 * plain text in msg.data.
 */
using UnityEngine;

public class M4399Channel : ChannelAbstractFactory
{
    public override void CheckComponent(bool dev)
    {
        GameObject main = Camera.main.gameObject;
        if (main.GetComponent<Call4399SDK>() == null)
        {
           
            // In dev mode nothing is added, so Login and Pay would find no component on
            // Camera.main.
            if (dev)
            {
                Debug.LogError("未添加 Call4399SDK");
            }
            else
            {
                main.AddComponent<Call4399SDK>();
            }
        }
    }

    public override void Login()
    {
        Camera.main.GetComponent<Call4399SDK>().login4399();
    }

    public override void Pay(string ctype, PayType PT, string price)
    {
        Singleton<HttpHelper>.Instance.requestCreateGoldList<string>("charge/CreateOrderID2.aspx", delegate(HttpMsg msg)
        {
            LogPay(ctype, PT, price, msg.code, msg.data, msg.msg);
            // Only code 0 goes on to the SDK; any other code ends after LogPay.
            if (msg.code == 0)
            {
                UIUtility.Instance.payType = PT;
                UIUtility.Instance.payListId = msg.data.ToString();
                // int.Parse needs a whole-number price: "6" gives 6, while "6.5" throws
                // FormatException inside the callback.
                Camera.main.GetComponent<Call4399SDK>().pay4399(int.Parse(price), msg.data.ToString(), string.Empty);
            }
        }, MainUI.LoginMsg.dwUserID.ToString(), price, "1280", ctype);
    }

    public override void CallBackSdkLogin(string message)
    {
        Newtonsoft.Json.Linq.JObject o = Newtonsoft.Json.Linq.JObject.Parse(message);
        Debug.Log("uid===" + o["uid"]);
        Debug.Log("state===" + o["state"]);
        Debug.Log("nickname===" + o["nickname"]);
        // A key missing from the SDK JSON makes o[...] null, so ToString throws before any request
        // is sent.
        Singleton<HttpHelper>.Instance.request4399Login<LoginData4399>("InterfaceQpApi/f4399Login.aspx", AfterLoginOfHttpConvert,o["uid"].ToString(), o["state"].ToString(), o["nickname"].ToString());
    }

    public override void AfterLoginOfHttpMsg(HttpMsg msg)
    {
      
    }

    public override void AfterLoginOfHttpConvert(HttpConvert msg)
    {
        Debug.Log("==afterCallBack4399Login===1");
        if (msg.data == null)
            return;
        LoginData4399 res = (LoginData4399)msg.data;
        Debug.Log("==afterCallBack4399Login==="+res.ToString());


        // Unlike several other channels, the returned pwd is not saved to PlayerPrefs here.
        RequestLogin rl = new RequestLogin();
        rl.loginType = LoginType.SDKLogin;
        rl.userName = res.username;
        rl.md5Password = res.pwd;
        Network.plazaProtoQueue.Enqueue(rl);

        
    }
}
