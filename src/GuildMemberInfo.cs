/*
 * One row of the guild member list, built by FairyGUI and filled through setItem. setItem stores
 * the member, fills the fields and loads the role choices. It also decides whether the viewer may
 * change this member's role or kick them. Changing the combo box posts the new role, and the kick
 * button posts a removal. Both show the server's message and, on success, tell GuildMessage. A
 * failed appointment puts the combo box back to the old role.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 公会成员列表中的一行：头像、昵称、职务、贡献和最后登录时间。有职务修改权限时可任命职务或踢出成员。
/// </summary>
public class GuildMemberInfo : GComponent
{
    private GLoader playerIcon;
    private GTextField nickName;
    private GTextField contribution;
    private GTextField lastLogon;
    private GComboBox role;
    private GButton kickBtn;
    /// <summary>
    /// Set by setItem; appoint and kick read it, so setItem must run before either control is used.
    /// </summary>
    private GuildMember member;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        // The loader sits two components deep inside playerIcon.
        playerIcon = GetChild("playerIcon").asCom.GetChild("icon").asCom.GetChild("icon").asLoader;
        nickName = GetChild("name").asTextField;
        contribution = GetChild("contribution").asTextField;
        lastLogon = GetChild("time").asTextField;
        role = GetChild("role").asComboBox;
        kickBtn = GetChild("kick").asButton;
        // appoint runs when the combo box's choice changes.
        role.onChanged.Set(appoint);
        kickBtn.onClick.Set(kick);
    }

    /// <summary>
    /// clubRoles 是职务翻译：以逗号分隔的全部职务名，作为职务下拉框的选项。
    /// </summary>
    public void setItem(GuildMember data, string clubRoles)
    {
        member = data;
        UIUtility.Instance.GetFaceIcon(data.FaceID, playerIcon);
        nickName.text = data.NickName;
        contribution.text = data.Contribution.ToString();
        lastLogon.text = data.LastLogonTime;
        // For example, "A,B,C" gives three options. A null or empty string gives only the member's
        // current role, so the box can still show it.
        string[] roles = string.IsNullOrEmpty(clubRoles) ? new string[] { data.ClubRole } : clubRoles.Split(',');
        role.items = roles;
        // Values equal the names, so role.value is the chosen name and is posted as office.
        role.values = roles;
        role.value = data.ClubRole;
        // 只有有职务修改权限的人能改别人的职务或踢人
        bool canManage = CgInfo.clubList != null && CgInfo.clubList.OfficeJobAuthority == 1 && data.Uid != MainUI.LoginMsg.dwUserID;
        role.enabled = canManage;
        kickBtn.visible = canManage;
    }

    private void appoint()
    {
        // Read before the request, so the posted office and the one passed to setCubeName are the
        // same.
        string office = role.value;
        Singleton<HttpHelper>.Instance.CommonRequest<string>("InterfaceQpApi/Society/Hall/SocietyAppoint.aspx", (HttpConvert a) =>
        {
            TipsBox.Instance.ShowTipsBox(a.msg);
            if (a.code == 0)
            {
                GuildMessage.Instance.setCubeName(member.Uid, office);
            }
            else
            {
                // Undoes the combo box change on failure; member.ClubRole is not updated on
                // success here, so it still holds the role from setItem.
                role.value = member.ClubRole;
            }
        }, new List<string> { "uid", "sid", "fid", "office" }, new List<object> { MainUI.LoginMsg.dwUserID, member.InfoID, member.Uid, office });
    }

    private void kick()
    {
        // Captured so AfterKickOut receives the same uid that was posted.
        int uid = member.Uid;
        Singleton<HttpHelper>.Instance.CommonRequest<string>("InterfaceQpApi/Society/Hall/SocietyKickOut.aspx", (HttpConvert a) =>
        {
            TipsBox.Instance.ShowTipsBox(a.msg);
            if (a.code == 0)
            {
                GuildMessage.Instance.AfterKickOut(uid);
            }
        }, new List<string> { "uid", "sid", "fid" }, new List<object> { MainUI.LoginMsg.dwUserID, member.InfoID, uid });
    }
}
