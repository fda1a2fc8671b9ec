/*
 * Wires one SDK channel to login and payment through a CallMeiZuSDK component on Camera.main,
 * which CheckComponent adds outside dev mode. The SDK's JSON result reaches CallBackSdkLogin,
 * which stores the uid on that component as MZUid and sends uid, session and nickname to the
 * server. AfterLoginOfHttpConvert passes the returned credentials to RequestWebLogin. Pay sends
 * MZUid along with the order request, so a login callback must run before Pay for a real uid to be
 * sent.
 */
using UnityEngine;

public class MeizuChannel : ChannelAbstractFactory
{
    public override void CheckComponent(bool dev)
    {
        GameObject main = Camera.main.gameObject;
        if (main.GetComponent<CallMeiZuSDK>() == null)
        {
            // In dev mode the missing component is only reported; later lookups on Camera.main
            // will find none.
            if (dev)
            {
                Debug.LogError("未添加 CallMeiZuSDK");
            }
            else
            {
                main.AddComponent<CallMeiZuSDK>();
            }
        }
    }

    public override void Login()
    {
        Camera.main.GetComponent<CallMeiZuSDK>().loginMeiZu();
    }

    public override void Pay(string ctype, PayType PT, string price)
    {
        Singleton<HttpHelper>.Instance.requestCreateGoldList_meizu<MeiZuPayInfo>("charge/CreateOrderID2.aspx", delegate(HttpConvert msg)
       {
           Debug.Log("afterBuy msg.code: " + msg.code);
           LogPay(ctype, PT, price, msg.code, msg.data, msg.msg);
           // Only code 0 reaches the SDK; other codes end after the log lines.
           if (msg.code == 0)
           {
               UIUtility.Instance.payType = PT;
               MeiZuPayInfo meizuInfo = (MeiZuPayInfo)msg.data;
               // cp_order_id from the server reply becomes payListId, the value recorded for this
               // purchase.
               UIUtility.Instance.payListId = meizuInfo.cp_order_id.ToString();
               Debug.Log("afterBuy msg.code, isWechat: " + msg.code + "====" + msg.data);
               Camera.main.GetComponent<CallMeiZuSDK>().payMeiZu((MeiZuPayInfo)msg.data);
           }
       }, MainUI.LoginMsg.dwUserID.ToString(), price, "1340", ctype, Camera.main.GetComponent<CallMeiZuSDK>().MZUid);
    }

    public override void CallBackSdkLogin(string message)
    {
        Newtonsoft.Json.Linq.JObject o = Newtonsoft.Json.Linq.JObject.Parse(message);
        string uid = o["uid"].ToString();
        string session = o["session"].ToString();
        string nickname = o["nickname"].ToString(); ;
        // The uid is kept on the component here because Pay later sends it with each order
        // request.
        Camera.main.GetComponent<CallMeiZuSDK>().MZUid = uid;
        Debug.Log("uid===" + uid);
        Debug.Log("mzuid===" + Camera.main.GetComponent<CallMeiZuSDK>().MZUid);
        Debug.Log("session===" + session);
        Debug.Log("nickname===" + nickname);
        Singleton<HttpHelper>.Instance.requestSDKLogin6<LoginDataSDK>("InterfaceQpApi/login/meizulogin.aspx", AfterLoginOfHttpConvert, uid, session, nickname);
    }

    public override void AfterLoginOfHttpMsg(HttpMsg msg)
    {
    }

    public override void AfterLoginOfHttpConvert(HttpConvert msg)
    {
        Debug.Log("==afterCallBackSDKLogin===1");
        if (msg.data == null)
        {
            // A failed login logs the server code and message and stops; no login request is
            // queued.
            Debug.LogError("afterCallBackSDKLogin failed, code: " + msg.code + " msg: " + msg.msg);
            return;
        }
        LoginDataSDK res = (LoginDataSDK)msg.data;
        // Rather than queuing RequestLogin itself, this hands username and pwd to the base
        // RequestWebLogin, and no password is saved locally.
        RequestWebLogin(res.username, res.pwd);
    }

}
