/*
 * Builds and runs the FairyGUI main screen: it creates the content pane, binds each entry button
 * to the form it opens (or to a "not open" tip) from a function-switch table, and listens for
 * logon, group-list, attribute, user-status, room-entry and chat events. Incoming server group
 * items are sorted into per-mode lists, and chat messages go into capped history lists that the
 * chat panels read. SetData must run before OnFormShown, because IsFromLogin decides whether
 * per-session state is cleared and the login HTTP requests are sent. LoginMsg must be set by the
 * logon event before any HTTP request here, since each one sends its user id. OnFormShown starts a
 * coroutine that ends in a one-second PVP timer, and OnFormHidden removes that timer, the
 * daily-match timer and the coroutine.
 */
using DG.Tweening;
using FairyGUI;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainUI : BaseUIForm
{
    /// <summary>
    /// Width of the red-point flag string: GetRedMsg left-pads the binary text to this many digits,
    /// and isShowRedPointAt and SetRedPoint only index below it.
    /// </summary>
    private static readonly int redIconCount = 16;
    /// <summary>
    /// Red-point bitmask that isShowRedPointAt reads. Because of the left padding, string index 0
    /// is bit 15 and index 15 is bit 0.
    /// </summary>
    public static long redPointValue;
    /// <summary>
    /// Cast from custom children in OnInit. balance shows game gold and balance1 shows gold ingots,
    /// filled by UpDate and OnUserAttrUpdate.
    /// </summary>
    private RoleContent role;
    private MoneyContent balance;
    private GoldContent balance1;

    /// <summary>
    /// Coupon count text, written by Refresh and by the gift-pack attribute update. It shows "0"
    /// until a successful reply arrives.
    /// </summary>
    private GTextField leaf;
    private GButton mode1;
    private GButton mode2;
    private GButton mode3;
    private GButton trainBtn;
    private GButton contestBtn;
    private GButton rankBtn;
    private GButton vipBtn;
    private GButton quickBtn;
    private TopNews topNews;
    private GButton shopBtn;
    public GButton sevenDaySignBtn;
    public GButton friendBtn;
    public GButton firstPayBtn;
    public GButton activityBtn;
    public GButton guildBtn;
    public GButton lotteryBtn;
    public GButton newsBtn;
    public GButton bagButton;
    public GButton taskBtn;
    public GButton equipmentBtn;
    public GButton auctionBtn;
    private GButton colourBallBtn;
    private Transition openChatTrans;
    private Transition closeChatTrans;
    private LittleChat littleChat;
    private ChatPanel chatPanel;
    /// <summary>
    /// Controllers named "suoding" on the mode02 and mode05 buttons. OnFormShown sets index 0 when
    /// the entry is unlocked and 1 when it is locked, and the click handlers branch on that index.
    /// </summary>
    private Controller mode2_lockCtrl;
    private Controller mode4_lockCtrl;
    private GTextField mode2_test_suoding;
    private GTextField mode4_test_suoding;
    private GObject vip_light;
    /// <summary>
    /// Cleared on every group list and set by OnEnterRoom. The one-second check in
    /// OnShowGroupListEvent reads it.
    /// </summary>
    private bool isInRoom;
    /// <summary>
    /// True while the chat panel is open. Only openOrCloseChatPanel flips it.
    /// </summary>
    private bool isChatStatus;
    /// <summary>
    /// Set by SetData. When true, OnFormShown resets the session and sends the login requests, and
    /// SetRedPoint forces three gift red points on.
    /// </summary>
    private bool IsFromLogin;
    /// <summary>
    /// Filled by the guild HTTP calls in OnFormShown. Guild chat is accepted only when isJoinGuild
    /// holds and the message's guild id equals guildId, and openGuild picks its form from
    /// isJoinGuild.
    /// </summary>
    public bool isJoinGuild;
    public int guildId;
    private GLoader mode5_title_big;
    private GObject mode5_Complete;
    private GObject mode5_going;
    private GTextField mode5_remainTime;
    /// <summary>
    /// Every kind-2401, genre-2 item. Each of these also goes into exactly one of the hdcy, lydb or
    /// ymbz lists below.
    /// </summary>
    public List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem> classicalGroupItems = new List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem>();
    public List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem> hdcyGroupItems = new List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem>();
    public List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem> lydbGroupItems = new List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem>();
    public List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem> ymbzGroupItems = new List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem>();
    /// <summary>
    /// Genre 9 items go to chapterItems, genre 4 to quickMatchItems and genre 5 with pk.IsOpen == 1
    /// to dailyMatchItems. All three come only from kind-2401 items.
    /// </summary>
    public List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem> chapterItems = new List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem>();
    public List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem> quickMatchItems = new List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem>();
    public List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem> dailyMatchItems = new List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem>();
    // The hills of SelectHill (24100-24109) are among these: it and the guide take them from
    // hdcyGroupItems.
    public static readonly List<int> hdcyGroupIDs = new List<int>() {
        24100, 24101, 24102, 24103, 24104, 24105, 24106, 24107, 24108, 24109,
        24113, 24114, 24115, 24116, 24117, 24118, 24119, 24120, 24121, 24122
    };
    /// <summary>
    /// Checked only after hdcyGroupIDs. A genre-2 id found in neither list falls into
    /// ymbzGroupItems.
    /// </summary>
    public static readonly List<int> lydbGroupIDs = new List<int>() {
        24123, 24124, 24125, 24126
    };
    /// <summary>
    /// Set by OnLogonSuccessEvent. Every HTTP call here sends its dwUserID, and UpDate reads its
    /// gold fields, so these must not run before logon.
    /// </summary>
    public static CMD_GP_LogonSuccess LoginMsg;
    /// <summary>
    /// Mixed history of all channels, capped at 40 by dropping the oldest entry before adding.
    /// </summary>
    public List<ChatMessage> allChatMsg = new List<ChatMessage>();
    public List<ChatMessage> worldChatMsg = new List<ChatMessage>();
    /// <summary>
    /// Room (FISHING) history, capped at 20 the same way.
    /// </summary>
    public List<ChatMessage> roomChatMsg = new List<ChatMessage>();
    public List<ChatMessage> guildChatMsg = new List<ChatMessage>();
    /// <summary>
    /// Ids of friend-chat partners that have had a message. Entries are only added here, never
    /// removed.
    /// </summary>
    public List<int> friendChatRed = new List<int>();
    /// <summary>
    /// Friend messages keyed by the other party's id. These lists have no cap.
    /// </summary>
    public Dictionary<int, List<ChatMessage>> friendChatMsg = new Dictionary<int, List<ChatMessage>>();
    /// <summary>
    /// Shared between UpdateDailyMatch, which sets them, and the per-frame TimerUpdateDailyMatch,
    /// which reads them.
    /// </summary>
    private DateTime matchStartTime;
    private DateTime matchEndTime;

    public UserMsg UserMsg;
    /// <summary>
    /// Handle of the UpDateData coroutine. OnFormHidden stops it when it is not null.
    /// </summary>
    public Coroutine coroutine;
    /// <summary>
    /// Maps unlock-table id to passed. getUserMsg fills it, a login show clears it, and OnFormShown
    /// reads keys 1 and 2 for the lock controllers.
    /// </summary>
    public Dictionary<int, bool> PassGroupId = new Dictionary<int, bool>();
    /// <summary>
    /// Mirrors the FUMO flag and is updated by each SetRedPoint call.
    /// </summary>
    internal static bool isEquipmentRedPoint;
    /// <summary>
    /// 判断是否显示红点
    /// </summary>
    public static bool isShowRedPointAt(int index)
    {
        // Out-of-range indexes return false without building the string. Example: redPointValue 5
        // gives "0000000000000101", so index 15 and index 13 are '1' and index 14 is '0'.
        if (index >= 0 && index < redIconCount)
        {
            return GetRedMsg(redPointValue)[index] == '1';
        }
        return false;
    }

    /// <summary>
    /// 2进制转换16位bool,用字符串表示
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string GetRedMsg(long value)
    {
        // Binary text without leading zeros. Padding only fills up to 16 characters; a longer
        // string is returned as is, so its indexes count from its own most significant digit.
        string msg = Convert.ToString(value, 2);
        string str = string.Empty;
        // Example: value 5 gives "101", so 13 zeros are prefixed to reach 16 characters. Value 0
        // gives "0" plus 15 zeros.
        for (int i = msg.Length; i < redIconCount; i++)
        {
            str += "0";
        }
        msg = str + msg;
        // Logs the padded string on every call, including every isShowRedPointAt query.
        Debug.Log("GetRedMsg(after convert): " + msg);
        return msg;
    }

    public MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem GetClassicalGroupItem(int groupId)
    {
        // Linear scan that returns the first item with this GroupID, or null when none matches or
        // the list is empty.
        for (int i = 0; i < classicalGroupItems.Count; i++)
        {
            if (classicalGroupItems[i].GroupID == groupId)
            {
                return classicalGroupItems[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Picks the sub-list by subType; any other subType leaves an empty list and returns null.
    /// Scanning from the end of the ascending-GroupID list returns the last item whose lRecommendCe
    /// is at most owning. Example: recommendations 1000, 5000, 20000 with owning 7000 return the
    /// second item. Owning 500 returns null.
    /// </summary>
    public MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem GetClassicalGroupItem(GoldSubType subType, long owning)
    {
        List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem> items = new List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem>();
        if (subType == GoldSubType.HDCY)
        {
            items = hdcyGroupItems;
        }
        else if (subType == GoldSubType.LYDB)
        {
            items = lydbGroupItems;
        }
        else if (subType == GoldSubType.YMBZ)
        {
            items = ymbzGroupItems;
        }
        for (int i = items.Count - 1; i >= 0; i--)
        {
            if (owning >= items[i].pk.lRecommendCe)
            {
                return items[i];
            }
        }
        return null;
    }

    private static MainUI _instance;
    /// <summary>
    /// Creates the single form on first access and sets its mode to Normal. The chat code reaches
    /// the shared lists through this property.
    /// </summary>
    public static MainUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MainUI();
                _instance.FormMode = UIFormMode.Normal;
            }
            return _instance;
        }
    }

    /// <summary>
    /// Runs once for the form: it creates the pane, caches children, binds buttons, starts the
    /// effects and registers the event handlers.
    /// </summary>
    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("MainuiPackage", "MainUI").asCom;
        // Sizes the pane through UIUtility before any child is read.
        UIUtility.Instance.SetUISize(contentPane);

        // Direct casts; these children must be created as the custom component classes, or the
        // cast throws.
        role = (RoleContent)contentPane.GetChild("role");
        balance = (MoneyContent)contentPane.GetChild("money");
        balance1 = (GoldContent)contentPane.GetChild("gold");
        leaf = contentPane.GetChild("leaf").asCom.GetChild("CoinValue").asTextField;
        leaf.text = "0";
        bagButton = contentPane.GetChild("bag").asButton;
        mode1 = contentPane.GetChild("mode01").asButton;
        mode2 = contentPane.GetChild("mode02").asButton;
        vipBtn = role.GetChild("bt_vip").asButton;
        vip_light = role.GetChild("vip_light");

        // The mode02 button's big title is fixed to one package image here.
        mode2.GetChild("title_big").asLoader.url = string.Format("ui://MainuiPackage/mode02_word2_2");

        mode3 = contentPane.GetChild("mode03").asButton;
        trainBtn = contentPane.GetChild("mode04").asButton;
        contestBtn = contentPane.GetChild("mode05").asButton;
        // The "suoding" controllers and "test_suoding" labels come from mode02 and from contestBtn
        // (mode05). They drive the lock state shown in OnFormShown.
        mode2_lockCtrl = mode2.GetController("suoding");
        mode4_lockCtrl = contestBtn.GetController("suoding");
        mode2_test_suoding = mode2.GetChild("test_suoding").asTextField;
        mode4_test_suoding = contestBtn.GetChild("test_suoding").asTextField;
        rankBtn = contentPane.GetChild("rank").asButton;
        newsBtn = contentPane.GetChild("news").asButton;
        guildBtn = contentPane.GetChild("club").asButton;
        auctionBtn = contentPane.GetChild("Biz").asButton;
        equipmentBtn = contentPane.GetChild("duanzao").asButton;
        shopBtn = contentPane.GetChild("shop").asButton;
        taskBtn = contentPane.GetChild("rw").asButton;
        colourBallBtn = contentPane.GetChild("saizi").asButton;
        // The dice entry is visible only when the channel enables it.
        colourBallBtn.visible = ChannelAbstractFactory.channel.OpenSSCF();
        activityBtn = contentPane.GetChild("ad").asButton;
        firstPayBtn = contentPane.GetChild("firstPay").asButton;
        sevenDaySignBtn = contentPane.GetChild("qiri").asButton;
        quickBtn = contentPane.GetChild("quick").asButton;
        friendBtn = contentPane.GetChild("frend").asButton;
        auctionBtn = contentPane.GetChild("Biz").asButton;
        topNews = (TopNews)contentPane.GetChild("top_news");
        lotteryBtn = contentPane.GetChild("gift").asButton;
        // The lottery entry is visible only when the channel enables it.
        lotteryBtn.visible = ChannelAbstractFactory.channel.OpenLuckyLottery();

        // The open and close transitions are played by openOrCloseChatPanel and stopped in
        // OnFormHidden.
        openChatTrans = contentPane.GetTransition("openChat");
        closeChatTrans = contentPane.GetTransition("closeChat");

        littleChat = (LittleChat)contentPane.GetChild("chat_listOne");
        chatPanel = (ChatPanel)contentPane.GetChild("chat");
        // The chat panel ignores touches until openOrCloseChatPanel opens it.
        chatPanel.touchable = false;


        // These mode05 children are the ones resetPvpUI rewrites every second once the PVP config
        // arrives.
        mode5_title_big = contestBtn.GetChild("title_big").asLoader;
        mode5_Complete = contestBtn.GetChild("daojishi_icon0");
        mode5_going = contestBtn.GetChild("going");
        mode5_remainTime = contestBtn.GetChild("time").asTextField;


        // Tapping the role block opens RoleMessage.
        role.setCallBack(openRoleMessage);
        quickBtn.onClick.Set(quickClickHandler);

        // Reads keys 1 to dic.Count, so the table keys must run from 1 without gaps or dic[i]
        // throws. Each key is cast to FuncSwitch, and Switch == 1 means open. Example: key 1 with
        // Switch 0 binds its button to notOpen.
        System.Collections.Generic.Dictionary<int, object> dic = LoadTables.GetInstance().GetDict<FuncSwitchTable>();
        for (int i = 1; i <= dic.Count; i++)
        {
            SwitchFuncView((FuncSwitch)i, ((FuncSwitchTable)dic[i]).Switch == 1);
        }
        // Bound directly instead of through SwitchFuncView, so no switch-table entry can change
        // this handler.
        auctionBtn.onClick.Set(() =>
        {
            UIManager.Instance.ShowUIForms("AuctionPanel");
        });

        // effect
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_huluxifu", contentPane.GetChild("effect1").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH);
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_hailang", contentPane.GetChild("effect2").asGraph, new Vector3(50, 90, 1000), f.PREFAB_SCALE_IN_GGRAPH);
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_yun", contentPane.GetChild("effect3").asGraph, new Vector3(50, -286, 1000), f.PREFAB_SCALE_IN_GGRAPH);
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_shouye", firstPayBtn.GetChild("effect").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH);
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_shouye", activityBtn.GetChild("effect").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH);
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_shouye", lotteryBtn.GetChild("effect").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH);
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_shouye", sevenDaySignBtn.GetChild("effect").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH);

        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_shouye_tishi", firstPayBtn.GetChild("effect2").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH);
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_shouye_tishi", activityBtn.GetChild("effect2").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH);
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_shouye_tishi", lotteryBtn.GetChild("effect2").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH);
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_shouye_tishi", shopBtn.GetChild("effect").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH);
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_shouye_tishi", sevenDaySignBtn.GetChild("effect2").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH);

        #region EventRegist

        // Registers the server-message handlers with GameEventManager. Nothing in this form
        // unregisters them.
        Singleton<GameEventManager>.Instance.Register<CMD_GP_LogonSuccess>(OnLogonSuccessEvent);
        Singleton<GameEventManager>.Instance.Register<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP>(OnShowGroupListEvent);
        Singleton<GameEventManager>.Instance.Register<CMD_GP_UserAttrUpdate>(OnUserAttrUpdate);
        Singleton<GameEventManager>.Instance.Register<CMD_GR_UserStatus>(OnUserStatusEvent);
        Singleton<GameEventManager>.Instance.Register<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>(OnEnterRoom);
        Singleton<GameEventManager>.Instance.Register<MDM_GP_GAME_PLAYER__SUB_GP_BROADCAST_MESSAGE>(OnRecvBroadcastMsg);
        Singleton<GameEventManager>.Instance.Register<CMD_GF_UserChat>(OnRecvRoomMessage);

        #endregion
    }

    /// <summary>
    /// Runs the trigger guide check when the form is shown again, then refreshes the coupon count.
    /// </summary>
    public override void Redisplay()
    {
        base.Redisplay();
        UIUtility.Instance.DetectTriggerGuide(TriggerGuideUI.ZHUOYAO_CONFIG[5], null);
        Refresh();
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void Refresh()
    {
        // Any nonzero code shows "0" instead of keeping the old value.
        Singleton<HttpHelper>.Instance.requestUIDTime<LuckyLotteryData>("InterfaceQpApi/Activity/ActivityPrizeDrawView.aspx", result =>
        {
            if (result.code == 0)
            {
                leaf.text = ((LuckyLotteryData)result.data).CouponNumber.ToString();
            }
            else
            {
                leaf.text = "0";
            }
        }, LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// Stores the logon data for the whole class before UpDate reads its gold and face fields.
    /// </summary>
    private void OnLogonSuccessEvent(CMD_GP_LogonSuccess e)
    {
        LoginMsg = e;
        UpDate();
    }

    /// <summary>
    /// IsFromLogin is true only when the first argument is the bool true. Example: SetData(true)
    /// gives true; SetData("x") or no arguments gives false.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length > 0)
            IsFromLogin = arvgs[0] is bool && (bool)arvgs[0];
        else
        {
            IsFromLogin = false;
        }
    }

    /// <summary>
    /// 设置按钮是否可用
    /// </summary>
    /// <param name="func"></param>
    /// <param name="open"></param>
    private void SwitchFuncView(FuncSwitch func, bool open)
    {
        // onClick.Set replaces the button's previous click listener, so the last call for a button
        // wins. SET and TASK bind nothing. CONTEST_RING binds a handler only when the function is
        // open.
        switch (func)
        {
            case FuncSwitch.BAG:
                if (open)
                {
                    bagButton.onClick.Set(openBag);
                }
                else
                {
                    bagButton.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.ACHIEVEMENT:
                if (open)
                {
                    taskBtn.onClick.Set(openTaskPanel);
                }
                else
                {
                    taskBtn.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.GUILD:
                if (open)
                {
                    guildBtn.onClick.Set(openGuild);
                }
                else
                {
                    guildBtn.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.RANK:
                if (open)
                {
                    rankBtn.onClick.Set(openRankList);
                }
                else
                {
                    rankBtn.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.FRIEND:
                if (open)
                {
                    friendBtn.onClick.Set(openFriend);
                }
                else
                {
                    friendBtn.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.SET:
                break;
            case FuncSwitch.SEVENDAYSIGN:
                if (open)
                {
                    sevenDaySignBtn.onClick.Set(opentsevenDaySignPanel);
                }
                else
                {
                    sevenDaySignBtn.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.FIRSTPAY:
                if (open)
                {
                    firstPayBtn.onClick.Set(openFirstPayGiftPanel);
                }
                else
                {
                    firstPayBtn.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.ACTIVITY:
                if (open)
                {
                    activityBtn.onClick.Set(openActivityPanel);
                }
                else
                {
                    activityBtn.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.LOTTERY:
                if (open)
                {
                    lotteryBtn.onClick.Set(openLottery);
                }
                else
                {
                    lotteryBtn.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.SHOP:
                if (open)
                {
                    shopBtn.onClick.Set(openShop);
                }
                else
                {
                    shopBtn.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.MAIL:
                if (open)
                {
                    newsBtn.onClick.Set(openMail);
                }
                else
                {
                    newsBtn.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.TASK:
                break;
            case FuncSwitch.CHAPTER:
                if (open)
                {
                    mode1.onClick.Set(openMode1);
                }
                else
                {
                    mode1.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.MATCH:
                if (open)
                {
                    mode2.onClick.Set(openMode2);
                }
                else
                {
                    mode2.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.CLASSIC:
                if (open)
                {
                    mode3.onClick.Set(openMode3);
                }
                else
                {
                    mode3.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.TRAIN:
                if (open)
                {
                    trainBtn.onClick.Set(openMode4);
                }
                else
                {
                    trainBtn.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.CONTEST_RING:
                if (open)
                {
                    // A lambda that checks the lock at click time, so later changes to
                    // mode4_lockCtrl take effect without rebinding.
                    contestBtn.onClick.Set((context) =>
                    {
                        // Index 1 of the "suoding" controller is the locked state, set in OnFormShown from
                        // PassGroupId[1]. While locked, the click offers a jump to the unlock
                        // channel instead of opening the entry.
                        if (mode4_lockCtrl.selectedIndex == 1)
                        {
                            // The button text comes from string table entry 455, and the message
                            // and jump channel come from unlock entry 1.
                            string str = LoadTables.GetInstance().GetValue<Game_StringTable>(455).msg;
                            TipsBox.Instance.ShowTwoBtnTipsPanel(UIUtility.Instance.GetTriggerUnlockTable(1).LockDes1, string.Empty, str, string.Empty,
                                    () =>
                                    {
                                        UIUtility.Instance.Go(UIUtility.Instance.GetTriggerUnlockTable(1).ChannelId);
                                    });
                        }
                        else
                        {
                            UIManager.Instance.ShowUIForms("PvpEntranceSelect");
                        }
                    });
                }
                break;
            case FuncSwitch.EQUIPMENT:
                if (open)
                {
                    equipmentBtn.onClick.Set(() =>
                    {
                        UIManager.Instance.ShowUIForms("EquipmentPanel");
                    });
                }
                else
                {
                    equipmentBtn.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.DICE:
                if (open)
                {
                    colourBallBtn.onClick.Set(() =>
                    {
                        UIManager.Instance.ShowUIForms("GuildSSCF");
                    });
                }
                else
                {
                    colourBallBtn.onClick.Set(notOpen);
                }
                break;
            case FuncSwitch.VIP:
                if (open)
                {
                    vipBtn.onClick.Set(openVip);
                }
                else
                {
                    vipBtn.onClick.Set(notOpen);
                }
                break;
        }

    }

    #region 1.0 MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP
    /// <summary>
    /// Rebuilds every group list from a fresh server list. It also schedules a one-second check
    /// that queues a match-abort result when the battle form is open and no room entry arrived in
    /// that second.
    /// </summary>
    private void OnShowGroupListEvent(MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP msg)
    {
        isInRoom = false;
        // A repeat count of 1 runs the delegate once, after one second.
        FairyGUI.Timers.inst.Add(1f, 1, delegate (object obj)
        {
            if (UIManager.Instance.IsShowUIForm("FishingBattleUI"))
            {
                if (!isInRoom)
                {
                    // Goes onto the fish protocol queue rather than being handled here.
                    Network.fishProtoQueue.Enqueue(new MDM_GP_MATCH_SUB_GP_MATCH_ABORT_RESULT());
                }
            }
        });

        // Cleared first so a repeated group list replaces the lists instead of appending to them.
        classicalGroupItems.Clear();
        hdcyGroupItems.Clear();
        lydbGroupItems.Clear();
        ymbzGroupItems.Clear();
        chapterItems.Clear();
        quickMatchItems.Clear();
        dailyMatchItems.Clear();

        List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem> items = msg.items;
        for (int i = 0; i < items.Count; i++)
        {
            // Items of any other KindID are dropped. Within kind 2401, genres other than 2, 9, 4
            // and 5 are dropped as well.
            if (items[i].KindID == 2401)
            {
                if (items[i].GameGenre == 2)
                {
                    classicalGroupItems.Add(items[i]);
                    // GroupID is cast to int to look it up in the id lists.
                    if (hdcyGroupIDs.Contains((int)items[i].GroupID))
                    {
                        hdcyGroupItems.Add(items[i]);
                    }
                    else if (lydbGroupIDs.Contains((int)items[i].GroupID))
                    {
                        lydbGroupItems.Add(items[i]);
                    }
                    else
                    {
                        ymbzGroupItems.Add(items[i]);
                    }
                }
                else if (items[i].GameGenre == 9)
                {
                    chapterItems.Add(items[i]);
                }
                else if (items[i].GameGenre == 4)
                {
                    quickMatchItems.Add(items[i]);
                }
                else if (items[i].GameGenre == 5 && items[i].pk.IsOpen == 1)
                {
                    dailyMatchItems.Add(items[i]);
                }
            }
        }

        // Ascending GroupID order, which GetClassicalGroupItem(subType, owning) relies on.
        // quickMatchItems is not sorted and keeps server order.
        classicalGroupItems.Sort((a, b) => a.GroupID - b.GroupID);
        hdcyGroupItems.Sort((a, b) => a.GroupID - b.GroupID);
        lydbGroupItems.Sort((a, b) => a.GroupID - b.GroupID);
        ymbzGroupItems.Sort((a, b) => a.GroupID - b.GroupID);
        chapterItems.Sort((a, b) => a.GroupID - b.GroupID);
        dailyMatchItems.Sort((a, b) => a.GroupID - b.GroupID);

        // Publishes the whole message as a singleton for other readers.
        Singleton<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP>.SetValue(msg);
        // Hides all three mode02 status labels until TimerUpdateDailyMatch decides which one to
        // show.
        mode2.GetChild("time").visible = false;
        mode2.GetChild("going").visible = false;
        mode2.GetChild("end").visible = false;
    }
    #region 1.1 模式2比赛
    /// <summary>
    /// The first daily match that is upcoming or running sets the shared times and makes sure the
    /// per-frame timer is registered. The method is passed as the callback to
    /// MatchPanel.updateTime.
    /// </summary>
    private void UpdateDailyMatch()
    {
        for (int i = 0; i < Instance.dailyMatchItems.Count; i++)
        {
            matchStartTime = MatchPanel.getTime(Instance.dailyMatchItems[i].pk.StartTime, 0);
            matchEndTime = MatchPanel.getTime(Instance.dailyMatchItems[i].pk.EndsTime, 0);

            // Example at 12:00: start 13:00 is upcoming and is taken; start 11:00 with end 12:30
            // is running and is taken; start 10:00 with end 11:00 is skipped.
            if (DateTime.Compare(matchStartTime, DateTime.Now) > 0 ||
               (DateTime.Compare(matchStartTime, DateTime.Now) < 0 &&
                DateTime.Compare(matchEndTime, DateTime.Now) > 0))
            {
                // The Exists check keeps a single registration, so repeat calls do not add a
                // second per-frame callback.
                if (!Timers.inst.Exists(TimerUpdateDailyMatch))
                {
                    Timers.inst.AddUpdate(TimerUpdateDailyMatch);
                }
                return;
            }
        }

        // When every match is over, the first item's start is read with argument 1. The end time
        // keeps the value from the last item checked in the loop. An empty list leaves the timer
        // untouched.
        if (Instance.dailyMatchItems.Count != 0)
        {
            matchStartTime = MatchPanel.getTime(Instance.dailyMatchItems[0].pk.StartTime, 1);
            if (!Timers.inst.Exists(TimerUpdateDailyMatch))
            {
                Timers.inst.AddUpdate(TimerUpdateDailyMatch);
            }
        }
    }

    /// <summary>
    /// Runs every frame. Result 0 shows "time", 1 shows "going" and 2 shows "end"; any other value
    /// hides all three.
    /// </summary>
    private void TimerUpdateDailyMatch(object param)
    {
        int result = MatchPanel.updateTime(matchStartTime, matchEndTime, mode2.GetChild("time").asTextField, UpdateDailyMatch);
        mode2.GetChild("time").visible = result == 0;
        mode2.GetChild("going").visible = result == 1;
        mode2.GetChild("end").visible = result == 2;
    }
    #endregion
    #endregion

    #region User Attr / Enter Room
    private void OnUserAttrUpdate(CMD_GP_UserAttrUpdate e)
    {
        // Both balances are refreshed on every attribute update, whatever its type.
        balance.setValue(e.GetGameGold());
        balance1.setValue(e.GetGoldIngots());
        // A face or nickname change re-fetches the full role info over HTTP.
        if (e.attrType_Enum == (uint)LedgerAttrType.FACE_ID || e.attrType_Enum == (uint)LedgerAttrType.NICKNAME)
        {
            refreshRoleMessage();
        }
        else if (e.attrType_Enum == (uint)LedgerAttrType.USER_VIP_GIFT_PACK_GOT_COUNT)
        {
            leaf.text = e.llValue.ToString();
        }
    }

    /// <summary>
    /// Reacts only to the logged-in user. Status 5 or 6 opens the battle form if it is not already
    /// showing.
    /// </summary>
    private void OnUserStatusEvent(CMD_GR_UserStatus u)
    {
        if (u.dwUserID == LoginMsg.dwUserID)
        {
            if (u.cbUserStatus == 5 || u.cbUserStatus == 6)//设置用户状态时处理
            {
                if (!UIManager.Instance.IsShowUIForm("FishingBattleUI"))
                    UIManager.Instance.ShowUIForms("FishingBattleUI");
            }
        }
    }

    /// <summary>
    /// Marks room entry so the group-list check does not queue an abort.
    /// </summary>
    private void OnEnterRoom(MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM msg)
    {
        isInRoom = true;
    }
    #endregion

    #region [ REcvBroadcastMsg ]
    /// <summary>
    /// Message type 1 is player chat and type 2 is a system notice. Other types, or a null
    /// GameChat, are ignored.
    /// </summary>
    private void OnRecvBroadcastMsg(MDM_GP_GAME_PLAYER__SUB_GP_BROADCAST_MESSAGE msg)
    {
        if (msg.GameChat != null)
        {
            if (msg.GameChat.MessageType == 1)
            {
                ChatMessage chatMessage = new ChatMessage();
                chatMessage.nickName = msg.GameChat.SourceNick;
                chatMessage.content = msg.GameChat.ChatContent;
                chatMessage.vipLevel = msg.GameChat.dwVipLevel;
                chatMessage.channelId = (ChatGroupID)msg.GameChat.wGroupID;
                chatMessage.customFaceVer = msg.GameChat.dwFaceVersion;
                chatMessage.uid = msg.SourceUserID;//消息发送者ID
                int chatUserId;//聊天对象ID
                // For the player's own message the partner is the target; otherwise the partner is
                // the sender. This id keys the friend lists.
                if (msg.SourceUserID == LoginMsg.dwUserID)
                {
                    chatUserId = (int)msg.GameChat.dwTargetUserID;
                }
                else
                {
                    chatUserId = (int)msg.SourceUserID;
                }
                // Keeps allChatMsg at 40 entries at most by dropping the oldest one.
                if (allChatMsg.Count >= 40)
                {
                    allChatMsg.RemoveAt(0);
                }

                // Cleared only by the guild branch. When it is false the message is not added to
                // allChatMsg or shown.
                bool flag = true;
                switch (chatMessage.channelId)
                {
                    case ChatGroupID.WORLD:
                        if (worldChatMsg.Count >= 40)
                        {
                            worldChatMsg.RemoveAt(0);
                        }
                        worldChatMsg.Add(chatMessage);
                        // Queues a red-point request for the world channel on the plaza queue.
                        Network.plazaProtoQueue.Enqueue(new ChatMsgRedPoint { chatGroupID = ChatGroupID.WORLD, show = true });
                        // Every earlier world message from this sender takes the new VIP level.
                        for (int worldIdx = 0; worldIdx < worldChatMsg.Count; worldIdx++)
                        {
                            if (worldChatMsg[worldIdx].uid == chatMessage.uid)
                            {
                                worldChatMsg[worldIdx].vipLevel = chatMessage.vipLevel;
                            }
                        }
                        break;
                    case ChatGroupID.GUILD:
                        // Guild chat is accepted only when the player has joined and the ids
                        // match. Other guild messages are not stored.
                        if (isJoinGuild && guildId == msg.GameChat.dwGuildId)
                        {
                            if (guildChatMsg.Count >= 40)
                            {
                                guildChatMsg.RemoveAt(0);
                            }
                            guildChatMsg.Add(chatMessage);
                            Network.plazaProtoQueue.Enqueue(new ChatMsgRedPoint { chatGroupID = ChatGroupID.GUILD, show = true });
                            for (int guildIdx = 0; guildIdx < guildChatMsg.Count; guildIdx++)
                            {
                                if (guildChatMsg[guildIdx].uid == chatMessage.uid)
                                {
                                    guildChatMsg[guildIdx].vipLevel = chatMessage.vipLevel;
                                }
                            }
                        }
                        else
                        {
                            //不符合条件不接收消息
                            flag = false;
                        }
                        break;
                    case ChatGroupID.FRIEND:
                        if (!friendChatRed.Contains(chatUserId))
                        {
                            friendChatRed.Add(chatUserId);
                        }
                        // friendChatRed holds at least one id at this point, so show is true.
                        Network.plazaProtoQueue.Enqueue(new ChatMsgRedPoint { chatGroupID = ChatGroupID.FRIEND, show = friendChatRed.Count > 0 });
                        // Creates the partner's list on their first message.
                        if (!friendChatMsg.ContainsKey(chatUserId))
                        {
                            friendChatMsg.Add(chatUserId, new List<ChatMessage>());
                        }
                        friendChatMsg[chatUserId].Add(chatMessage);
                        // Only the list keyed by the sender's id is touched, and every entry in it
                        // takes the sender's VIP level, whoever wrote that entry.
                        foreach (int k in friendChatMsg.Keys)
                        {
                            if (k == chatMessage.uid)
                            {
                                for (int i = 0; i < friendChatMsg[k].Count; i++)
                                {
                                    friendChatMsg[k][i].vipLevel = chatMessage.vipLevel;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
                if (flag)
                {
                    allChatMsg.Add(chatMessage);
                    // Pushes the message to the small chat strip and refreshes the main chat
                    // panel.
                    littleChat.SetData(chatMessage);
                    chatPanel.RefreshChatList();
                    // The battle form's chat panel is refreshed too when it exists.
                    if (FishingBattleUI.Instance.chatPanel != null)
                    {
                        FishingBattleUI.Instance.chatPanel.RefreshChatList();
                    }
                }
                // Every stored message from this sender takes the new VIP level.
                for (int i = 0; i < allChatMsg.Count; i++)
                {
                    if (allChatMsg.Count != 0)
                    {
                        if (allChatMsg[i].uid == chatMessage.uid)
                        {
                            allChatMsg[i].vipLevel = chatMessage.vipLevel;
                        }
                    }
                }

            }
            else if (msg.GameChat.MessageType == 2)
            {
                topNews.setData(msg.GameChat.ChatContent);
                topNews.setData(msg.GameChat.ChatContent);
                topNews.setData(msg.GameChat.ChatContent);

                // The system entry takes its nickname from string table entry 443 and has no uid
                // set.
                ChatMessage broadCast = new ChatMessage();
                broadCast.nickName = LoadTables.GetInstance().GetValue<Game_StringTable>(443).msg;
                broadCast.content = msg.GameChat.ChatContent;
                broadCast.channelId = ChatGroupID.SYSTEM;
                broadCast.customFaceVer = msg.GameChat.dwFaceVersion;
                if (allChatMsg.Count >= 40)
                {
                    allChatMsg.RemoveAt(0);
                }
                allChatMsg.Add(broadCast);

                littleChat.SetData(broadCast);
                chatPanel.RefreshChatList();
            }
        }
    }
    #endregion

    #region [ RecvRoomMessage ]
    /// <summary>
    /// Room chat arrives as byte fields parsed into strings and is stored on the FISHING channel.
    /// It goes into both the 40-entry mixed list and the 20-entry room list.
    /// </summary>
    private void OnRecvRoomMessage(CMD_GF_UserChat u)
    {
        ChatMessage chatMessage = new ChatMessage();
        chatMessage.nickName = ProtoManager.ParseBytes(u.szNickName);
        chatMessage.content = ProtoManager.ParseBytes(u.szChatMessage);
        chatMessage.vipLevel = u.VipLevel;
        chatMessage.channelId = ChatGroupID.FISHING;
        chatMessage.customFaceVer = u.wFaceID;
        chatMessage.uid = (int)u.dwSendUserID;
        if (allChatMsg.Count >= 40)
        {
            allChatMsg.RemoveAt(0);
        }
        allChatMsg.Add(chatMessage);
        if (roomChatMsg.Count >= 20)
        {
            roomChatMsg.RemoveAt(0);
        }
        roomChatMsg.Add(chatMessage);
        // Queues a red-point request for the FISHING channel.
        Network.plazaProtoQueue.Enqueue(new ChatMsgRedPoint { chatGroupID = ChatGroupID.FISHING, show = true });
        // Every earlier room message from this sender takes the new VIP level.
        for (int i = 0; i < roomChatMsg.Count; i++)
        {
            if (roomChatMsg[i].uid == chatMessage.uid)
            {
                roomChatMsg[i].vipLevel = chatMessage.vipLevel;
            }
        }
        chatPanel.RefreshChatList();
        if (FishingBattleUI.Instance.chatPanel != null)
        {
            FishingBattleUI.Instance.chatPanel.RefreshChatList();
        }
    }
    #endregion

    /// <summary>
    /// Five guide states open a guide form and return early. In those states nothing else runs
    /// here: no session reset, lock update or coroutine.
    /// </summary>
    protected override void OnFormShown()
    {
        base.OnFormShown();
        if (FishingUtility.guideProgress == (int)f.NEWPLAYER_STATE.妖姬自由炮)
        {
            UIManager.Instance.ShowUIForms("GuideFishingBattleUI");
            return;
        }
        else if (FishingUtility.guideProgress == (int)f.NEWPLAYER_STATE.点击升级按钮)
        {
            UIManager.Instance.ShowUIForms("TriggerGuideUI", 101);
            return;
        }
        else if (FishingUtility.guideProgress == (int)f.NEWPLAYER_STATE.妖姬升级)
        {
            UIManager.Instance.ShowUIForms("GuideFishingBattleUI");
            return;
        }
        else if (FishingUtility.guideProgress == (int)f.NEWPLAYER_STATE.妖姬升级动画结束)
        {
            UIManager.Instance.ShowUIForms("GuideFishingBattleUI");
            return;
        }
        else if (FishingUtility.guideProgress == (int)f.NEWPLAYER_STATE.妖姬升级UI关闭)
        {
            UIManager.Instance.ShowUIForms("GuideFishingBattleUI");
            return;
        }

        // A login show starts a new session, so unlock flags and every chat history are cleared
        // before the requests below refill them.
        if (IsFromLogin)
        {
            PassGroupId.Clear();
            littleChat.Init();
            allChatMsg.Clear();
            worldChatMsg.Clear();
            guildChatMsg.Clear();
            roomChatMsg.Clear();
            friendChatMsg.Clear();
            chatPanel.RefreshChatList();
            // Once guide progress reaches this state, the activity guide opens and the offline
            // reward can be shown.
            if (FishingUtility.guideProgress >= (int)f.NEWPLAYER_STATE.开启离线及渔场引导箭头提示)
            {
                UIUtility.Instance.OpenActivityGuidePanel();
            }
            // The guide gate is checked again inside the callback. has == 1 opens the reward form,
            // and a nonzero code shows the server message.
            Singleton<HttpHelper>.Instance.requestUIDTime<OfflineRewardData>("InterfaceQpApi/OfflineAward.aspx", result =>
            {
                if (FishingUtility.guideProgress >= (int)f.NEWPLAYER_STATE.开启离线及渔场引导箭头提示)
                {
                    if (result.code == 0)
                    {
                        OfflineRewardData falseRewardData = (OfflineRewardData)result.data;
                        if (falseRewardData.has == 1)
                        {
                            UIManager.Instance.ShowUIForms("OffLineReward", falseRewardData);
                        }
                    }
                    else
                    {
                        TipsBox.Instance.ShowTipsBox(result.msg);
                    }
                }
            }, LoginMsg.dwUserID.ToString());
            // Fire-and-forget requests with no callback.
            Singleton<HttpHelper>.Instance.requestUIDTimeAsync<string>("InterfaceQpApi/Gfby_Init.aspx", null, LoginMsg.dwUserID.ToString());
            Singleton<HttpHelper>.Instance.requestUIDTimeAsync<SevenDaySignData>("InterfaceQpApi/Activity/ActivityOpenServiceSignInQuery.aspx", getSevenday, LoginMsg.dwUserID.ToString());
            Singleton<HttpHelper>.Instance.requestUIDTimeAsync<List<LuckyGiftData>>("InterfaceQpApi/Activity/ActivityFirstChargeNextGear.aspx", getLuckyMsg, LoginMsg.dwUserID.ToString());
            Singleton<HttpHelper>.Instance.requestUIDTimeAsync<string>("InterfaceQpApi/Society/CheckHasJoinedSociety.aspx", delegate (HttpConvert result)
            {
                // The player counts as joined only when the code equals 103012. The guild detail
                // request then sets guildId, and a nonzero code leaves guildId unchanged.
                isJoinGuild = result.code == 103012;
                if (isJoinGuild)
                {
                    Singleton<HttpHelper>.Instance.requestUIDTimeAsync<GuildInfoData>("InterfaceQpApi/Society/SocietyDetailInfo.aspx", r =>
                    {
                        if (r.code != 0)
                        {
                            return;
                        }
                        GuildInfoData data = (GuildInfoData)r.data;
                        guildId = data.ID;
                    }, LoginMsg.dwUserID.ToString());
                }
            }, LoginMsg.dwUserID.ToString());
            // getUserMsg fills PassGroupId, which the lock controllers below read.
            Singleton<HttpHelper>.Instance.requestUIDTime<UserMsg>("InterfaceQpApi/User/RealTimeData.aspx", getUserMsg, LoginMsg.dwUserID.ToString());
            Refresh();
        }


        // Needs keys 1 and 2 in PassGroupId, which only getUserMsg adds. Without them the entry
        // shows as locked. True means unlocked, which gives controller index 0.
        mode2_lockCtrl.selectedIndex = PassGroupId.ContainsKey(2) && PassGroupId[2] ? 0 : 1;
        // The lock labels come from unlock entries 2 and 1.
        mode2_test_suoding.text = UIUtility.Instance.GetTriggerUnlockTable(2).LockDes;

        mode4_lockCtrl.selectedIndex = PassGroupId.ContainsKey(1) && PassGroupId[1] ? 0 : 1;
        mode4_test_suoding.text = UIUtility.Instance.GetTriggerUnlockTable(1).LockDes;

        // Hidden on each show until SetRedPoint's VIP flag turns it on.
        vip_light.visible = false;

        coroutine = EntityManager.StartCorou(UpDateData());

        // When the first passed object is a GuideComponent, its dialogue runs and data is cleared
        // so it runs only once.
        if (data != null)
        {
            object[] objs = (object[])data;
            if (objs.Length > 0 && objs[0].GetType().Name == "GuideComponent")
            {
                GuideComponent component = (GuideComponent)objs[0];
                if (component != null)
                {
                    ExeGuideDialogue(component.guideDialogueID);
                    data = null;
                }
            }
        }
    }

    /// <summary>
    /// 获取用户信息
    /// </summary>
    /// <param name="result"></param>
    public void getUserMsg(HttpConvert result)
    {
        // A nonzero code leaves PassGroupId untouched. New unlock ids start as false, and a null
        // or empty source list keeps the previous value.
        if (result.code == 0)
        {
            UserMsg = (UserMsg)result.data;
            for (int i = 0; i < UIUtility.Instance.triggerUnlockTable.Count; i++)
            {
                if (!PassGroupId.ContainsKey(UIUtility.Instance.triggerUnlockTable[i].ID))
                {
                    PassGroupId.Add(UIUtility.Instance.triggerUnlockTable[i].ID, false);
                }

                // Type 2 passes when the battery list contains UnLockNum. Type 1 below uses the
                // breakthrough list the same way.
                if (UIUtility.Instance.triggerUnlockTable[i].UnLockType == 2)
                {
                    if (UserMsg.UnlockBatteryList != null && UserMsg.UnlockBatteryList.Count != 0)
                    {
                        PassGroupId[UIUtility.Instance.triggerUnlockTable[i].ID] = UserMsg.UnlockBatteryList.Contains(UIUtility.Instance.triggerUnlockTable[i].UnLockNum);
                    }
                }
                if (UIUtility.Instance.triggerUnlockTable[i].UnLockType == 1)
                {
                    if (UserMsg.BreakThroughList != null && UserMsg.BreakThroughList.Count != 0)
                    {
                        PassGroupId[UIUtility.Instance.triggerUnlockTable[i].ID] = UserMsg.BreakThroughList.Contains(UIUtility.Instance.triggerUnlockTable[i].UnLockNum);
                    }
                }
                // Type 3 sums the combat power list. Example: [300, 450] totals 750, so UnLockNum
                // 700 passes and 800 does not.
                if (UIUtility.Instance.triggerUnlockTable[i].UnLockType == 3)
                {
                    if (UserMsg.CombatPowerList != null && UserMsg.CombatPowerList.Count != 0)
                    {
                        int total = 0;
                        for (int j = 0; j < UserMsg.CombatPowerList.Count; j++)
                        {
                            total += UserMsg.CombatPowerList[j];
                        }

                        PassGroupId[UIUtility.Instance.triggerUnlockTable[i].ID] = total >= UIUtility.Instance.triggerUnlockTable[i].UnLockNum;
                    }
                }
            }
        }


    }
    /// <summary>
    /// Spreads the refresh over frames, one step after each end of frame. The last step fetches the
    /// PVP config and then starts the per-second timer.
    /// </summary>
    private IEnumerator UpDateData()
    {
        yield return new WaitForEndOfFrame();
        UpDate();
        yield return new WaitForEndOfFrame();
        RefreshRedPoint();
        yield return new WaitForEndOfFrame();
        refreshRoleMessage();
        yield return new WaitForEndOfFrame();
        // The callback stores result.data without checking result.code.
        Singleton<HttpHelper>.Instance.CommonRequestAsync<AllPvpConfig>("InterfaceQpApi/GetPVPConfig.aspx",
               (result) =>
               {
                   Singleton<AllPvpConfig>.SetValue((AllPvpConfig)result.data);
                   // A repeat count of 0 makes the FairyGUI timer call resetPvpConfig every second
                   // until it is removed in OnFormHidden.
                   Timers.inst.Add(1f, 0, resetPvpConfig);
               });
    }
    /// <summary>
    /// Needs LoginMsg. A nonzero custom face version selects the custom face icon.
    /// </summary>
    private void UpDate()
    {
        balance.setValue(LoginMsg.lGameGold);
        balance1.setValue(LoginMsg.lGoldIngots);
        role.UpdateFaceIcon(LoginMsg.dwCustomFaceVer != 0);
    }

    /// <summary>
    /// 定时执行方法,get赛程配置
    /// </summary>
    /// <param name="obj"></param>
    private void resetPvpConfig(object obj)
    {
        CompetitionConfig com = Singleton<AllPvpConfig>.Instance.Tournament.CompetitionConfig[0];
        int opioner = FishingUtility.GetTimeNowFromClock(com.OpenTime);
        int end = FishingUtility.GetTimeNowFromClock(com.EndTime);
        //是否在开赛时间内
        if (opioner <= 0 && end >= 0)
        {
            resetPvpUI("biwu", true);
        }
        else
        {
            CompetitionConfig cs = Singleton<AllPvpConfig>.Instance.Arena.GetCompetitionConfig(Singleton<AllPvpConfig>.Instance.Arena.WeekDay);
            int opioner1 = FishingUtility.GetTimeNowFromClock(cs.OpenTime);
            int end1 = FishingUtility.GetTimeNowFromClock(cs.EndTime);
            //是否在开赛时间内
            if (opioner1 <= 0 && end1 >= 0)
            {
                resetPvpUI("leitai", true);
            }
            else
            {
                // Neither event is running, so the countdown goes to the nearer upcoming one.
                // Example: 3600 and 1800 show the arena with 1800. Equal values also show the
                // arena, because the test is strict.
                if (opioner > 0)
                {
                    if (opioner1 > 0)
                    {
                        if (opioner < opioner1)
                        {
                            //距离开赛倒计时
                            resetPvpUI("biwu", false, opioner);
                        }
                        else
                        {
                            //距离开赛倒计时
                            resetPvpUI("leitai", false, opioner1);
                        }
                    }
                    else
                    {
                        //距离开赛倒计时
                        resetPvpUI("biwu", false, opioner);
                    }
                }
                else
                {
                    if (opioner1 > 0)
                    {
                        //距离开赛倒计时
                        resetPvpUI("leitai", false, opioner1);
                    }
                    else
                    {
                        // Both openings have passed, so the countdown runs to the tournament
                        // opening time plus one day.
                        DateTime open = com.OpenTime;
                        DateTime end2 = open.AddDays(1);
                        resetPvpUI("biwu", false, FishingUtility.GetTimeCDFrom0Clock(end2));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 重置比武/擂台入口UI
    /// </summary>
    /// <param name="title"></param>
    /// <param name="isComplete"></param>
    /// <param name="leftTime"></param>
    private void resetPvpUI(string title, bool isComplete, int leftTime = 0)
    {
        mode5_title_big.url = string.Format("ui://MainuiPackage/mode05_{0}", title);
        mode5_Complete.visible = !isComplete;
        mode5_going.visible = isComplete;
        mode5_remainTime.text = isComplete ? string.Empty : FishingUtility.GetCountDown(leftTime);
    }

    /// <summary>
    /// 获取各个功能的红点
    /// </summary>
    public void RefreshRedPoint()
    {
        // The callback is null, so the response is not handled here.
        Singleton<HttpHelper>.Instance.requestUIDTimeAsync<string>("InterfaceQpApi/RedAlter.aspx", null, LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// 红点显示
    /// </summary>
    /// <param name="value"></param>
    public void SetRedPoint(long value)
    {
        // Marsk values index the padded string, so Marsk index 0 reads bit 15.
        string result = GetRedMsg(value);
        for (int i = 0; i < redIconCount; i++)
        {
            // In a login session the activity, lottery and first-pay red points are forced on
            // whatever their bits say. The matching open methods hide them again on click.
            if (IsFromLogin)
            {
                if (i == (int)Marsk.GIFT_RWLOGIN
                    || i == (int)Marsk.GIFT_LOTTERY
                    || i == (int)Marsk.GIFI_FIRSTPAY)
                {
                    if (i == (int)Marsk.GIFT_RWLOGIN)
                    {
                        activityBtn.GetChild("red").visible = true;
                    }
                    else if (i == (int)Marsk.GIFT_LOTTERY)
                    {
                        lotteryBtn.GetChild("red").visible = true;
                    }
                    else if (i == (int)Marsk.GIFI_FIRSTPAY)
                    {
                        firstPayBtn.GetChild("red").visible = true;
                    }
                    continue;
                }
            }
            switch (i)
            {
                case (int)Marsk.MAIL:
                    newsBtn.GetChild("red").visible = result[i] == '1';
                    break;
                case (int)Marsk.GIFT_SEVENDAYLIVE:
                    sevenDaySignBtn.GetChild("red").visible = result[i] == '1';
                    break;
                case (int)Marsk.GIFI_FIRSTPAY:
                    firstPayBtn.GetChild("red").visible = result[i] == '1';
                    break;
                case (int)Marsk.GIFT_LOTTERY:
                    lotteryBtn.GetChild("red").visible = result[i] == '1';
                    break;
                case (int)Marsk.GUILD:
                    guildBtn.GetChild("red").visible = result[i] == '1';
                    break;
                case (int)Marsk.PACK:
                    bagButton.GetChild("red").visible = result[i] == '1';
                    break;
                case (int)Marsk.Mission:
                    // The task red point shows if either task bit is set, so the Mission7 case
                    // itself does nothing.
                    taskBtn.GetChild("red").visible = result[(int)Marsk.Mission7] == '1' || result[(int)Marsk.Mission] == '1';
                    break;
                case (int)Marsk.Mission7:
                    break;
                case (int)Marsk.GIFT_RWLOGIN:
                    activityBtn.GetChild("red").visible = result[i] == '1';

                    break;
                case (int)Marsk.FUMO:
                    // Also stored in the static flag for readers outside this form.
                    isEquipmentRedPoint = result[i] == '1';
                    equipmentBtn.GetChild("red").visible = isEquipmentRedPoint;
                    break;
                case (int)Marsk.TOP:
                    rankBtn.GetChild("red").visible = result[i] == '1';
                    break;
                case (int)Marsk.VIP:
                    vip_light.visible = result[i] == '1';
                    break;
                case (int)Marsk.Shop:
                    shopBtn.GetChild("red").visible = result[i] == '1';

                    break;
                case (int)Marsk.FRIEND:
                    friendBtn.GetChild("red").visible = result[i] == '1';
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// A successful reply stores PlayerData, updates the role block and passes the data to the
    /// channel.
    /// </summary>
    public void refreshRoleMessage()
    {
        Singleton<HttpHelper>.Instance.requestUIDTimeAsync<PlayerData>("InterfaceQpApi/User/UserGetUserInfo.aspx", result =>
        {
            if (result.code == 0)
            {
                PlayerData = (PlayerData)result.data;
                role.setValue(PlayerData);
                ChannelAbstractFactory.channel.UpdateUserInfo(PlayerData);
            }
        }, LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// Casts result.data to the gift list without checking result.code.
    /// </summary>
    public void getLuckyMsg(HttpConvert result)
    {
        firstPayBtn.GetChild("bt_icon").asLoader.url = "ui://MainuiPackage/bt_libao";
        List<LuckyGiftData> list = (List<LuckyGiftData>)result.data;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].IsPay == 1)
            {
                firstPayBtn.GetChild("bt_icon").asLoader.url = "ui://MainuiPackage/bt_libao";
                break;
            }
        }
    }
    /// <summary>
    /// Toggles the chat panel. Touch is enabled only while it is open, and the current channel is
    /// re-selected before the open transition plays.
    /// </summary>
    public void openOrCloseChatPanel()
    {
        if (isChatStatus)
        {
            closeChatTrans.Play();
            isChatStatus = false;
            chatPanel.touchable = false;
        }
        else
        {
            chatPanel.clickCurChannel();
            openChatTrans.Play();
            isChatStatus = true;
            chatPanel.touchable = true;
        }
    }
    /// <summary>
    /// Filled by refreshRoleMessage.
    /// </summary>
    public PlayerData PlayerData;
    /// <summary>
    /// 判断是不是做完签到结果
    /// </summary>
    public bool isFinishSevenDaySign = false;
    /// <summary>
    /// gs=7日签到结果
    /// </summary>
    /// <param name="result"></param>
    private void getSevenday(HttpConvert result)
    {
        // "Y" hides the seven-day button and marks sign-in as finished. A nonzero code changes
        // nothing.
        if (result.code == 0)
        {
            SevenDaySignData data = (SevenDaySignData)result.data;
            sevenDaySignBtn.visible = data.Finished != "Y";
            isFinishSevenDaySign = data.Finished == "Y";
        }
    }

    /// <summary>
    /// Only entries that list component names draw a guide. Any previous guide layer is cleared
    /// before the new one loads.
    /// </summary>
    public override void ExeGuideDialogue(int arg)
    {
        base.ExeGuideDialogue(arg);
        GuideDialogueTable table = LoadTables.GetInstance().GetValue<GuideDialogueTable>(arg);
        if (table.componentName.Count > 0)
        {
            GObject child1 = FishingUtility.GetFGuiChild(contentPane, table.componentName);
            GuideDialogueUI.ClearGuideLayer();
            GuideDialogueUI.LoadGuideLayer(child1, table);
        }
    }

    public void UpdateFaceIcon()
    {
        // Always switches the role block to the custom face icon.
        role.UpdateFaceIcon(true);
    }

    /// <summary>
    /// 公会
    /// </summary>
    public void openGuild()
    {
        // Joined players open their guild panel; others open the guild search.
        if (isJoinGuild)
        {
            UIManager.Instance.ShowUIForms("GuildPanel");
        }
        else
        {
            UIManager.Instance.ShowUIForms("SearchGuild");
        }
    }
    /// <summary>
    /// 玩家信息
    /// </summary>
    public void openRoleMessage()
    {
        UIManager.Instance.ShowUIForms("RoleMessage");
    }
    /// <summary>
    /// 商店
    /// </summary>
    public void openShop()
    {
        UIManager.Instance.ShowUIForms("Shop");
    }
    /// <summary>
    /// 签到
    /// </summary>
    public void openSign()
    {
        UIManager.Instance.ShowUIForms("DailySign");
    }
    /// <summary>
    /// 成就
    /// </summary>
    private void openTaskPanel()
    {
        UIManager.Instance.ShowUIForms("TaskPanel");
    }
    /// <summary>
    /// 活动
    /// </summary>
    private void openActivityPanel()
    {
        // In a login session the forced red point is hidden before the activity panel opens.
        if (IsFromLogin)
        {
            activityBtn.GetChild("red").visible = false;
        }
        UIManager.Instance.ShowUIForms("ActivityPanel");
    }
    /// <summary>
    /// 首冲
    /// </summary>
    private void openFirstPayGiftPanel()
    {
        // In a login session the forced first-pay red point is hidden before its panel opens.
        if (IsFromLogin)
        {
            firstPayBtn.GetChild("red").visible = false;
        }
        UIManager.Instance.ShowUIForms("FirstPay");
    }
    /// <summary>
    /// 七日签到
    /// </summary>
    private void opentsevenDaySignPanel()
    {
        UIManager.Instance.ShowUIForms("SevenDaySign");
    }
    /// <summary>
    /// 邮件
    /// </summary>
    public void openMail()
    {
        UIManager.Instance.ShowUIForms("Mail");
    }
    /// <summary>
    /// 排行榜
    /// </summary>
    public void openRankList()
    {
        UIManager.Instance.ShowUIForms("RankList");
    }
    /// <summary>
    /// 背包
    /// </summary>
    public void openBag()
    {
        UIManager.Instance.ShowUIForms("Bag");
    }
    /// <summary>
    /// vip界面
    /// </summary>
    public void openVip()
    {
        UIManager.Instance.ShowUIForms("VIPPanel");
    }
    /// <summary>
    /// 模式1
    /// </summary>

    public void openMode1()
    {
        UIManager.Instance.ShowUIForms("ClassicMode");
    }
    /// <summary>
    /// 模式2
    /// </summary>
    public void openMode2()
    {
        // When locked, it shows a two-button tip whose action jumps to unlock entry 2's channel.
        // When unlocked, it runs the trigger guide before opening the daily match panel.
        if (mode2_lockCtrl.selectedIndex == 1)
        {
            string str = LoadTables.GetInstance().GetValue<Game_StringTable>(455).msg;
            TipsBox.Instance.ShowTwoBtnTipsPanel(UIUtility.Instance.GetTriggerUnlockTable(2).LockDes1, string.Empty, str, string.Empty,
                    () =>
                    {
                        UIUtility.Instance.Go(UIUtility.Instance.GetTriggerUnlockTable(2).ChannelId);
                    });
        }
        else
        {
            UIUtility.Instance.DetectTriggerGuide(TriggerGuideUI.COMPULSORY_CONFIG[6], () =>
             {
                 UIManager.Instance.ShowUIForms("DailyMatchPanel");
             });
        }
    }
    /// <summary>
    /// 模式3
    /// </summary>
    public void openMode3()
    {
        UIManager.Instance.ShowUIForms("MonsterMode");
    }
    /// <summary>
    /// 模式4
    /// </summary>
    public void openMode4()
    {
        // In the 开始引导 guide state it destroys the scene object named "Plane" instead of opening
        // training.
        if (FishingUtility.guideProgress == (int)f.NEWPLAYER_STATE.开始引导)
        {
            UnityEngine.Object.Destroy(GameObject.Find("Plane"));
        }
        else
        {
            UIManager.Instance.ShowUIForms("HLTrain", null, HLTrainModule.Desc, 0);
        }
    }
    /// <summary>
    /// 好友
    /// </summary>
    public void openFriend()
    {
        UIManager.Instance.ShowUIForms("FriendPanel");
    }
    /// <summary>
    /// 幸运抽奖
    /// </summary>
    public void openLottery()
    {
        // In a login session the forced lottery red point is hidden before the lottery opens.
        if (IsFromLogin)
        {
            lotteryBtn.GetChild("red").visible = false;
        }
        UIManager.Instance.ShowUIForms("LuckyLottery");
    }

    /// <summary>
    /// 未开放
    /// </summary>
    public void notOpen()
    {
        // Shows string table entry 158 for any entry whose function is switched off.
        TipsBox.Instance.ShowTipsPanel(LoadTables.GetInstance().GetValue<Game_StringTable>(158).msg);
    }
    /// <summary>
    /// Static, so it can be bound without a form instance.
    /// </summary>
    public static void quickClickHandler(EventContext context)
    {
        UIManager.Instance.ShowUIForms("HelpPanel");
    }

    /// <summary>
    /// The form close.
    /// </summary>
    protected override void OnFormHidden()
    {
        // Removes both timers and stops the coroutine so nothing updates this form after it hides,
        // then unregisters the form and stops the chat transitions.
        FairyGUI.Timers.inst.Remove(resetPvpConfig);
        FairyGUI.Timers.inst.Remove(TimerUpdateDailyMatch);
        if (coroutine != null)
        {
            EntityManager.Inst.StopCoroutine(coroutine);
        }
        UIManager.Instance.RemoveUIForm("MainUI");
        closeChatTrans.Stop();
        openChatTrans.Stop();
    }

    private void close()
    {
        // Asks UIManager to close the form or return from it.
        UIManager.Instance.CloseOrReturnUIForms("MainUI");
    }


}
