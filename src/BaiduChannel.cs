/*
 * Connects the shared channel flow to a CallBaiduSDK component on the main camera, which wraps the
 * native SDK. Login asks that component to sign in, and its JSON answer comes back through
 * CallBackSdkLogin. That method sends uid and AccessToken to the server, and the server's reply
 * reaches AfterLoginOfHttpConvert, which calls RequestWebLogin with the returned username and pwd.
 * Pay asks the server to create an order, stores its pay type and order number in UIUtility, then
 * passes the order fields to the component. The camera calls assume CheckComponent has already
 * added the component.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class BaiduChannel : ChannelAbstractFactory
{
    public BaiduChannel()
        : base()
    { }

    //检查组件
    public override void CheckComponent(bool error)
    {//检查CallBaiduSDK组件
        // When error is true a missing component is only logged; otherwise it is added to the
        // camera's object so later GetComponent calls find it.
        if (Camera.main.GetComponent<CallBaiduSDK>() == null)
        {
            if (error)
                Debug.LogError("未添加 CallBaiduSDK");
            else
                Camera.main.gameObject.AddComponent<CallBaiduSDK>();
        }
    }

    public override void Login()
    {
        Camera.main.GetComponent<CallBaiduSDK>().Login();
    }

    public override void Pay(string ctype, PayType et, string price)
    {
        Singleton<HttpHelper>.Instance.requestCreateGoldList_baidu<lenovoPayInfo>("charge/CreateOrderID2.aspx", (msg) =>
        {
            LogPay(ctype, et, price, msg.code, msg.data, msg.msg);
            // LogPay runs before this check, so replies with no data are still recorded.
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

            Debug.Log("########  cpOrderNumber:" + cpOrder);
            Debug.Log("########  productName" + productName);
            Debug.Log("########  productDesc" + productDesc);
            Debug.Log("########  orderAmount" + orderAmount);
            Debug.Log("########  notifyUrl" + notifyUrl);

            // payType and payListId are already set at this point, even when the code is not 0 and
            // the component is never asked to pay.
            if (msg.code == 0)
                Camera.main.GetComponent<CallBaiduSDK>().Pay(cpOrder, notifyUrl, orderAmount, productName, productDesc);
        }, MainUI.LoginMsg.dwUserID.ToString(), price, "1370", ctype);
    }

    public override void CallBackSdkLogin(string msg)
    {
        JObject json = JObject.Parse(msg);
        // A missing key makes the JObject indexer return null, so ToString throws before ret is
        // checked.
        string uid = json["uid"].ToString();
        string accessToken = json["AccessToken"].ToString();
        string resultCode = json["ret"].ToString();
        Debug.Log("uid: " + uid + " ,resultCode: " + resultCode);
        // Only a ret of "0" goes on to the server login; any other value ends the flow after the
        // log line.
        if (resultCode == "0")
        {
            Singleton<HttpHelper>.Instance.requestBaiduLogin<LoginDataSDK>("InterfaceQpApi/login/baiduLogin.aspx", AfterLoginOfHttpConvert, uid, accessToken);
        }
    }

    public override void ReportRoleMsg(CMD_GP_LogonSuccess lgMsg)
    {
        Camera.main.GetComponent<CallBaiduSDK>().reportRoleMsg(
            "1", "001", lgMsg.dwUserID.ToString(), lgMsg.szNickname);
    }

    public override void AfterLoginOfHttpMsg(HttpMsg msg) { }    //我们的接口一般都会返回对应的账号密码，直接请求的是 AfterLoginOfHttpConvert

    public override void AfterLoginOfHttpConvert(HttpConvert msg)
    {
        // A reply with no data ends the login here without any log.
        if (msg.data == null)
            return;
        LoginDataSDK data = (LoginDataSDK)msg.data;

        RequestWebLogin(data.username, data.pwd);
    }
}
