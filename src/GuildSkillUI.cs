/*
 * A popup for guild skills that opens in manager mode or learning mode, as set by SetData's first
 * argument. On open it requests guild info, and that reply requests the skill list. The list is
 * filtered by the selected tab into listGo, and the first skill is selected, which redraws both
 * detail panels and the buttons. The manager view unlocks the next guild level, paid for with
 * guild experience. The learning view raises the player's own level up to the unlocked level, paid
 * for with credit. Replies update the cached skill locally without fetching again. selectedGird is
 * the index into listGo shared by clicks, requests and replies.
 */
using System;
using System.Collections.Generic;

using FairyGUI;


// 行会技能
public class GuildSkillUI : BaseUIForm
{
    #region UI

    private GList tabList;      // tab栏
    private GTextField tv_level;// 等级
    private GTextField tv_jiyu; // 激娱值
    private GTextField tv_jyb;  // 激娱币

    private GList list;     // 列表

    private GuildSkillInfoItem item1;  // 当前技能
    private GuildSkillInfoItem item2;  // 下一等级技能

    private GTextField tips;   // 升级说明

    private GButton maxBtn;     // 升满按钮
    private GButton upgradeBtn; // 升级按钮

    private GLoader icon1;      // 货币图标
    private GLoader icon2;
    private GTextField num1;    // 货币量
    private GTextField num2;

    private GObject titleBG1;
    private GObject titleBG2;

    //管理岗位
    GObject cooperationBtn;    //协同
    GObject guildBG;//协同外框
    //学习岗位  
    GObject learningBtn;//学习
    GObject personalBG;//学习外框

    #endregion

    #region 字段

    // 用于判断打开方式
    GuildSkillOpeType openType;

    /// <summary>
    /// These text formats are loaded once in OnInit. The comma-separated entry gives the tab
    /// titles, and their count sets the number of tabs.
    /// </summary>
    string str_jyzgx;   // 激娱值贡献
    string str_gxsc;    // 协同时长
    string[] arr_str_xt;// 协同值类型

    // 行会信息数据
    GuildInfoData guildInfo;

    List<GuildSkillInfo> listAll = new List<GuildSkillInfo>();    // 全部技能
    /// <summary>
    /// Skills from listAll that belong to the current tab. selectedGird indexes into this list.
    /// </summary>
    List<GuildSkillInfo> listGo = new List<GuildSkillInfo>();     // 当前分页

    /// <summary>
    /// A zero-based tab index. A skill belongs to the tab when the SkillTarget of its level-1 row
    /// equals selectedIndex + 1.
    /// </summary>
    int selectedIndex = 0;  // 当前选中tab
    int selectedGird;       // 选择的Grid
    #endregion

    #region 单例

    private static GuildSkillUI instance;

