/*
 * Popup form for redeeming a gift code. The exchange button posts the user ID, the typed code and
 * this machine's IPv4 address. A successful reply hands the returned gift list to
 * ReceiveRewardPanel before the form closes. The input is cleared each time the form opens.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using FairyGUI;

/// <summary>
/// 兑换cdkey界面
/// </summary>
public class ExchangeCDKey : BaseUIForm
{
    private GTextInput cdKeyInput;     //CDKey

    private static ExchangeCDKey instance;

    public static ExchangeCDKey Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ExchangeCDKey();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        contentPane = UIPackage.CreateObject("RolePackage", "gift_exchange").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        GComponent Content = contentPane.GetChild("Content").asCom;
        cdKeyInput = Content.GetChild("number").asTextInput;

        GComponent frame = Content.GetChild("bgbox").asCom;
        frame.GetChild("closeButton").onClick.Set(close);

        Content.GetChild("exchange").onClick.Set(exchang);
    }

    protected override void OnFormShown()
    {
        base.OnFormShown();

        // Clears any code left from a previous opening.
        cdKeyInput.text = string.Empty;
    }

    /// <summary>
    /// 发送兑换请求
    /// </summary>
    private void exchang()
    {
        // The key is sent as typed with no local check, so an empty field still makes a request.
        Singleton<HttpHelper>.Instance.requestExchangeCDK<List<Gift>>("Charge/PayCard2.aspx", OnExchange, new string[] {MainUI.LoginMsg.dwUserID.ToString(),cdKeyInput.text,GetLocalIP()});
    }

    /// <summary>
    /// 获取本机ip
    /// </summary>
    /// <returns></returns>
    public static string GetLocalIP()
    {
        // Returns the first IPv4 address in the host entry's list order, or an empty string when
        // there is none. On any exception it returns the exception message in place of an address,
        // so the third request parameter is always a string.
        try
        {
            string HostName = Dns.GetHostName();                                        //得到主机名
            IPHostEntry IpEntry = Dns.GetHostEntry(HostName);
            for (int i = 0; i < IpEntry.AddressList.Length; i++)
            {
                //从IP地址列表中筛选出IPv4类型的IP地址
                //AddressFamily.InterNetwork表示此IP为IPv4,
                //AddressFamily.InterNetworkV6表示此地址为IPv6类型
                if (IpEntry.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                {
                    return IpEntry.AddressList[i].ToString();
                }
            }
            return "";
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }

    private void OnExchange(HttpConvert message)
    {
        if (message.code == 0)
        {
            // data is cast to List<Gift>, matching the type argument given to requestExchangeCDK;
            // the list is shown before this form closes.
            List<Gift> gifts = (List<Gift>)message.data;
            UIManager.Instance.ShowUIForms("ReceiveRewardPanel", gifts);
            close();
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(message.msg);
        }

    }

    protected override void OnFormHidden()
    {
        base.OnFormHidden();
        UIManager.Instance.RemoveUIForm("ExchangeCDKey");    //销毁picel 界面
    }

    /// <summary>
    /// 关闭
    /// </summary>
    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("ExchangeCDKey");
    }
}
