/*
 * Lets the player create a guild. Each open clears the name box, and Create sends the user id and
 * the typed name to the society endpoint. The server's message is shown as a tip for every reply,
 * but only code 0 marks the player as in a guild and opens GuildPanel. Closing removes the form
 * from UIManager.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 创建公会：输入公会名称后创建，成功即加入并打开公会界面。
/// </summary>
public class CreateGuild : BaseUIForm
{
    private GTextInput nameInput;

    private static CreateGuild _instance;
    public static CreateGuild Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CreateGuild();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("ClubPackage", "CreateGuild").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        nameInput = content.GetChild("name").asTextInput;
        content.GetChild("create").onClick.Set(create);
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Cleared on every open so a name typed in an earlier attempt does not carry over.
        nameInput.text = string.Empty;
    }

    private void create()
    {
        // The name is sent without any local check; the server's code and msg decide the outcome.
        HttpHelper.Instance.CommonRequest<string>("InterfaceQpApi/Society/SocietyCreate.aspx", a =>
        {
            TipsBox.Instance.ShowTipsBox(a.msg);
            if (a.code == 0)
            {
                MainUI.Instance.isJoinGuild = true;
                UIManager.Instance.ShowUIForms("GuildPanel");
            }
        }, new List<string> { "uid", "name" }, new List<object> { MainUI.LoginMsg.dwUserID, nameInput.text });
    }

    protected override void OnClose()
    {
        UIManager.Instance.RemoveUIForm("CreateGuild");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("CreateGuild");
    }
}
