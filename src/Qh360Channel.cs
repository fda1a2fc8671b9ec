/*
 * Drives one SDK channel through a CallthirdSDK component on Camera.main, which CheckComponent
 * adds outside dev mode. There are two ways into login. CallBackSdkLogin sends the token from the
 * SDK JSON when ret is "0". CheckAccessToken reuses a token the component already holds. Both end
 * in AfterLoginOfHttpMsg, which parses the raw JSON text, hands the first userInfo entry back to
 * the component and queues a RequestLogin. The channel also reports role data to the SDK and names
 * its Android activity class.
 */
using UnityEngine;

public class Qh360Channel : ChannelAbstractFactory
{
    public override void CheckComponent(bool dev)
    {
        GameObject main = Camera.main.gameObject;
        if (main.GetComponent<CallthirdSDK>() == null)
        {
            // In dev mode a missing component is only logged; nothing below will find it on
            // Camera.main.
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

    public override void Pay(string ctype, PayType PT, string price)
    {
        Singleton<HttpHelper>.Instance.requestCreateGoldList<string>("charge/CreateOrderID2.aspx", delegate(HttpMsg msg)
       {
           LogPay(ctype, PT, price, msg.code, msg.data, msg.msg);
           if (msg.data == null)
               return;

           
           UIUtility.Instance.payType = PT;
           UIUtility.Instance.payListId = msg.data.ToString();
           string product = "product_id_" + price;
           // For price "6" the SDK gets amount 600, the server's order id and product
           // "product_id_6"; a non-integer price throws FormatException.
           Camera.main.GetComponent<CallthirdSDK>().paySDK_360(int.Parse(price) * 100, msg.data.ToString(), product);

       }, MainUI.LoginMsg.dwUserID.ToString(), price, "1260", ctype);
    }


    public override void CallBackSdkLogin(string message)
    {
        // The click flag is reset first, so it is cleared even when ret is not "0".
        MainLogin.Instance.setIsClickSDKLogin(false);
        Newtonsoft.Json.Linq.JObject o = Newtonsoft.Json.Linq.JObject.Parse(message);
        Debug.Log("ret===" + o["ret"]);
        Debug.Log("token===" + o["token"]);
        // ret is compared as text; any value other than "0" ends the login with no request.
        if (o["ret"].ToString().Equals("0"))
        {
            Singleton<HttpHelper>.Instance.requestSDKLogin<string>("InterfaceQpApi/QiHuLogin.aspx", AfterLoginOfHttpMsg, o["token"].ToString());
        }
  
        
    }

    public override void AfterLoginOfHttpMsg(HttpMsg msg)
    {
        Debug.Log("==afterCallBackSDKLogin===1");
        Debug.Log("==afterCallBackSDKLogin===" + msg.data);

        if (msg.data == null)
            return;
        // The reply text must be JSON with username, pwd and userInfo, where userInfo itself holds
        // a JSON array.
        Newtonsoft.Json.Linq.JObject obj = Newtonsoft.Json.Linq.JObject.Parse(msg.data.ToString());

        string infoz = obj["userInfo"].ToString();
        Newtonsoft.Json.Linq.JArray json2 = Newtonsoft.Json.Linq.JArray.Parse(infoz);
        // Only the first array element is kept and passed back to the SDK component.
        string info = json2[0].ToString();
        Camera.main.GetComponent<CallthirdSDK>().setQhuserInfo(info);

        Debug.Log("==afterCallBackSDKLogin===infolist" + infoz);
        Debug.Log("==afterCallBackSDKLogin===info" + info);

        Debug.Log("username=" + obj["username"]);
        // pwd is saved under "password" and also sent as md5Password in the queued request.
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


    public override void CheckAccessToken(FairyGUI.GButton go)
    {
        // With no stored token the button is shown and no request is made.
        if (Camera.main.GetComponent<CallthirdSDK>().getAccessToken() == string.Empty)
        {
            Debug.Log("#######OnInit 1");
            go.visible = true;
        }
        else
        {

            Debug.Log("#######OnInit 2");
            go.visible = false;
            Singleton<HttpHelper>.Instance.requestSDKLogin<string>("InterfaceQpApi/QiHuLogin.aspx", AfterLoginOfHttpMsg, Camera.main.GetComponent<CallthirdSDK>().getAccessToken());
            // The token is cleared once the request has been issued, so the next call shows the
            // button unless a new token has arrived.
            Camera.main.GetComponent<CallthirdSDK>().clearAccessToken();
        }
    }

    public override void ReportRoleMsg(CMD_GP_LogonSuccess lsMsg)
    {
        // Sends user id, game level, nickname and gold, all converted to strings.
        Camera.main.GetComponent<CallthirdSDK>().reportRoleMsg(lsMsg.dwUserID.ToString(),
           lsMsg.lGameLV.ToString(), lsMsg.szNickname, lsMsg.lGameGold.ToString());
    }

    public override string AndroidJavaObjectClassName()
    {
        return "com.rallazo.hlw.qihoo.QihooActivity";
    }
}
