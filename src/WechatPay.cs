using System.Collections.Generic;
using UnityEngine;

public class WechatPay : MonoBehaviour
{
    public PayType payType;
    public List<Gift> gifts;
    /// <summary>
    /// callback method : PayCallBack
    /// </summary>
    public void PayCallBack(string a)
    {
        Debug.Log("(0:成功，-1：错误，-2：取消)支付回调：" + a);
        // Gifts are handed to UIUtility before the result call, so that call sees this purchase's
        // list.
        UIUtility.Instance.gifts = gifts;
        // Only "0" counts as success; -1, -2 or any other string is reported as failure.
        UIUtility.Instance.PayCallBack(a == "0");
    }

    /// <summary>
    /// callback method : PrintText
    /// </summary>
    public void PrintText(string a)
    {
        Debug.Log("PrintText msg: " + a);
    }

    /// <summary>
    /// callback method : SdkLoginFail
    /// </summary>
    public void SdkLoginFail(string a)
    {
        Debug.Log("SdkLoginFail msg: " + a);
        MainLogin.Instance.setIsClickSDKLogin(false);
    }

    /// <summary>
    /// callback method : SdkLoginOut
    /// </summary>
    public void SdkLoginOut(string a)
    {
        Debug.Log("SdkLoginOut msg: " + a);
        MainLogin.Instance.setIsClickSDKLogin(false);
        Main.ConfirmGotoMainLogin();
    }
}
