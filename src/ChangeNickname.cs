/*
 * Popup for renaming the player: OnInit builds the FairyGUI view and wires the buttons, OnOpen
 * clears the input, change posts the name over HTTP, and on success MainUI.LoginMsg is updated and
 * the lobby role view refreshed.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 修改昵称：输入新昵称后发给服务器，成功后刷新大厅的角色信息。
/// </summary>
public class ChangeNickname : BaseUIForm
{
    private GTextInput nickName;

    private static ChangeNickname instance;

    /// <summary>
    /// Created lazily on first access as a popup form.
    /// </summary>
    public static ChangeNickname Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ChangeNickname();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("RolePackage", "change_name").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        nickName = content.GetChild("name").asTextInput;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
        content.GetChild("ok").onClick.Set(change);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        nickName.text = string.Empty;
    }

    /// <summary>
    /// 发送改名请求
    /// </summary>
    private void change()
    {
        // An empty name shows string 2004 and sends nothing.
        if (string.IsNullOrEmpty(nickName.text))
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(2004).msg);
            return;
        }
        Singleton<HttpHelper>.Instance.CommonRequest<string>("InterfaceQpApi/User/UserUpdateNickName.aspx", result =>
        {
            TipsBox.Instance.ShowTipsBox(result.msg);
            // A nonzero code only shows the server message and keeps the popup open.
            if (result.code == 0)
            {
                // The name is read again from the input when the reply arrives, so it is whatever
                // the field holds at that moment.
                MainUI.LoginMsg.szNickname = nickName.text;
                close();
                MainUI.Instance.refreshRoleMessage();
            }
        }, new List<string> { "nickname" }, new List<object> { nickName.text }, null, MainUI.LoginMsg.dwUserID);
    }

    /// <summary>
    /// Unregisters the form from UIManager once it is hidden.
    /// </summary>
    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("ChangeNickname");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("ChangeNickname");
    }
}
