/*
 * Drives one SDK channel through the same CallthirdSDK component type that Qh360Channel uses,
 * added to Camera.main by CheckComponent outside dev mode. CallBackSdkLogin stores the openid in
 * the static CallthirdSDK.s_openid and sends token, openid and name to the server. The raw JSON
 * reply is handled by AfterLoginOfHttpMsg, so AfterLoginOfHttpConvert stays empty. Pay unpacks a
 * vivoPayInfo into separate strings for the SDK. The channel also names its Android activity and
 * reports role data.
 */
using UnityEngine;

public class VivoChannel : ChannelAbstractFactory
{
    public override void CheckComponent(bool dev)
    {
        GameObject main = Camera.main.gameObject;
        if (main.GetComponent<CallthirdSDK>() == null)
        {
            // In dev mode the missing component is only logged, so later lookups find nothing.
            if (dev)
            {
                Debug.LogError("未添加 CallthirdSDK");
            }
            else
            {
                main.AddComponent<CallthirdSDK>();
            }
        }
    }


    public override void Login()
    {
        Camera.main.GetComponent<CallthirdSDK>().loginSDK();
    }


    public override void Pay(string ctype, PayType pt, string price)
    {
        Singleton<HttpHelper>.Instance.requestCreateGoldList_vivo<vivoPayInfo>("charge/CreateOrderID2.aspx", delegate (HttpConvert msg)
           {
               LogPay(ctype, pt, price, msg.code, msg.data, msg.msg);
               // Only a null data field stops the payment; msg.code is not checked.
               if (msg.data == null)
                   return;
               UIUtility.Instance.payType = pt;


               vivoPayInfo vip = (vivoPayInfo)msg.data;
               // The cpOrderNumber from the server serves as both payListId and the order number
               // passed to the SDK.
               UIUtility.Instance.payListId = vip.cpOrderNumber;


                string vivoCpOrderNumber = vip.cpOrderNumber;
                string vivoProductName = vip.productName;
                string vivoProductDesc = vip.productDesc;
                string vivoOrderAmount = vip.orderAmount;
                string vivoSignature = vip.vivoSignature;
                string vivoExtuid = vip.extuid;
                string notifyUrl = vip.notifyUrl;

               // The argument order is extuid, signature, order number, notify URL, amount,
               // product name and description, not the order in which the fields were read above.
               Camera.main.GetComponent<CallthirdSDK>().paySDK_vivo(vivoExtuid, vivoSignature, vivoCpOrderNumber, notifyUrl, vivoOrderAmount, vivoProductName, vivoProductDesc);


           }, MainUI.LoginMsg.dwUserID.ToString(), price, "1290", ctype);
    }

    public override void CallBackSdkLogin(string message)
    {
        Newtonsoft.Json.Linq.JObject o = Newtonsoft.Json.Linq.JObject.Parse(message);      
        // The openid goes into a static field on CallthirdSDK before the server request, so it
        // stays set even if that request fails.
        CallthirdSDK.s_openid = o["openid"].ToString();
        Singleton<HttpHelper>.Instance.requestSDKLogin5<string>("InterfaceQpApi/vivoLogin.aspx", AfterLoginOfHttpMsg,o["token"].ToString(), o["openid"].ToString(), o["name"].ToString());
    }

    public override void AfterLoginOfHttpMsg(HttpMsg msg)
    {
        Debug.Log("==afterCallBackSDKLogin===1");
		Debug.Log("==afterCallBackSDKLogin=== msg.data: " + msg.data);


        if (msg.data == null)
            return;
        // msg.data must be JSON text with username and pwd; a missing key makes ToString throw
        // before anything is queued.
        Newtonsoft.Json.Linq.JObject obj = Newtonsoft.Json.Linq.JObject.Parse(msg.data.ToString());
        // pwd is saved under "password" and also sent as md5Password.
        PlayerPrefs.SetString("password", obj["pwd"].ToString());
        RequestLogin rl = new RequestLogin();
        rl.loginType = LoginType.SDKLogin;
        rl.userName = obj["username"].ToString();
        rl.md5Password = obj["pwd"].ToString();
        Network.plazaProtoQueue.Enqueue(rl);
    }

    public override void AfterLoginOfHttpConvert(HttpConvert msg)
    {
    }


    public override string AndroidJavaObjectClassName()
    {
        return "com.rallazo.hlw.vivo.MyActivity";
    }

    public override void ReportRoleMsg(CMD_GP_LogonSuccess lsMsg)
    {
        // Only user id, level and nickname are sent; gold is not passed, unlike the Qh360 call.
        Camera.main.GetComponent<CallthirdSDK>().reportRoleMsg(lsMsg.dwUserID.ToString(),
           lsMsg.lGameLV.ToString(), lsMsg.szNickname.ToString());
    }
}
