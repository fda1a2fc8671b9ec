/*
 * Serves the channel without a third-party login: Login only opens the "Login" UI form, and the
 * three SDK login callbacks are empty. Pay still needs a CallWechatSDK component on Camera.main,
 * which CheckComponent adds outside dev mode. The channel id sent with the order comes from
 * AndroidBuildConfig.Current, not a fixed literal.
 */
using UnityEngine;

public class OfficialChannel : ChannelAbstractFactory
{
    public override void CheckComponent(bool dev)
    {
        GameObject main = Camera.main.gameObject;
        if (main.GetComponent<CallWechatSDK>() == null)
        {
            if (dev)
            {
                Debug.LogError("未添加 CallWechatSDK");
            }
            else
            {
                main.AddComponent<CallWechatSDK>();
            }
        }
    }

    public override void Login()
    {
        UIManager.Instance.ShowUIForms("Login");
    }

    public override void Pay(string ctype, PayType pt, string price)
    {
        // 服务器返回 "订单号#微信支付参数"
        Singleton<HttpHelper>.Instance.requestCreateGoldList<string>("charge/CreateOrderID2.aspx", delegate (HttpMsg msg)
        {
            LogPay(ctype, pt, price, msg.code, msg.data, msg.msg);
            if (msg.code == 0)
            {
                // For data "A#B", payListId becomes "A" and weChaPay gets "B"; the text must
                // contain '#', or strArry[1] throws IndexOutOfRangeException.
                string[] strArry = msg.data.ToString().Split('#');
                UIUtility.Instance.payType = pt;
                UIUtility.Instance.payListId = strArry[0];
                Camera.main.GetComponent<CallWechatSDK>().weChaPay(strArry[1]);
            }
            else
                TipsBox.Instance.ShowTipsBox(msg.msg);
        }, MainUI.LoginMsg.dwUserID.ToString(), price, AndroidBuildConfig.Current.channelID.ToString(), ctype);
    }

    public override void CallBackSdkLogin(string message)
    {
       
    }

    public override void AfterLoginOfHttpMsg(HttpMsg msg)
    {
       
    }

    public override void AfterLoginOfHttpConvert(HttpConvert msg)
    {
       
    }
}
