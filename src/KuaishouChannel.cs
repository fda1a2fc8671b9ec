/*
 * Channel without a native SDK: Login opens the "Login" UI form, the pay and login callbacks do
 * nothing, and OpenSSCF and OpenLuckyLottery both return false.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class KuaishouChannel : ChannelAbstractFactory
{
    public KuaishouChannel()
        : base()
    { }

    public override void Login()
    {
        UIManager.Instance.ShowUIForms("Login");
    }

    public override void Pay(string ctype, PayType et, string price)
    { }

    public override void CallBackSdkLogin(string msg)
    {
    }

    public override void AfterLoginOfHttpMsg(HttpMsg msg) { }

    public override void AfterLoginOfHttpConvert(HttpConvert msg)
    {
    }

    public override bool OpenSSCF()
    {
        return false;
    }

    public override bool OpenLuckyLottery()
    {
        return false;
    }
}
