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
