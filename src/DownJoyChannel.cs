/*
 * Drives a CallthirdSDK component on the main camera. CallBackSdkLogin keeps the SDK's umid and
 * token in static fields, then sends them to the server. The reply goes to AfterLoginOfHttpMsg and
 * is queued as an SDK login. Pay sends those static values, the user id and the nickname with its
 * order request, and passes the order string the server returns to the component. ReportRoleMsg
 * sends two parts of the server name, and Logout goes to the component.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class DownJoyChannel : ChannelAbstractFactory
{
    public DownJoyChannel()
        : base()
    { }

    //检查组件
    public override void CheckComponent(bool error)
    {//检查CallthirdSDK组件
        if (Camera.main.GetComponent<CallthirdSDK>() == null)
        {
            if (error)
                Debug.LogError("未添加 CallMeiZuSDK");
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
        Singleton<HttpHelper>.Instance.requestCreateGoldList_downjoy<downjoyPayInfo>("charge/CreateOrderID2.aspx", (msg) =>
        {
            Debug.Log("downjoy create order2 callback " + msg.code + " " + msg.msg + " " + msg.data);
            LogPay(ctype, et, price, msg.code, msg.data, msg.msg);

            // A non-zero code returns after logging, so payType and payListId keep their previous
            // values.
            if (msg.code != 0)
                return;

            downjoyPayInfo payInfo = (downjoyPayInfo)(msg.data);

            Debug.Log("  order: " + payInfo.order + " ,cpOrderNumber: " + payInfo.cpOrderNumber);
            UIUtility.Instance.payType = et;
            UIUtility.Instance.payListId = payInfo.cpOrderNumber;

            // Always true here, because non-zero codes returned above.
            if (msg.code == 0)
                Camera.main.GetComponent<CallthirdSDK>().paySDK_downjoy(payInfo.order);
        }, MainUI.LoginMsg.dwUserID.ToString(), price, "1390", ctype, umid, token, MainUI.LoginMsg.szNickname);
    }

    public override void CallBackSdkLogin(string msg)
    {
        JObject json = JObject.Parse(msg);

        Debug.Log("umid===" + json["umid"].ToString());
        Debug.Log("username===" + json["username"].ToString());
        Debug.Log("nickname===" + json["nickname"].ToString());
        Debug.Log("ret===" + json["ret"].ToString());

        // These are stored before the ret check, so a failed SDK login still replaces the values
        // that later Pay calls send.
        umid = json["umid"].ToString();
        token = json["token"].ToString();
        Debug.Log("umid===" + umid);
        if (json["ret"].ToString().Equals("0"))
        {
            Singleton<HttpHelper>.Instance.requestDownjoyLogin<string>("InterfaceQpApi/login/dangleLogin.aspx", AfterLoginOfHttpMsg, json["umid"].ToString(), json["token"].ToString());
        }
    }

    public override void AfterLoginOfHttpMsg(HttpMsg msg)
    {
        Debug.Log("==afterCallBackSDKLogin===1");
        if (msg.data == null)
            return;
        // msg.data is turned into a string and parsed as JSON; it must contain username and pwd,
        // or ToString on a null token throws.
        JObject json = JObject.Parse(msg.data.ToString());
        Debug.Log("username=" + json["username"].ToString());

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
        return "com.rallazo.hlw.libdownjoy.U3DActivity";
    }

    public override void ReportRoleMsg(CMD_GP_LogonSuccess lgMsg)
    {
        string[] tmpArr = Main.serverNameSplit();
        // Any other count of parts, such as one or three, skips the report without a log.
        if (tmpArr.Length == 2)
        {
            Camera.main.GetComponent<CallthirdSDK>().reportRoleMsg_downJoy(
                tmpArr[0],
                tmpArr[1],
                lgMsg.dwUserID.ToString(),
                lgMsg.szNickname);
        }
    }

    public override void Logout()
    {
        Camera.main.GetComponent<CallthirdSDK>().logout();
    }

    /// <summary>
    /// Static, so every instance shares one value until the next SDK login callback replaces it.
    /// </summary>
    public static string umid = string.Empty;
    public static string token = string.Empty;
}
