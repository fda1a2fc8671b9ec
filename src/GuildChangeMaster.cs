/*
 * Lets the current user hand the guild leadership to another member. SetData stores the guild ID.
 * OnOpen fills the list with every member in CgInfo.clubList except the logged-in user. confirm
 * posts the picked member to the server. The list's row index is used directly as the index into
 * members, so both are rebuilt together in OnOpen. A successful transfer closes the popup and asks
 * GuildMessage to refresh.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 转让会长：会长退出公会前，从成员中选一位接任。打开参数是公会ID，成员取自 CgInfo.clubList。
/// </summary>
public class GuildChangeMaster : BaseUIForm
{
    private GList list;
    private GButton confirmBtn;
    private int guildId;
    private List<GuildMember> members = new List<GuildMember>();

    /// <summary>
    /// Created lazily on first access and marked as a popup; the same instance, with its guildId
    /// and members, is reused on every opening.
    /// </summary>
    private static GuildChangeMaster _instance;
    public static GuildChangeMaster Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GuildChangeMaster();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // With no arguments guildId keeps its previous value, or 0 if SetData never ran; a first
        // argument that is not a boxed int throws on the unboxing cast.
        if (arvgs.Length > 0)
        {
            guildId = (int)arvgs[0];
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("ClubPackage", "GuildChangeMaster").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        list = content.GetChild("list").asList;
        confirmBtn = content.GetChild("confirm").asButton;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
        list.selectionMode = ListSelectionMode.Single;
        list.itemRenderer = ListRender;
        confirmBtn.onClick.Set(confirm);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // If clubList or its List is null, members stays this cleared list and the popup shows no
        // rows.
        members.Clear();
        if (CgInfo.clubList != null && CgInfo.clubList.List != null)
        {
            // FindAll returns a new list, so CgInfo's list is left unchanged; the filter removes
            // the current user, who cannot pick themselves.
            members = CgInfo.clubList.List.FindAll(m => m.Uid != MainUI.LoginMsg.dwUserID);
        }
        // Setting numItems makes the list call ListRender for each index from 0 to Count-1.
        list.numItems = members.Count;
        // Clears a selection left from an earlier opening, so confirm does nothing until a row is
        // picked.
        list.selectedIndex = -1;
    }

    private void ListRender(int index, GObject obj)
    {
        GComponent item = obj.asCom;
        item.GetChild("name").text = members[index].NickName;
        item.GetChild("role").text = members[index].ClubRole;
        item.GetChild("contribution").text = members[index].Contribution.ToString();
    }

    private void confirm()
    {
        // 没有选中接任者时不发送
        if (list.selectedIndex < 0)
        {
            return;
        }
        // Safe to index because the list was sized from members.Count and rendered with the same
        // indices.
        GuildMember member = members[list.selectedIndex];
        // Posts uid (current user), sid (guildId) and fid (the successor). CommonRequest is
        // synchronous, so this callback runs before confirm returns; the server's msg is shown on
        // success and on failure alike.
        HttpHelper.Instance.CommonRequest<string>("InterfaceQpApi/Society/Hall/SocietyChangeMaster.aspx", a =>
        {
            TipsBox.Instance.ShowTipsBox(a.msg);
            if (a.code == 0)
            {
                close();
                GuildMessage.Instance.RefreshValue();
            }
        }, new List<string> { "uid", "sid", "fid" }, new List<object> { MainUI.LoginMsg.dwUserID, guildId, member.Uid });
    }

    protected override void OnClose()
    {
        UIManager.Instance.RemoveUIForm("GuildChangeMaster");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("GuildChangeMaster");
    }
}
