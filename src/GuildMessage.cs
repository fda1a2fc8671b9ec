/*
 * Popup form that shows one guild's details and member list and lets the player act on them. Each
 * opening requests the guild detail for the logged-in user. That reply fills the header fields,
 * decides which controls only the master sees, and then requests the member list. The member-list
 * reply drives the virtual list and the skill button. The donate, upgrade, exit, join-condition
 * and notice actions send HTTP requests with the guild ID taken from the detail reply, so they
 * depend on that reply having arrived. The form switches between a detail view and a member-list
 * view that share one close button.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 公会信息界面
/// </summary>
public class GuildMessage : BaseUIForm
{
    private GLoader icon;
    private GTextField nameTxt;
    private GTextField grade;
    private GTextField id;
    private GTextField master;
    private GTextField num;
    private GTextField value;

    private GButton donateBtn;
    private GButton upBtn;
    private GButton skillBtn;

    private GButton noticeBtn;
    private GTextInput noticeTxt;

    private GButton exitBtn;
    private GButton shareBtn;
    private GList memberList;

    private GObject noticeMask;
    private GButton rateBtn;

    private GObject rateMask;
    private GComboBox rateCombo;

    private GButton btn_close;
    private GButton btn_member;

    private GObject msg;
    private GObject memberListNode;

    private GTextField needValue;
    private static GuildMessage instance;

    #region 界面资源
    /// <summary>
    /// Created lazily on first access, and that first access also sets the form to popup mode.
    /// </summary>
    public static GuildMessage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GuildMessage();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        // Builds the UI from the GuildMessage component of ClubPackage; every lookup below finds
        // its child by these package node names.
        contentPane = UIPackage.CreateObject("ClubPackage", "GuildMessage").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;

        #region 获取资源
        icon = content.GetChild("icon").asLoader;
        nameTxt = content.GetChild("name").asTextField;
        grade = content.GetChild("grade").asTextField;
        id = content.GetChild("id").asTextField;
        master = content.GetChild("master").asTextField;
        num = content.GetChild("num").asTextField;
        value = content.GetChild("value").asTextField;

        donateBtn = content.GetChild("donate").asButton;
        upBtn = content.GetChild("upgrade").asButton;
        skillBtn = content.GetChild("bt_lock").asButton;

        noticeBtn = content.GetChild("noticeBtn").asButton;
        noticeTxt = content.GetChild("notice").asTextInput;

        exitBtn = content.GetChild("exit").asButton;
        shareBtn = content.GetChild("share").asButton;
        memberList = content.GetChild("list").asList;
        noticeMask = content.GetChild("noticeMask");

        rateBtn = content.GetChild("rateBtn").asButton;
        rateMask = content.GetChild("rateMask");
        rateCombo = content.GetChild("rate").asComboBox;

        needValue = content.GetChild("needValue").asTextField;

        btn_close = content.GetChild("bgbox").asCom.GetChild("closeButton").asButton;

        btn_member = content.GetChild("member").asButton;

        msg = content.GetChild("msg");
        memberListNode = content.GetChild("member_list");
        #endregion

        //遮罩不透明
        noticeMask.visible = true;
        // Both masks start shown, and they are hidden only by the notice and rate buttons to allow
        // editing. The skill button stays hidden until the member-list reply finds the player to
        // be master or deputy.
        rateMask.visible = true;
        skillBtn.visible = false;

        //公告按钮事件
        noticeBtn.onClick.Set(notice);

        //捐赠按钮事件
        donateBtn.onClick.Set(donate);

        //升级公会按钮事件
        upBtn.onClick.Set(upgrade);

        //技能按钮事件
        skillBtn.onClick.Set(() =>
        {
            // Closes this form before opening the skill form in manager mode; the guild hub opens
            // the same form in learning mode.
            UIManager.Instance.CloseOrReturnUIForms("GuildMessage");
            UIManager.Instance.ShowUIForms("GuildSkillUI", GuildSkillOpeType.MANAGER);
        });

        //分享按钮事件
        shareBtn.onClick.Set(share);

        //退出公会or解散公会按钮事件
        exitBtn.onClick.Set(exit);

        //入会开关按钮事件
        rateBtn.onClick.Set(rate);

        //成员列表
        memberList.itemRenderer = ListMemberItemRenderer;
        // In the virtual list, numItems sets the count and ListMemberItemRenderer fills only the
        // visible cells, reading guildMemberList by index.
        memberList.SetVirtual();

        // Removes angle brackets on every edit of the notice, so typing "a<b>c" leaves "abc".
        noticeTxt.onChanged.Set(() =>
        {
            noticeTxt.text = noticeTxt.text.Replace("<", string.Empty);
            noticeTxt.text = noticeTxt.text.Replace(">", string.Empty);
        });

        btn_member.onClick.Set(() =>
        {
            msg.visible = false;
            memberListNode.visible = true;
        });

        // While the member list is shown, close acts as back and returns to the detail view; the
        // form closes only from the detail view.
        btn_close.onClick.Set(() =>
        {
            if (memberListNode.visible)
            {
                msg.visible = true;
                memberListNode.visible = false;
            }
            else
            {
                close();
            }
        });
    }

    /// <summary>
    /// Every opening resets to the detail view and reloads all data from the server.
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();
        msg.visible = true;
        memberListNode.visible = false;
        RefreshValue();
    }

    /// <summary>
    /// Sets the role text of the first member with the given UID and does nothing if no member
    /// matches. Only the cached data changes, so a visible cell shows the new role when it is next
    /// rendered.
    /// </summary>
    public void setCubeName(int uid,string str)
    {
        for(var i = 0; i < guildMemberList.Count; ++i)
        {
            if(guildMemberList[i].Uid == uid)
            {
                guildMemberList[i].ClubRole = str;
                break;
            }
        }
    }

    public void RefreshValue()
    {
        HttpHelper.Instance.requestUIDTime<GuildInfoData>("InterfaceQpApi/Society/SocietyDetailInfo.aspx", _RequestInfo, MainUI.LoginMsg.dwUserID.ToString());
    }

    private void _RequestInfo(HttpConvert a)
    {
        // Code 103013 means the player is not in this guild. The UI stack is cleared back to the
        // main UI with a tip, and nothing below runs.
        if (a.code == 103013) //您不再此公会，请选择加入相关公会或自行建立
        {
            UIManager.Instance.CleanUIForms();
            UIManager.Instance.ShowUIForms("MainUI");
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(70).msg);
            return;
        }

        GuildInfoData guild = a.data as GuildInfoData;
        // The player counts as master when the guild's master UID equals the logged-in user ID.
        // This decides the rate and notice buttons, the exit label and what exit does.
        myisMaster = guild.UID == MainUI.LoginMsg.dwUserID;
        guildInfoData = guild;

        rateBtn.visible = myisMaster;
        noticeBtn.visible = myisMaster;
        noticeTxt.text = guild.Description;
        exitBtn.title = myisMaster ? LoadTables.GetInstance().GetValue<Game_StringTable>(74).msg : LoadTables.GetInstance().GetValue<Game_StringTable>(73).msg;

        icon.icon = string.Format("ui://HuluUi/club_icon0{0}", guildInfoData.LogoId);
        nameTxt.text = guildInfoData.Name;
        grade.text = guildInfoData.LevelId.ToString();
        id.text = guildInfoData.ID.ToString();
        master.text = guildInfoData.NickName;
        // Shown as current/maximum, so 12 members with a cap of 50 gives "12/50".
        num.text = string.Format("{0}/{1}", guildInfoData.MembersNum, guildInfoData.MembersMaxNum);
        needValue.text = guildInfoData.UpgradeNeedExp;
        value.text = guildInfoData.CurrExp.ToString();
        rateCombo.value = guild.Ratio;
        // The member list is requested only after the detail arrives, because the request needs
        // the guild ID.
        questMemberData(guild.ID);
    }

    public void questMemberData(int guildID)
    {
        HttpHelper.Instance.requestGuildOperation<GuildMemberData>("InterfaceQpApi/Society/Hall/SocietyMemberList.aspx", _Request,
            MainUI.LoginMsg.dwUserID.ToString(),
            guildID.ToString());
    }

    /// <summary>
    /// Removes every member with that UID from the cache and recounts locally without a new
    /// request. Kicking one of 12 members with a cap of 50 shows "11/50".
    /// </summary>
    public void AfterKickOut(int uid)
    {
        guildMemberList.RemoveAll(member => member.Uid == uid);
        num.text = string.Format("{0}/{1}", guildMemberList.Count, guildInfoData.MembersMaxNum);

        memberList.numItems = guildMemberList.Count;
    }

    private bool myisMaster;
    private string myClubRoleStr;
    private GuildInfoData guildInfoData;
    private List<GuildMember> guildMemberList;
    /// <summary>
    /// Handles the member-list reply. guildMemberList must be assigned before numItems, because
    /// setting the count on the virtual list renders cells, and those cells read that list.
    /// </summary>
    private void _Request(HttpConvert a)
    {
        GuildMemberData data = a.data as GuildMemberData;

        guildMemberList = data.List;

        myClubRoleStr = data.ClubRole;

        // Also stores the member data in CgInfo.clubList.
        CgInfo.clubList = data;

        memberList.numItems = data.List.Count;
        bool visible = false;
        for (int i = 0; i < guildMemberList.Count; i++)
        {
            if (guildMemberList[i].Uid == MainUI.LoginMsg.dwUserID)
            {
                // The skill button shows only if the player's own entry has the master or
                // deputy-master office level; if the player is missing from the list, the button
                // stays hidden.
                visible = guildMemberList[i].OfficeLevel == (int)MemberRoleEnum.MASTER || guildMemberList[i].OfficeLevel == (int)MemberRoleEnum.DEPUTY_MASTER;
                break;
            }
        }

        skillBtn.visible = visible;
    }

    /// <summary>
    /// Each cell is a GuildMemberInfo and receives its member together with the role text from the
    /// list reply.
    /// </summary>
    private void ListMemberItemRenderer(int index, GObject cell)
    {
        GuildMemberInfo item = cell as GuildMemberInfo;
        item.setItem(guildMemberList[index], myClubRoleStr);
    }

    private void donate()
    {
        UIManager.Instance.ShowUIForms("GuildDonation", guildInfoData.ID);
    }

    private void upgrade()
    {
        HttpHelper.Instance.requestGuildOperation<string>("InterfaceQpApi/Society/ClubUpgrade.aspx", _UpRequest,
            MainUI.LoginMsg.dwUserID.ToString(),
            guildInfoData.ID.ToString());
    }

    /// <summary>
    /// 公会升级后的返回消息
    /// </summary>
    private void _UpRequest(HttpConvert a)
    {
        TipsBox.Instance.ShowTipsBox(a.msg);
        // The server message is shown either way; only code 0 (success) reloads the form.
        if (a.code == 0)
        {
            RefreshValue();//刷新该界面数据
        }
    }

    private void exit()
    {
        // The master does not leave directly but opens the change-master form. Other members get a
        // confirm box, and its confirm callback sends the quit request.
        if (myisMaster)
        {
            UIManager.Instance.ShowUIForms("GuildChangeMaster", guildInfoData.ID);
        }
        else
        {
            TipsBox.Instance.ShowTwoBtnTipsPanel(
                string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(55).msg, string.Empty), string.Empty, string.Empty, string.Empty, _RequestExit);
        }
    }

    private void _RequestExit()
    {
        HttpHelper.Instance.requestGuildOperation<string>("InterfaceQpApi/Society/Hall/SocietyQuit.aspx", _ExitRequest,
            MainUI.LoginMsg.dwUserID.ToString(),
            guildInfoData.ID.ToString());
    }

    private void _ExitRequest(HttpConvert a)
    {
        TipsBox.Instance.ShowTipsBox(a.msg);
        // After a successful quit, the main UI's guild flag is cleared and the UI stack returns to
        // the main UI.
        if (a.code == 0)
        {
            MainUI.Instance.isJoinGuild = false;

            UIManager.Instance.CleanUIForms();
            UIManager.Instance.ShowUIForms("MainUI");
        }
    }

    private void share()
    {

    }

    /// <summary>
    /// Hides the rate mask and binds the combo's change handler. Set replaces any earlier handler,
    /// so repeated clicks do not stack requests. A change puts the mask back and sends the chosen
    /// value as the new join condition.
    /// </summary>
    private void rate()
    {
        rateMask.visible = false;

        rateCombo.onChanged.Set(() =>
        {
            rateMask.visible = true;

            HttpHelper.Instance.requestUpdateGuildJoinCondition<string>("InterfaceQpApi/Society/Hall/SocietyUpdateJoinCondition.aspx", RateSucceed,
                    MainUI.LoginMsg.dwUserID.ToString(),
                    guildInfoData.ID.ToString(),
                    rateCombo.value);
        });
    }

    private void RateSucceed(HttpConvert a)
    {
        TipsBox.Instance.ShowTipsBox(a.msg);
    }

    private void notice()
    {
        noticeMask.visible = false;

        // When the notice field loses focus, the mask returns, shielded words in the text are
        // converted, and the result is sent as the new notice. The reply only shows its message.
        noticeTxt.onFocusOut.Set(() =>
        {
            noticeMask.visible = true;

            string str = UIUtility.Instance.ConvertShieldedWord(noticeTxt.text);

            noticeTxt.text = str;

            HttpHelper.Instance.requestUpdateGuildNotice<HttpMsg>("InterfaceQpApi/Society/Hall/ClubModifyAnnouncement.aspx", RateSucceed,
                MainUI.LoginMsg.dwUserID.ToString(),
                guildInfoData.ID.ToString(),
                noticeTxt.text);
        });
    }
    #endregion
    /// <summary>
    /// Hiding the form removes it from the UI manager by its name.
    /// </summary>
    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("GuildMessage");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("GuildMessage");
    }
}
/// <summary>
/// Guild detail deserialized from the SocietyDetailInfo reply. Ratio and UpgradeNeedExp are
/// strings: Ratio becomes the combo value and UpgradeNeedExp is shown as it is.
/// </summary>
public class GuildInfoData
{
    /// <summary>
    /// 公会协会ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 会长UID
    /// </summary>
    public int UID;
    /// <summary>
    /// 会长昵称
    /// </summary>
    public string NickName;
    /// <summary>
    /// 协会昵称
    /// </summary>
    public string Name;
    /// <summary>
    /// 协会说明
    /// </summary>
    public string Description;
    /// <summary>
    /// 协会logo
    /// </summary>
    public int LogoId;
    /// <summary>
    /// 协会当前经验值
    /// </summary>
    public int CurrExp;
    /// <summary>
    /// 协会等级
    /// </summary>
    public int LevelId;
    /// <summary>
    /// 协会成员数
    /// </summary>
    public int MembersNum;
    /// <summary>
    /// 协会成员总数
    /// </summary>
    public int MembersMaxNum;
    /// <summary>
    /// 入会开关
    /// </summary>
    public string Ratio;
    /// <summary>
    /// 升级所需经验
    /// </summary>
    public string UpgradeNeedExp;
}

/// <summary>
/// 公会成员列表数据
/// </summary>
public class GuildMemberData
{
    /// <summary>
    /// 查询成员数量
    /// </summary>
    public int TotalCount;
    /// <summary>
    /// 职务翻译
    /// </summary>
    public string ClubRole;
    /// <summary>
    /// 修改职务权限
    /// </summary>
    public int Status;
    /// <summary>
    /// 职务修改权限
    /// </summary>
    public int OfficeJobAuthority;
    /// <summary>
    /// 技能修改权限
    /// </summary>
    public int SkillAuthority;
    /// <summary>
    /// 数据列表
    /// </summary>
    public List<GuildMember> List;
}

/// <summary>
/// 公会成员数据
/// </summary>
public class GuildMember
{
    /// <summary>
    /// 公会ID | ClubID
    /// </summary>
    public int InfoID;
    /// <summary>
    /// 会员UID | UserID
    /// </summary>
    public int Uid;
    /// <summary>
    /// 会员昵称 | NickName
    /// </summary>
    public string NickName;
    /// <summary>
    /// 会员职务 | OfficeText
    /// </summary>
    public string ClubRole;
    /// <summary>
    /// 会员贡献 | TotalDonation
    /// </summary>
    public int Contribution;
    /// <summary>
    /// 会员最后登录时间 | LastLogonTime
    /// </summary>
    public string LastLogonTime;
    /// <summary>
    /// 头像 | FaceId
    /// </summary>
    public int FaceID;
    /// <summary>
    /// 职务级别
    /// </summary>
    public int OfficeLevel;
}
