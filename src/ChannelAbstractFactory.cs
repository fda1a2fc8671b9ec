using UnityEngine;

/// <summary>
/// Base of the sign-in and payment channels. (Skeleton: completed with the channels' issue.)
/// </summary>
public abstract class ChannelAbstractFactory
{
    public static ChannelAbstractFactory channel;

    public static GameObject GetHlwMainGo()
    {
        return GameObject.Find("Main");
    }

    public abstract void Login();
    public abstract void AfterLoginOfHttpMsg(HttpMsg msg);
    public abstract void AfterLoginOfHttpConvert(HttpConvert msg);
    public virtual void CheckComponent(bool dev) { }
    public virtual void CallBackSdkLogin(string message) { }
    public virtual void Pay(string ctype, PayType et, string price) { }
    public virtual string AndroidJavaObjectClassName() { return string.Empty; }
    public virtual bool OpenSSCF() { return true; }
    public virtual void ReportRoleMsg(CMD_GP_LogonSuccess lgMsg) { }
    public virtual bool OpenLuckyLottery() { return true; }
    public virtual void Logout() { }
    public virtual bool IsCanBindMobile() { return false; }
    public virtual void UpdateUserInfo(PlayerData pd) { }
    public virtual void CheckAccessToken(FairyGUI.GButton go) { }
    public virtual bool OpenSwitchAccount() { return true; }
}