    public static GuildSkillUI Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GuildSkillUI();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }
    #endregion

    #region 重载

    /// <summary>
    /// Binds the children of the "Content" component by name. The title backgrounds stay hidden
    /// until refreshView shows the ones for the open mode.
    /// </summary>
    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("ClubPackage", "Guild_skill").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        GComponent content = contentPane.GetChild("Content").asCom;
        tabList = content.GetChild("table_list").asList;
        tv_level = content.GetChild("level_guild").asTextField;
        tv_jiyu = content.GetChild("Value1").asTextField;
        tv_jyb = content.GetChild("Value2").asTextField;

        tips = content.GetChild("tips").asTextField;
        item1 = (GuildSkillInfoItem)content.GetChild("present");
        item2 = (GuildSkillInfoItem)content.GetChild("next");

        maxBtn = content.GetChild("upgrade_Max").asButton;
        upgradeBtn = content.GetChild("upgrade2").asButton;

        icon1 = content.GetChild("use_icon").asLoader;
        icon2 = content.GetChild("gx_icon_player2").asLoader;
        num1 = content.GetChild("use_num").asTextField;
        num2 = content.GetChild("gx_num2").asTextField;

        titleBG1 = content.GetChild("title1");
        titleBG2 = content.GetChild("title2");
        titleBG1.visible = titleBG2.visible = false;


        cooperationBtn = content.GetChild("manage_operate");
        guildBG = content.GetChild("gx_guild");
        learningBtn = content.GetChild("player_operate");
        personalBG = content.GetChild("gx_player");

        str_jyzgx = LoadTables.GetInstance().GetValue<Game_StringTable>(413).msg;
        str_gxsc = LoadTables.GetInstance().GetValue<Game_StringTable>(414).msg;
        arr_str_xt = LoadTables.GetInstance().GetValue<Game_StringTable>(427).msg.Split(',');

        tabList.itemRenderer = TabRenderer;
        // numItems is set after itemRenderer so that each tab is rendered with its title and click
        // callback.
        tabList.numItems = arr_str_xt.Length;

        maxBtn.onClick.Set(MaxUpGrade);
        upgradeBtn.onClick.Set(UpGrade);

        list = content.GetChild("skill_list").asList;
        list.itemRenderer = ListRenderer;
        list.onClickItem.Set(ClickListItem);

        content.GetChild("bt_help").onClick.Set(
            () => { UIManager.Instance.ShowUIForms("GuildSkillHelpUI"); });

        content.GetChild("bgbox").asCom.GetChild("closeButton").onClick.Set(
            () => { UIManager.Instance.CloseOrReturnUIForms("GuildSkillUI"); });

        Singleton<GameEventManager>.Instance.Register<CMD_GP_UserAttrUpdate>(CMD_GP_UserAttrUpdate_Callback);
    }


    void TabRenderer(int index, GObject obj)
    {
        TitleItem item = (TitleItem)obj;
        item.setItem(index, arr_str_xt[index], TabTitle_ClickCallback);
    }


    /// <summary>
    /// Only guild-currency updates change the value shown; every other attribute type is ignored.
    /// </summary>
    void CMD_GP_UserAttrUpdate_Callback(CMD_GP_UserAttrUpdate _cmdParam)
    {
        if (_cmdParam.attrType_Enum == (uint)SC_AttributeUpdateCode.SCAUC_GuildCURRENCY)
        {
            tv_jyb.text = _cmdParam.llValue.ToString();
        }
    }


    /// <summary>
    /// Raises the cached unlock level, then subtracts the GuildContribution of the newly reached
    /// level from the cached guild experience, which is the same cost shown before the request. For
    /// example, going from level 2 to 3 with a cost of 500 and experience of 1200 leaves 700.
    /// </summary>
    void UnlockBack(HttpConvert httpConvert)
    {
        GuildSkillInfo info = listGo[selectedGird];
        info.UnlockLevel++;
        GuildSkillTable guildSkillTable = GuildSkillTable.GetTable(info.SkillType, info.UnlockLevel);
        guildInfo.CurrExp -= guildSkillTable.GuildContribution;

        tv_jiyu.text = guildInfo.CurrExp.ToString();
        Refresh(info);
    }

    /// <summary>
    /// Raises only the cached personal level and redraws. No credit is subtracted here.
    /// </summary>
    void UpgradeBack(HttpConvert httpConvert)
    {
        GuildSkillInfo info = listGo[selectedGird];
        info.MyLevel++;
        Refresh(info);
    }


    void ListRenderer(int index, GObject obj)
    {
        GuildSkillGridItem item = (GuildSkillGridItem)obj;
        item.SetData(listGo[index], openType);
    }


    /// <summary>
    /// Converts the clicked cell into its child index, which ClickGrid then uses as the index into
    /// listGo.
    /// </summary>
    void ClickListItem(EventContext context)
    {
        GuildSkillGridItem grid = (GuildSkillGridItem)context.data;
        ClickGrid(list.GetChildIndex(grid));
    }


    /// <summary>
    /// Stores the selection and redraws the detail panels. It then clears the highlight on every
    /// child and sets it on the child that ItemIndexToChildIndex maps the item to.
    /// </summary>
    void ClickGrid(int index)
    {
        // 选择技能
        selectedGird = index;
        GuildSkillInfo info = listGo[selectedGird];
        Refresh(info);

        for (int i = 0; i < list.numChildren; i++)
        {
            ((GuildSkillGridItem)list.GetChildAt(i)).SetButtonSelect(false);
        }
        ((GuildSkillGridItem)list.GetChildAt(list.ItemIndexToChildIndex(index))).SetButtonSelect(true);
    }
    /// <summary>
    /// Both redraw paths read listGo[selectedGird], and the grid child at selectedGird, so the
    /// selection must already be set.
    /// </summary>
    void Refresh(GuildSkillInfo info)
    {
        if (openType == GuildSkillOpeType.MANAGER)
        {
            Refresh_Manage(info);
        }
        else
        {
            Refresh_Learn(info);
        }
    }

    /// <summary>
    /// 管理岗位
    /// </summary>
    void Refresh_Manage(GuildSkillInfo info)
    {
        // The cost stays visible only below the maximum unlock level. canUp compares the cached
        // guild experience with the next level's GuildContribution. For example, UnlockLevel 2,
        // MaxUnlockLevel 5, experience 300 and a cost of 400 give canUp false, so maxBtn is grayed
        // with 400 shown.
        GuildSkillTable nextTable;
        bool canUp = false;
        if (info.UnlockLevel < info.MaxUnlockLevel)
        {
            nextTable = GuildSkillTable.GetTable(info.SkillType, info.UnlockLevel + 1);
            canUp = guildInfo.CurrExp >= nextTable.GuildContribution;
            icon1.visible = num1.visible = true;
            num1.text = nextTable.GuildContribution.ToString();
        }
        else
        {
            icon1.visible = num1.visible = false;
        }
        ((GuildSkillGridItem)list.GetChildAt(selectedGird)).SetData(info, openType);
        tips.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(412).msg, info.UnlockLevel, info.MaxUnlockLevel);
        item1.SetData(str_jyzgx, info, openType);

        // The next-level row is looked up again to fill the preview panel. At the maximum level
        // the preview is hidden and the button is grayed.
        if (info.UnlockLevel < info.MaxUnlockLevel)
        {
            GuildSkillTable table = GuildSkillTable.GetTable(info.SkillType, info.UnlockLevel + 1);
            num1.text = table.GuildContribution.ToString();
            maxBtn.grayed = !canUp;
            item2.visible = true;
            item2.SetData(str_gxsc, GuildSkillTable.GetTable(info.SkillType, info.UnlockLevel + 1), openType);
        }
        else
        {
            item2.visible = false;
            maxBtn.grayed = true;
        }
    }

    /// <summary>
    /// 学习岗位
    /// </summary>
    void Refresh_Learn(GuildSkillInfo info)
    {
        // The cost shows while MyLevel is below MaxUnlockLevel, but the button is enabled only
        // while MyLevel is below UnlockLevel and the credit covers MemberContribution. With
        // MyLevel 2, UnlockLevel 2 and MaxUnlockLevel 5, the level-3 cost shows while the button
        // is grayed and the preview is hidden.
        bool canUp = false;
        GuildSkillTable nextTable;
        if (info.MyLevel < info.MaxUnlockLevel)
        {
            nextTable = GuildSkillTable.GetTable(info.SkillType, info.MyLevel + 1);
            canUp = MainUI.LoginMsg.lGameCREDIT >= nextTable.MemberContribution;
            icon2.visible = num2.visible = true;
            num2.text = nextTable.MemberContribution.ToString();
        }
        else
        {
            icon2.visible = num2.visible = false;
        }

        ((GuildSkillGridItem)list.GetChildAt(selectedGird)).SetData(info, openType);
        item1.SetData(str_jyzgx, info, openType);

        if (info.MyLevel < info.UnlockLevel)
        {
            item2.visible = true;
            item2.SetData(str_gxsc, GuildSkillTable.GetTable(info.SkillType, info.MyLevel + 1), openType);
            upgradeBtn.grayed = !canUp;
        }
        else
        {
            item2.visible = false;
            upgradeBtn.grayed = true;
        }
    }

    /// <summary>
    /// arvgs[0] must be a GuildSkillOpeType; an empty array throws. This has to run before OnOpen,
    /// because refreshView and every redraw read openType.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        openType = (GuildSkillOpeType)arvgs[0];
    }

    /// <summary>
    /// Shows the controls for the open mode, seeds the currency text and clicks the first tab. It
    /// then resets the tab index and requests guild info, whose reply starts the chain that loads
    /// the skills.
    /// </summary>
    protected override void OnOpen()
    {
        refreshView();
        tv_jyb.text = MainUI.LoginMsg.lGameCREDIT.ToString();
        tabList.ScrollToView(0);
        UIUtility.Instance.ClickButton(tabList.GetChildAt(0).asButton);
        selectedIndex = 0;

        // 获取行会基本信息
        Singleton<HttpHelper>.Instance.requestUIDTime<GuildInfoData>("InterfaceQpApi/Society/SocietyDetailInfo.aspx", GuildInfoDataCallback, MainUI.LoginMsg.dwUserID.ToString());
    }


    /// <summary>
    /// A reply with code 103013 clears all forms, returns to the main UI and shows a table message
    /// instead of loading anything.
    /// </summary>
    void GuildInfoDataCallback(HttpConvert httpConvert)
    {
        if (httpConvert.code == 103013)
        {
            UIManager.Instance.CleanUIForms();
            UIManager.Instance.ShowUIForms("MainUI");
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(70).msg);
            return;
        }
        guildInfo = (GuildInfoData)httpConvert.data;
        tv_level.text = guildInfo.LevelId.ToString();
        tv_jiyu.text = guildInfo.CurrExp.ToString();
        // The cost text briefly holds the experience value until the redraw after the skill list
        // overwrites it.
        num1.text = guildInfo.CurrExp.ToString();
        // 请求行会技能列表
        Singleton<HttpHelper>.Instance.CommonRequest<List<GuildSkillInfo>>("InterfaceQpApi/Society/ClubSkillInfo.aspx", Http_ClubSkillInfo, null, null);
    }

    void refreshView()
    {
        // Manager-only objects show in manager mode and learning-only objects in learning mode.
        cooperationBtn.visible = titleBG1.visible = guildBG.visible = openType == GuildSkillOpeType.MANAGER;
        learningBtn.visible = titleBG2.visible = personalBG.visible = openType == GuildSkillOpeType.LEARNING;
    }


    /// <summary>
    /// 请求行会技能所有信息回调
    /// </summary>
    void Http_ClubSkillInfo(HttpConvert httpConvert)
    {
        // Both lists are emptied first, so a null reply leaves the tab empty instead of showing
        // stale skills.
        listAll.Clear();
        listGo.Clear();

        if (httpConvert.data != null)
        {
            listAll = (List<GuildSkillInfo>)httpConvert.data;
        }

        Refresh();
    }

    void Refresh()
    {
        // For example, tab index 1 keeps the skills whose level-1 row has SkillTarget 2. An empty
        // result leaves nothing selected and the detail panels unchanged.
        listGo = listAll.FindAll(a => GuildSkillTable.GetTable(a.SkillType, 1).SkillTarget == selectedIndex + 1);
        list.numItems = listGo.Count;
        // The first skill is selected whenever the tab has any skills.
        if (listGo.Count > 0)
        {
            list.ScrollToView(0);
            ClickGrid(0);
        }
    }

    /// <summary>
    /// Requests the next unlock level for the selected skill, and the reply goes to UnlockBack.
    /// </summary>
    void MaxUpGrade()
    {
        // 升级技能
        Singleton<HttpHelper>.Instance.CommonRequest<string>("InterfaceQpApi/Society/UnlockClubSkill.aspx", UnlockBack, new List<string> { "skilltype", "level" }, new List<object>() { listGo[selectedGird].SkillType, listGo[selectedGird].UnlockLevel + 1 });
    }


    /// <summary>
    /// Requests the next personal level for the selected skill, and the reply goes to UpgradeBack.
    /// </summary>
    void UpGrade()
    {
        Singleton<HttpHelper>.Instance.CommonRequest<string>("InterfaceQpApi/Society/LearnClubSkill.aspx", UpgradeBack, new List<string> { "skilltype", "level" }, new List<object>() { listGo[selectedGird].SkillType, listGo[selectedGird].MyLevel + 1 });
    }

    /// <summary>
    /// Stores the tab and fetches the guild info again. That reply leads to a fresh skill list,
    /// which Refresh filters for this tab.
    /// </summary>
    void TabTitle_ClickCallback(int index)
    {

        selectedIndex = index;
        // 请求行会详情
        Singleton<HttpHelper>.Instance.requestUIDTime<GuildInfoData>("InterfaceQpApi/Society/SocietyDetailInfo.aspx", GuildInfoDataCallback, MainUI.LoginMsg.dwUserID.ToString());
    }

    #endregion
}

/// <summary>
/// The learning view lets MyLevel rise only while it is below UnlockLevel. The manager view lets
/// UnlockLevel rise only while it is below MaxUnlockLevel.
/// </summary>
public class GuildSkillInfo
{
    public int SkillType;
    public int MaxUnlockLevel;    //可升级的最大等级(协同)
    public int UnlockLevel;      // 当前开启的等级(协同)
    public int MyLevel;          //个人学习到的等级(学习)
}
