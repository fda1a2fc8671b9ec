/*
 * Drives a CallthirdSDK component on the main camera; Login and Logout go to it. The SDK's JSON
 * answer arrives in CallBackSdkLogin, which sends gameUid and session to the server.
 * AfterLoginOfHttpMsg handles the reply: it saves the returned pwd and queues an SDK login request
 * for the plaza connection. Pay creates a server order, records it in UIUtility and hands its
 * fields to the component. AndroidJavaObjectClassName returns the Android activity class name this
 * channel uses.
 */
using System;
using UnityEngine;
using Newtonsoft.Json.Linq;

public class BlackSharkChannel : ChannelAbstractFactory
{
    public BlackSharkChannel()
        : base()
    { }

    //检查组件
    public override void CheckComponent(bool error)
    {//检查CallthirdSDK组件
        if (Camera.main.GetComponent<CallthirdSDK>() == null)
        {
            if (error)
                Debug.LogError("未添加 CallthirdSDK");
            else
                Camera.main.gameObject.AddComponent<CallthirdSDK>();
        }
    }

    public override void Login()
    {
        Camera.main.GetComponent<CallthirdSDK>().loginSDK();
    }

    public override void Pay(string ctype, PayType et, string price)
    {
        Singleton<HttpHelper>.Instance.requestCreateGoldList_Shark<sharkPayInfo>("charge/CreateOrderID2.aspx", (msg) =>
        {
            LogPay(ctype, et, price, msg.code, msg.data, msg.msg);
            // LogPay has already run, so an empty reply is still recorded.
            if (msg.data == null)
                return;
            UIUtility.Instance.payType = et;

            sharkPayInfo payInfo = (sharkPayInfo)(msg.data);
            UIUtility.Instance.payListId = payInfo.cpOrderNumber;

            string cpOrder = payInfo.cpOrderNumber;
            string productName = payInfo.productName;
            string productDesc = payInfo.productDesc;
            string orderAmount = payInfo.orderAmount;
            string notifyUrl = payInfo.notifyUrl;

            Debug.Log("########  cpOrderNumber:" + cpOrder);
            Debug.Log("########  productName" + productName);
            Debug.Log("########  productDesc" + productDesc);
            Debug.Log("########  orderAmount" + orderAmount);
            Debug.Log("########  notifyUrl" + notifyUrl);

            // Any reply with data reaches the component, whatever msg.code holds.
            Camera.main.GetComponent<CallthirdSDK>().paySDK_shark(cpOrder, notifyUrl, orderAmount, productName, productDesc);
        }, MainUI.LoginMsg.dwUserID.ToString(), price, "1380", ctype);
    }

    public override void CallBackSdkLogin(string msg)
    {
        JObject json = JObject.Parse(msg);
        Debug.Log("gameUid===" + json["gameUid"].ToString());
        Debug.Log("ret===" + json["ret"].ToString());
        // gameUid and ret are logged first, so a missing key throws before this check; a ret other
        // than "0" returns with nothing sent.
        if (!json["ret"].ToString().Equals("0"))
        {
            return;
        }
        else
        {
            Singleton<HttpHelper>.Instance.requestSharkLogin<string>("InterfaceQpApi/login/heishaLogin.aspx", AfterLoginOfHttpMsg, json["gameUid"].ToString(), json["session"].ToString());
        }
    }

    public override void AfterLoginOfHttpMsg(HttpMsg msg)
    {
        Debug.Log("==afterCallBackSDKLogin===1");
        if (msg.data == null)
            return;
        JObject json = JObject.Parse(msg.data.ToString());
        Debug.Log("username=" + json["username"].ToString());
        // The same pwd value is stored under the "password" key and sent as md5Password.
        PlayerPrefs.SetString("password", json["pwd"].ToString());
        // Enqueueing only schedules the login; the request waits in Network.plazaProtoQueue.
        Network.plazaProtoQueue.Enqueue(new RequestLogin
        {
            loginType = LoginType.SDKLogin,
            userName = json["username"].ToString(),
            md5Password = json["pwd"].ToString()
        });
    }
    /// <summary>
    /// Left empty because this channel's server login answers through AfterLoginOfHttpMsg.
    /// </summary>
    public override void AfterLoginOfHttpConvert(HttpConvert msg)
    {
    }

    public override string AndroidJavaObjectClassName()
    {
        return "com.rallazo.hlw.shark.MainActivity";
    }
    public override void Logout()
    {
        Camera.main.GetComponent<CallthirdSDK>().logout();
    }
}
