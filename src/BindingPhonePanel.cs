/*
 * Popup form for binding a phone number to the logged-in user. OnInit loads the layout and wires
 * the close, get-code and confirm buttons. Getting a code takes two requests in a chain: the first
 * checks whether the account may bind the typed number, and only on success does a second ask the
 * server to send an SMS. A successful send starts a one-second timer that counts the button title
 * down and blocks further sends through canSendCode until it ends. Confirm posts the user ID,
 * phone and code, and a successful reply closes the form and refreshes RoleMessage.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 绑定手机界面
/// </summary>
public class BindingPhonePanel : BaseUIForm
{
    private GTextInput phoneInput;       //手机号
    private GTextInput codeInput;        //验证
    private GButton getCodeBtn;          //获取验证
    private GButton confirmBtn;     //绑定按钮

    //变量
    private int count;
    /// <summary>
    /// Cleared when an SMS is sent and set again by OnCountdown when the count reaches zero;
    /// GetCode sends nothing while it is false.
    /// </summary>
    private bool canSendCode = true;

    private static BindingPhonePanel instance;

    /// <summary>
    /// Created lazily on first access with Popup mode, and every later access returns the same
    /// object.
    /// </summary>
    public static BindingPhonePanel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BindingPhonePanel();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        contentPane = UIPackage.CreateObject("RolePackage", "bangding").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        GComponent contentPart = contentPane.GetChild("Content").asCom;
        phoneInput = contentPart.GetChild("phoneInput").asTextInput;
        codeInput = contentPart.GetChild("codeInput").asTextInput;
        getCodeBtn = contentPart.GetChild("getCodeBtn").asButton;
        confirmBtn = contentPart.GetChild("confirmBtn").asButton;

        GComponent frame = contentPart.GetChild("frame").asCom;
        frame.GetChild("closeButton").onClick.Set(close);

        getCodeBtn.onClick.Set(GetCode);
        confirmBtn.onClick.Set(binding);

    }

    protected override void OnFormShown()
    {
        base.OnFormShown();
        // Resets the button to its idle caption each time the form opens, whatever a countdown
        // left there.
        getCodeBtn.title = LoadTables.GetInstance().GetValue<Game_StringTable>(132).msg;
    }

    /// <summary>
    /// 验证码
    /// </summary>
    private void GetCode()
    {
        // Accepts exactly 11 characters; the characters themselves are not checked.
        if(phoneInput.text==string.Empty||phoneInput.text.Length!=11)
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(134).msg);
            return;
        }
        else
        {
            if (canSendCode)
            {
                Singleton<HttpHelper>.Instance.requestCheckBindingPhone<string>("InterfaceQpApi/User/UserCheckBoundTelPhone.aspx", OnCheckPhone, new string[] { MainUI.LoginMsg.dwUserID.ToString(), phoneInput.text });
            }
        }
    }

    /// <summary>
    /// 本账号是否可绑定请求回调
    /// </summary>
    private void OnCheckPhone(HttpConvert message)
    {
        if(message.code==0)
        {
            Singleton<HttpHelper>.Instance.requestSendSms2<string>("InterfaceQpApi/sendsms2.aspx", OnSendSms, new string[] { phoneInput.text, "2" });
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(137).msg);
        }
    }

    //发送验证码回调
    private void OnSendSms(HttpConvert message)
    {
        TipsBox.Instance.ShowTipsBox(message.msg);
        //成功倒计时
        if (message.code == 0)
        {
            canSendCode = false;
            count = 60;
            // Timers.Add with a repeat of 0 keeps calling OnCountdown every second until the
            // Remove inside OnCountdown stops it.
            Timers.inst.Add(1, 0, OnCountdown);
        }
    }

    private void OnCountdown(object param)
    {
        // Trace: count starts at 60, so the ticks show 60, 59, down to 2. On the tick that shows
        // 1, count drops to 0 and the idle caption replaces it at once, about 60 seconds after the
        // send.
        getCodeBtn.title = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(131).msg, count);
        count--;
        if (count <= 0)
        {
            Timers.inst.Remove(OnCountdown);
            getCodeBtn.title = LoadTables.GetInstance().GetValue<Game_StringTable>(132).msg;
            canSendCode = true;
        }
    }

    private void binding()
    {

        if (phoneInput.text == string.Empty || phoneInput.text.Length != 11)
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(134).msg);
        }
        else if (codeInput.text == string.Empty)
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(135).msg);
        }
        else if (phoneInput.text != string.Empty && codeInput.text != string.Empty)
        {
            Singleton<HttpHelper>.Instance.requestBindingPhone<string>("InterfaceQpApi/User/UserBindTelePhone.aspx", OnBinding, new string[] { MainUI.LoginMsg.dwUserID.ToString(), phoneInput.text, "2", codeInput.text });
        }

    }

    private void OnBinding(HttpConvert message)
    {
        TipsBox.Instance.ShowTipsBox(message.msg);
        if (message.code == 0)
        {
            // On success the popup is closed first and then RoleMessage is refreshed; any other
            // code leaves the form open with the server message shown.
            close();
            RoleMessage.Instance.refresh();
        }
    }

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("BindingPhonePanel");    //销毁picel 界面
    }
    /// <summary>
    /// 关闭
    /// </summary>
    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("BindingPhonePanel");
    }
}
