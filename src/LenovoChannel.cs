/*
 * Drives a CallthirdSDK component on the main camera. Login asks it to sign in, and
 * CallBackSdkLogin takes the SDK's JSON answer, keeps the token, and sends only that token to the
 * server. AfterLoginOfHttpMsg turns the server reply into a queued SDK login request. Pay creates
 * a server order, records its type and number in UIUtility, and passes the order fields to the
 * component.
 */
using System;
using UnityEngine;
using Newtonsoft.Json.Linq;

public class LenovoChannel : ChannelAbstractFactory
{
    public LenovoChannel()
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
        Singleton<HttpHelper>.Instance.requestCreateGoldList_lenovo<lenovoPayInfo>("charge/CreateOrderID2.aspx", (msg) =>
        {
            LogPay(ctype, et, price, msg.code, msg.data, msg.msg);
            // LogPay runs first, so a reply with no data is still recorded before this return.
            if (msg.data == null)
                return;
            UIUtility.Instance.payType = et;

            lenovoPayInfo payInfo = (lenovoPayInfo)(msg.data);
            UIUtility.Instance.payListId = payInfo.cpOrderNumber;

            string cpOrder = payInfo.cpOrderNumber;
            string productName = payInfo.productName;
            string productDesc = payInfo.productDesc;
            string orderAmount = payInfo.orderAmount;
            string notifyUrl = payInfo.notifyUrl;

            // Reached whenever data is present, whatever msg.code holds.
            Camera.main.GetComponent<CallthirdSDK>().paySDK_lenovo(cpOrder, notifyUrl, orderAmount, productName, productDesc);
        }, MainUI.LoginMsg.dwUserID.ToString(), price, "1360", ctype);
    }

    public override void CallBackSdkLogin(string msg)
    {
        JObject json = JObject.Parse(msg);
        Debug.Log("ret===" + json["ret"].ToString());
        // A ret other than "0" returns before the token is read, so s_openid keeps its old value.
        if (!json["ret"].ToString().Equals("0"))
        {
            return;
        }

        // The token is kept in the static CallthirdSDK.s_openid, where it is shared beyond this
        // class.
        CallthirdSDK.s_openid = json["token"].ToString();

        Singleton<HttpHelper>.Instance.requestSDKLogin7<string>("InterfaceQpApi/login/lenovoLogin.aspx", AfterLoginOfHttpMsg, json["token"].ToString());
    }

    public override void AfterLoginOfHttpMsg(HttpMsg msg)
    {
        Debug.Log("==afterCallBackSDKLogin===1");
        if (msg.data == null)
            return;
        JObject json = JObject.Parse(msg.data.ToString());
        Debug.Log("username=" + json["username"].ToString());

        // The same pwd value is stored under the "password" key and sent as md5Password in the
        // queued request.
        PlayerPrefs.SetString("password", json["pwd"].ToString()); 
        Network.plazaProtoQueue.Enqueue(new RequestLogin
        {
            loginType = LoginType.SDKLogin,
            userName = json["username"].ToString(),
            md5Password = json["pwd"].ToString()
        });
    }
    public override void AfterLoginOfHttpConvert(HttpConvert msg)
    {
    }

    public override string AndroidJavaObjectClassName()
    {
        return "com.rallazo.hlw.liblenovo.GameLauncherActivity";
    }

    public override void ReportRoleMsg(CMD_GP_LogonSuccess lgMsg)
    {
        // Role reporting does nothing for this channel.
        return;
    }
}
