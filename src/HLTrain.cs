/*
 * Shows and trains a list of batteries loaded from the server, with tabs for upgrading, skills,
 * fairies, worn equipment, talismans and property totals. OnInit binds every child and handler
 * once. Each OnDisplay resets the combat-power counters and requests the property table, the
 * per-battery fort equipment and the battery list; the list response selects startIndex through
 * ClickHLItem, which fetches the list again and redraws every section for curBatteryData. Tab
 * clicks record hlTrainCompent, so the same tab is re-clicked whenever another battery is
 * selected. Combat-power changes from updateHLFight are queued in currentChange and played one at
 * a time by chained Timers callbacks.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.Events;
using DG.Tweening;
using FairyGUI;
using Newtonsoft.Json;
using Random = UnityEngine.Random;
using Quaternion = UnityEngine.Quaternion;
using Transform = UnityEngine.Transform;
using Object = UnityEngine.Object;

/// <summary>
/// Every section renders curBatteryData and batteryMsg. Most server replies end by calling
/// RefreshBatteryList or ClickHLItem, which fetch the list again and redraw the whole form.
/// </summary>
public class HLTrain : BaseUIForm
{
    /// <summary>
    /// Shows the selected battery's model. getLinhuList reloads it, and the fairy-list and talisman
    /// responses attach a fairy or talisman to it.
    /// </summary>
    private ModelView modelView;
    //葫芦列表         
    GList HLIconList;
    //灵葫名称
    GTextField HLName;
    //灵葫等级
    GTextField HLLevel;
    //修为按钮
    GButton TrainBtn;
    //修炼10次按钮
    GButton train10Btn;
    //返回按钮
    GButton RemoveBtn;
    //左切换按钮
    GButton LeftToggle;
    //右切换按钮
    GButton RightToggle;
    //技能按钮
    GButton SkillBtn;
    //说明按钮
    GButton DescBtn;
    //培养按钮
    GButton TrainTabBtn;
    //装备按钮
    GButton EquipBtn;
    //装备栏按钮
    GButton EquipmentBtn;
    //法宝按钮
    GButton TalismanBtn;
    //修为的进度条
    GProgressBar progressBar;
    //动画播放按钮
    GButton PlayAnimButton;
    //升级显示剪头
    GGraph upgradeEffect;
    //葫芦显示特效
    GGraph huluEffect;
    //文字闪烁动画
    GGraph textEffect;
    //必杀主动技节点
    SkillItem goAskillItem;
    //被动技节点List
    GList goBskillList;
    /// <summary>
    /// Shows the gold cost of one normal training step, and "0" while the battery sits at a
    /// breakthrough point.
    /// </summary>
    GTextField jn_benfu;
    GLoader jn_bookIcon;
    GTextField jn_bookNum;
    /// <summary>
    /// These three loaders and the three counters under them show, in that order, the first three
    /// BreachConsume entries of the current stage. A further entry still counts toward the red dot
    /// but is not drawn.
    /// </summary>
    GLoader jn_wolong;
    GLoader jn_manta;
    GLoader jn_doctoe;
    GTextField jn_numjh;
    GTextField jn_numwx;
    GTextField jn_numdan;

    /// <summary>
    /// goFlyDetail is fetched from the same "upgrade" child, so both fields write to one object. In
    /// updateJinJieData the goFlyDetail write comes last, so it decides the final visibility.
    /// </summary>
    GObject goUpdate;
    /// <summary>
    /// Shown only when the battery has no upgrade cost left and is unlocked (lockflag 1).
    /// </summary>
    GObject goFinished;
    GObject GoShangHai;
    GTextField shanghai;
    GObject goRequire;
    GTextField conditions2;
    GTextField conditions;
    GComponent shenjiCom;
    GList Dialog_shuxianglist;
    List<GList> shuxianglists;
    List<GTextField> shuxiangNums;
    GTextField goWanAn;
    //主战力
    GTextField goFight;
    //各项战力数值
    List<GTextField> shengminNums = new List<GTextField>();
    //数值增加的特效
    List<GComponent> moneynums = new List<GComponent>();

    //显示成功升级的特效
    GComponent success;
    //大成功显示
    GComponent GreatSuccess;
    //升级特效框内容
    GComponent shengjiCom;

    GTextField goLHFight;
    GLoader LHBox;
    GLoader LinhuIcon;
    GList ChosenStar;
    GTextField hello;
    GTextField HLVelue;
    GTextField needMatieral;
    GLoader jn_icon;
    GTextField needBook;
    /// <summary>
    /// Index 0 takes the "Crit" entry and index 1 the "Blow" entry of the current fairy attributes.
    /// needTiaobos uses the same order for the next-level attributes.
    /// </summary>
    List<GTextField> needLiankongs;
    List<GTextField> needTiaobos;
    /// <summary>
    /// Index 0 takes the "Deadly" entry and index 1 the "Knowing" entry of the fairy's additional
    /// attributes.
    /// </summary>
    List<GTextField> needAdditionals;
    GButton ResolveButton;
    GButton SuckButton;
    GObject downIcon;
    GList LinhuList;
    GObject LH_info;
    GObject lh_no;
    GObject equip_no;
    //突破按钮
    GButton TupoBtn;
    /// <summary>
    /// Holds two rows of ten stars (renderStar) when the battery level is above zero, and no rows
    /// at level zero.
    /// </summary>
    GList hlViewListView;
    GObject goFlySucc;
    GButton feishengBtn;
    GTextField hllv;
    GComponent feisheng_eff_panel;
    GLoader feisheng_eff;
    //隐藏的控制器
    GObject HideHLHG;
    /// <summary>
    /// Filled in a fixed order in OnInit. The position of each field is the index passed to
    /// GetPropertySum, and positions above 3 are shown as percentages.
    /// </summary>
    List<GTextField> shuxiangFShownums;
    /// <summary>
    /// huluBlock, bookBlock and moneyBlock show the player's currencies. They are set in OnDisplay
    /// and again on every user attribute update.
    /// </summary>
    HuluContent huluBlock;
    BookContent bookBlock;
    MoneyContent moneyBlock;
    GList exterior;
    GList equipmentList;
    /// <summary>
    /// Four worn-equipment slots. Slot 0 takes type 1, slot 1 takes type 2, and slots 2 and 3 take
    /// the first and second type-3 item.
    /// </summary>
    List<EquipmentIcon> upEquipCells;
    public HLTrain_Talisman talismanContent;
    private TalismanData tdata;
    GButton duanzaoBtn;
    GTextField goWuliGuangJi;

    /// <summary>
    /// Index in batteryMsg of the selected battery. SetData, the toggles and GoCompent move it, and
    /// every list refresh re-selects it.
    /// </summary>
    int startIndex;
    /// <summary>
    /// Previously selected index, kept so its icon effect can be refreshed when the selection
    /// moves.
    /// </summary>
    int currentIndex;
    /// <summary>
    /// Index in the sorted fairy list of the fairy whose details are shown. RefreshEquipDetail,
    /// JinjieButtonClick and UseEquip all read equipment at this index.
    /// </summary>
    int display_index;
    /// <summary>
    /// RID of the last clicked fairy, used to find that fairy again after the list is re-sorted.
    /// </summary>
    int useEquipId;
    /// <summary>
    /// RID of the fairy the battery currently wears, as reported by the server. It is sent with the
    /// combat-power request.
    /// </summary>
    int curUseEquipID;
    CannonTable CannonConfig;
    /// <summary>
    /// Replaced on each battery-list response. Every index-based field (startIndex, currentIndex,
    /// nextUnlockHLItemIndex) refers to this list.
    /// </summary>
    List<BatteryData> batteryMsg;
    int currentSkinIndex;
    int unlockHLId;
    /// <summary>
    /// Last chosen tab. GoCompent and ClickHLItem click the matching tab button again after a
    /// selection, so the view stays on that tab.
    /// </summary>
    HLTrainModule hlTrainCompent;
    /// <summary>
    /// Total combat power currently shown. rollFightNumber counts up from here and stores the
    /// target when it finishes.
    /// </summary>
    long totalNum;
    /// <summary>
    /// Gains collected from training responses. PlaySuccessAnim removes the first entry each time
    /// its animation ends.
    /// </summary>
    List<ExpAddData> exps;
    /// <summary>
    /// Fairy list of the selected battery, sorted by Compare in OnEquipListResponse before
    /// LinhuList renders it.
    /// </summary>
    List<EquipData> equipment;
    EquipDetailsData hll;
    /// <summary>
    /// Equipment that can be worn in the slot type selected by exteriorType, as returned by
    /// EquipmentWearList.
    /// </summary>
    List<EquipmentListData> EquipmentList;
    /// <summary>
    /// Items the battery currently wears. The equipment-tip callback searches it for the item of
    /// the same type to compare against.
    /// </summary>
    List<EquipmentInfo> equipments;
    GObject feisheng_arrow;
    GObject goFlyDetail;
    Controller waController;
    // 是否解锁
    GObject unlock;
    // 解锁文字
    GTextField conditions3;
    /// <summary>
    /// UiUnlockTable rows copied once in OnInit. setTabBtnVisible walks them on every battery
    /// selection.
    /// </summary>
    object[] uiTemplates;
    public BatteryData curBatteryData;
    //战魂头控制器
    private Controller jnController;
    private static HLTrain _Instance;
    /// <summary>
    /// Index of the first battery with lockflag 0. If no battery is at lockflag 0, the value from
    /// an earlier list is kept. Example: lockflags 1,1,0,0 give 2.
    /// </summary>
    int nextUnlockHLItemIndex;
    /// <summary>
    /// Number of lit stars that renderStar1 and renderStar2 read. renderStar sets it before each
    /// row is filled.
    /// </summary>
    int chosndStart;
    /// <summary>
    /// Set by markJump. The next equipment-list response then scrolls to the item whose UserEid
    /// equals money, clicks it, and clears this flag.
    /// </summary>
    bool isjump;
    /// <summary>
    /// UserEid of the last equipment item clicked in the equipment list. It is passed to
    /// EquipmentTips and used as the jump target.
    /// </summary>
    int money;
    int _batteryQuality;
    int _batteryStar;
    BatteryData changeHLBattery;
    /// <summary>
    /// Time of the last training request that was sent. Clicks within one second of it are dropped.
    /// </summary>
    DateTime lastClickTime;
    /// <summary>
    /// True while one queued combat-power change is being animated. updateShuxingHotfixCallBack
    /// waits until it is cleared.
    /// </summary>
    bool hideshuxing;
    /// <summary>
    /// Value currently drawn while the total combat power rolls up.
    /// </summary>
    long displayFight;
    /// <summary>
    /// Five combat-power parts in the order battery, fairy, equipment, amulet, club skill. OnInit
    /// adds exactly five entries to match the five labels in shengminNums.
    /// </summary>
    List<long> HLNumbers = new List<long>();
    /// <summary>
    /// Queue of six-value arrays: the five parts in HLNumbers order, then the new total. Entries
    /// are removed only when their roll finishes.
    /// </summary>
    List<long[]> currentChange = new List<long[]>();
    //属性切换  1是 数值 2是 装备 3是 法宝
    private int exteriorType = 1;
    /// <summary>
    /// Fort equipment keyed by battery id. OnComplete2 makes sure ids 1 to 7 exist, so lookups with
    /// curBatteryData.id find an entry.
    /// </summary>
    Dictionary<int, FortEquipmentId> fortEquipment = new Dictionary<int, FortEquipmentId>();
    /// <summary>
    /// Property rows keyed by battery id, each list sorted by Type. getProperty rebuilds it from
    /// scratch on every request.
    /// </summary>
    Dictionary<int, List<PropertyData>> _propertys = new Dictionary<int, List<PropertyData>>();

    /// <summary>
    /// Created on first access with Normal form mode. Later accesses return the same object.
    /// </summary>
    public static HLTrain Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new HLTrain();
                _Instance.FormMode = UIFormMode.Normal;

            }
            return _Instance;
        }
    }

    /// <summary>
    /// arvgs[0] is the start index unless it is a GuideComponent, which resets the index to 0. When
    /// more arguments are given, arvgs[1] is the tab to open and arvgs[2] a battery id to jump to.
    /// Example: SetData(2, HLTrainModule.Skill, 5) sets startIndex 2, and GoCompent later moves it
    /// to the index of battery id 5.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs != null && arvgs.Length > 0 && arvgs[0] != null)
        {
            if (arvgs[0].GetType().Name != ("GuideComponent"))
            {
                startIndex = (int)arvgs[0];
            }
            else
            {
                startIndex = 0;
            }
        }

        if (arvgs.Length > 1)
        {
            hlTrainCompent = (HLTrainModule)arvgs[1];
            unlockHLId = (int)arvgs[2];
            // If the form is already showing, the tab and battery are applied now. Otherwise the
            // battery-list response calls GoCompent once the list has loaded.
            if (UIManager.Instance.IsShowUIForm("HLTrain"))
            {
                GoCompent();
            }
        }
    }

    /// <summary>
    /// 自定义初始化代码
    /// </summary>
    protected override void OnInit()
    {
        // Runs once per form. It binds every child, list renderer and button handler, so OnDisplay
        // only has to reset values and request data.
        base.OnInit();

        //初始化属性
        shuxiangFShownums = new List<GTextField>();
        // Creates the lists filled below before any child lookup. The Add calls later in this
        // method depend on them.
        shuxianglists = new List<GList>();
        shuxiangNums = new List<GTextField>();
        exps = new List<ExpAddData>();
        upEquipCells = new List<EquipmentIcon>();

        // The table dictionary values are copied into a plain array so setTabBtnVisible can walk
        // them by index.
        Dictionary<int, object> temp = LoadTables.GetInstance().GetDict<UiUnlockTable>();
        uiTemplates = new object[temp.Count];
        temp.Values.CopyTo(uiTemplates, 0);

        //设置UI的内容
        contentPane = UIPackage.CreateObject("HLTrainPackage", "HLTrain").asCom;
        // Every child lookup below reads from this scaled contentPane, so SetUISize runs before
        // them.
        UIUtility.Instance.SetUISize(contentPane);
        modelView = contentPane.GetChild("modelView") as ModelView;
        HLIconList = contentPane.GetChild("HLIconList").asList;
        HLName = contentPane.GetChild("name").asTextField;
        HLLevel = contentPane.GetChild("level").asTextField;
        TrainBtn = contentPane.GetChild("train").asButton;
        train10Btn = contentPane.GetChild("train10").asButton;
        RemoveBtn = contentPane.GetChild("return").asButton;
        LeftToggle = contentPane.GetChild("btnLeft").asButton;
        RightToggle = contentPane.GetChild("btnRight").asButton;
        SkillBtn = contentPane.GetChild("jn1").asButton;
        DescBtn = contentPane.GetChild("sz1").asButton;
        EquipBtn = contentPane.GetChild("lh1").asButton;
        EquipmentBtn = contentPane.GetChild("equipment1").asButton;
        TalismanBtn = contentPane.GetChild("magic1").asButton;
        TrainTabBtn = contentPane.GetChild("py1").asButton;
        progressBar = contentPane.GetChild("prograssBar").asProgress;
        PlayAnimButton = contentPane.GetChild("play").asButton;
        upgradeEffect = contentPane.GetChild("upgradeEffect").asGraph;
        huluEffect = contentPane.GetChild("huluEffect").asGraph;
        textEffect = contentPane.GetChild("textEffect").asGraph;

        // goAskillItem and goBskillList show the active skill and passive skills.
        // updateSkillStatus fills both.
        goAskillItem = contentPane.GetChild("jn_bisha").asCom as SkillItem;
        goBskillList = contentPane.GetChild("jn_beidong").asList;
        jn_benfu = contentPane.GetChild("num_jb").asTextField;
        jn_bookIcon = contentPane.GetChild("bookIcon").asLoader;
        jn_bookNum = contentPane.GetChild("num_book").asTextField;

        jn_wolong = contentPane.GetChild("Icon_jh").asLoader;
        jn_manta = contentPane.GetChild("icon_wx").asLoader;
        jn_doctoe = contentPane.GetChild("icon_dan").asLoader;

        jn_numjh = contentPane.GetChild("num_jh").asTextField;
        jn_numwx = contentPane.GetChild("num_wx").asTextField;
        jn_numdan = contentPane.GetChild("num_dan").asTextField;

        goUpdate = contentPane.GetChild("upgrade");
        goFinished = contentPane.GetChild("finish");
        GoShangHai = contentPane.GetChild("shanghai_tips");
        shanghai = contentPane.GetChild("shanghai").asTextField;
        goRequire = contentPane.GetChild("Unlock_condition");
        conditions2 = contentPane.GetChild("conditions2").asTextField;
        conditions = contentPane.GetChild("conditions").asTextField;
        shenjiCom = contentPane.GetChild("jn_bs").asCom;
        Dialog_shuxianglist = contentPane.GetChild("jn_bd").asList;
        goFight = contentPane.GetChild("zhanli_num1").asTextField;

        // The five labels are added in the same order as HLNumbers, so index i of one matches
        // index i of the other.
        shengminNums.Add(contentPane.GetChild("wa_num").asTextField);
        shengminNums.Add(contentPane.GetChild("lh_num").asTextField);
        shengminNums.Add(contentPane.GetChild("zb_num").asTextField);
        shengminNums.Add(contentPane.GetChild("fb_num").asTextField);
        shengminNums.Add(contentPane.GetChild("gh_num").asTextField);
        goWanAn = contentPane.GetChild("wa").asTextField;

        // Popups for combat-power increases, in HLNumbers order. updateShuxingHotfixCallBack shows
        // and hides them by the same index.
        moneynums.Add(contentPane.GetChild("add2").asCom);
        moneynums.Add(contentPane.GetChild("add3").asCom);
        moneynums.Add(contentPane.GetChild("add4").asCom);
        moneynums.Add(contentPane.GetChild("add5").asCom);
        moneynums.Add(contentPane.GetChild("add6").asCom);

        success = contentPane.GetChild("Success").asCom;
        GreatSuccess = contentPane.GetChild("Great_Success").asCom;
        shengjiCom = contentPane.GetChild("Shengji").asCom;
        LinhuList = contentPane.GetChild("linhu_list").asList;
        goLHFight = contentPane.GetChild("zhanli_num").asTextField;
        hello = contentPane.GetChild("lh_nme").asTextField;
        LinhuIcon = contentPane.GetChild("linhu_icon").asLoader;
        LHBox = contentPane.GetChild("linhu_box").asLoader;
        ChosenStar = contentPane.GetChild("stars").asList;
        HLVelue = contentPane.GetChild("lv").asTextField;
        needMatieral = contentPane.GetChild("use_tip").asTextField;
        jn_icon = contentPane.GetChild("icon").asLoader;
        //需要的材料
        needBook = contentPane.GetChild("use_num").asTextField;
        // needLiankongs, needTiaobos and needAdditionals each hold two fields whose order matches
        // the attribute keys checked in RefreshEquipDetail.
        needLiankongs = new List<GTextField>();
        needLiankongs.Add(contentPane.GetChild("baoji").asTextField);
        needLiankongs.Add(contentPane.GetChild("zhongji").asTextField);
        needTiaobos = new List<GTextField>();
        needTiaobos.Add(contentPane.GetChild("baoji2").asTextField);
        needTiaobos.Add(contentPane.GetChild("zhongji2").asTextField);
        needAdditionals = new List<GTextField>();
        needAdditionals.Add(contentPane.GetChild("huixin").asTextField);
        needAdditionals.Add(contentPane.GetChild("zhimin").asTextField);
        //按钮
        ResolveButton = contentPane.GetChild("bt_yjfenjie").asButton;
        SuckButton = contentPane.GetChild("bt_fenjie").asButton;
     
        downIcon = contentPane.GetChild("down_icon");
        LH_info = contentPane.GetChild("lh_info");
        lh_no = contentPane.GetChild("lh_no");
        equip_no = contentPane.GetChild("equip_no");
        TupoBtn = contentPane.GetChild("bt_tupo").asButton;
        hlViewListView = contentPane.GetChild("shuxing").asList;
        feishengBtn = contentPane.GetChild("feisheng").asButton;
        goFlySucc = contentPane.GetChild("shengji");
        hllv = contentPane.GetChild("hllv").asTextField;
        feisheng_eff_panel = contentPane.GetChild("Success_feisheng").asCom;
        feisheng_eff = contentPane.GetChild("dengjie").asLoader;
        // Visible only while the selected battery has lockflag 0 (set in updateJinJieData).
        HideHLHG  = contentPane.GetChild("hlUlock");
        huluBlock = contentPane.GetChild("hulu") as HuluContent;
        bookBlock = contentPane.GetChild("book") as BookContent;
        moneyBlock = contentPane.GetChild("money") as MoneyContent;
        exterior = contentPane.GetChild("switch").asList;
        equipmentList = contentPane.GetChild("equipment_list").asList;
        // Slot order matters: getLinhuList writes slot Type-1 for types 1 and 2, and slots 2 and 3
        // for the two rings.
        upEquipCells.Add(contentPane.GetChild("clothes") as EquipmentIcon);
        upEquipCells.Add(contentPane.GetChild("xianlian") as EquipmentIcon);
        upEquipCells.Add(contentPane.GetChild("jiezhi1") as EquipmentIcon);
        upEquipCells.Add(contentPane.GetChild("jiezhi2") as EquipmentIcon);

        feisheng_arrow = contentPane.GetChild("feisheng_team");
        // Same child as goUpdate; see the note on that field.
        goFlyDetail = contentPane.GetChild("upgrade");
        talismanContent = contentPane.GetChild("magic") as HLTrain_Talisman;
        waController = contentPane.GetController("wa");
        unlock = contentPane.GetChild("jiesuo");
        conditions3 = contentPane.GetChild("conditions3").asTextField;
        goWuliGuangJi = contentPane.GetChild("wuligj_title").asTextField;

        //攻击属性加载
        shuxiangFShownums.Add(contentPane.GetChild("shengmin").asTextField);//生命
        // Together with the line above, these sixteen fields receive GetPropertySum results by
        // position, so inserting or reordering a line shifts every value after it.
        shuxiangFShownums.Add(contentPane.GetChild("wuligj").asTextField);//武力攻击
        shuxiangFShownums.Add(contentPane.GetChild("wulify").asTextField);//武力防御
        shuxiangFShownums.Add(contentPane.GetChild("fashufy").asTextField);//法术防御
        shuxiangFShownums.Add(contentPane.GetChild("ts_baoji").asTextField);//暴击
        shuxiangFShownums.Add(contentPane.GetChild("ts_zhongji").asTextField);//重击
        shuxiangFShownums.Add(contentPane.GetChild("ts_bisha").asTextField);//必杀
        shuxiangFShownums.Add(contentPane.GetChild("ts_huixin").asTextField);//会心
        shuxiangFShownums.Add(contentPane.GetChild("shengminjc").asTextField);//生命加成
        shuxiangFShownums.Add(contentPane.GetChild("jishulq").asTextField);
        shuxiangFShownums.Add(contentPane.GetChild("wulijc").asTextField);//武力加成
        shuxiangFShownums.Add(contentPane.GetChild("wulijs").asTextField);
        shuxiangFShownums.Add(contentPane.GetChild("fashujc").asTextField);//法术加成
        shuxiangFShownums.Add(contentPane.GetChild("fashujs").asTextField);
        shuxiangFShownums.Add(contentPane.GetChild("baokanglv").asTextField);//暴抗率
        shuxiangFShownums.Add(contentPane.GetChild("blood").asTextField);

        // 锻造按钮
        duanzaoBtn = contentPane.GetChild("bt_duanzao").asButton;

        //锻造按钮特效
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_shouye", duanzaoBtn.GetChild("effect").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH, Vector3.zero, false, true);
        // Both forge-button effects are started once here and keep running inside their graphs.
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_shouye_tishi", duanzaoBtn.GetChild("effect2").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH, Vector3.zero, false, true);

        duanzaoBtn.onClick.Set(OnDuanzaoClick);
        contentPane.GetChild("help_linhu").onClick.Set(() =>
        { UIManager.Instance.ShowUIForms("Help_LH"); });
        // "Unlock now" goes to OnUnlockNowClick. The next button jumps to a target that is offset
        // from the battery id.
        contentPane.GetChild("lijijiesuo").onClick.Set(OnUnlockNowClick);
        contentPane.GetChild("lijishengji").onClick.Set(() => { UIUtility.Instance.Go(3 + curBatteryData.id, 0); });
        contentPane.GetChild("jn1").onClick.Set(OnSkillTabGuide);
        contentPane.GetChild("py1").onClick.Set(OnTrainTabGuide);
        jnController = contentPane.GetController("jn");
        // Each controller change requests the guide point at selectedIndex+1. Entry 0 is requested
        // at the end of OnInit, and the bound check stops at the last config entry. Example:
        // selecting page 2 requests entry 3 if the array has more than 3 entries.
        jnController.onChanged.Set((ctr_) =>
        {
            if (jnController.selectedIndex + 1 < TriggerGuideUI.HLTRAIN_CONFIG.Length)
            {
                TriggerGuideUI.ReqGuidePoint(TriggerGuideUI.HLTRAIN_CONFIG[jnController.selectedIndex + 1]);
            }
        });
        //问号提示
        contentPane.GetChild("bt_help").onClick.Set(() =>
        { UIManager.Instance.ShowUIForms("FightTips"); });
        // Opens the property detail for the selected battery. It needs _propertys to hold that
        // battery id, which getProperty provides for ids 1 to 7.
        contentPane.GetChild("button_xq").onClick.Set(() =>
        { UIManager.Instance.ShowUIForms("PropertyDetail", _propertys[curBatteryData.id]); });
        // Passes exteriorType so the panel opens on the slot type shown here.
        contentPane.GetChild("bt_dz").onClick.Set(() =>
        { UIManager.Instance.ShowUIForms("EquipmentPanel", 1, exteriorType); });
        contentPane.GetChild("bt_gift").onClick.Set(() =>
        { UIUtility.Instance.Go(35, 0); });
        contentPane.GetChild("bt_jd").onClick.Set(() =>
        { UIUtility.Instance.Go(77, 0); });
        contentPane.GetChild("hulu_bt").onClick.Set(onHuluClick);
        contentPane.GetChild("fabao_bt").onClick.Set(onTalismanClick);
        contentPane.GetChild("bt_jq").onClick.Set(OnClickSaima);
        contentPane.GetChild("bt_vip").onClick.Set(() =>
        { UIUtility.Instance.Go(38, 0); });
        // Exactly five zeros, to match the five labels in shengminNums. OnDisplay and
        // showFightNumbers index both lists with HLNumbers.Count.
        HLNumbers.Add(0);
        HLNumbers.Add(0);
        HLNumbers.Add(0);
        HLNumbers.Add(0);
        HLNumbers.Add(0);
        // Virtual list: cells exist only for visible items, so lookups by item index go through
        // ItemIndexToChildIndex.
        HLIconList.SetVirtual();
        HLIconList.itemRenderer = RenderHLIconListItem;
        goBskillList.itemRenderer = Ondoll;
        Dialog_shuxianglist.itemRenderer = OndShuxiang;
        LinhuList.itemRenderer = renderEquip;
        hlViewListView.itemRenderer = renderStar;
        // The result panels stay hidden until a transition plays them, and each transition hides
        // its panel again when it ends.
        success.visible = false;
        GreatSuccess.visible = false;
        feisheng_eff_panel.visible = false;
        shengjiCom.visible = false;
        TrainBtn.onClick.Set(OnDebugBtnClick);
        train10Btn.onClick.Set(On10DebugBtnClick);
        RemoveBtn.onClick.Set(close);
        LeftToggle.onClick.Set(ToggleLeft);
        RightToggle.onClick.Set(ToggleRight);
        PlayAnimButton.onClick.Set(modelView.Play);
        //突破的点击事件
        TupoBtn.onClick.Set(JinjieButtonClick);
        // Fairy buttons: one-key resolve opens ResolvePanel, and the other button wears the
        // displayed fairy.
        ResolveButton.onClick.Set(ResloveLinhu);
        SuckButton.onClick.Set(UseEquip);
        feishengBtn.onClick.Set(ClickFeiSheng);
        // The static effect in huluEffect starts once and keeps running.
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_hulu_peiyang_jingtai", huluEffect, new Vector3(-308.1f, -168.5f, 1000), f.PREFAB_SCALE_IN_GGRAPH, new Vector3(0, 180, 0), false, true);
        // 监听数值的改变
        Singleton<GameEventManager>.Instance.Register<CMD_GP_UserAttrUpdate>(onUserAttrUpdate);
        // Scrolling the fairy list updates the down-arrow hint; see onScroll.
        LinhuList.scrollPane.onScroll.Set(onScroll);
        exterior.itemRenderer = renderExterior;
        // Three fixed slot tabs. renderExterior wires each tab to exteriorType 1, 2 or 3.
        exterior.numItems = 3;

        equipmentList.itemRenderer = renderEquipment;
        // Virtual list, so renderEquipment also draws the blank padding cells added in
        // getChangetEquipmentList.
        equipmentList.SetVirtual();
        EquipmentBtn.onClick.Set(onEquipmentClick);
        EquipBtn.onClick.Set(onEquipClick);
        TalismanBtn.onClick.Set(onTalismanTabClick);
        DescBtn.onClick.Set(onDescTabClick);
        SkillBtn.onClick.Set(onSkillClick);
        TrainTabBtn.onClick.Set(onTrainClick);
        // The first guide point is requested here; later points follow jn controller changes.
        TriggerGuideUI.ReqGuidePoint(TriggerGuideUI.HLTRAIN_CONFIG[0]);
    }

    private void playModelAnim(object param)
    {
        modelView.Play();
    }

    private void OnSkillTabGuide(EventContext context)
    {
        // Only at guide progress 110 does opening the skill tab start dialogue 970.
        if (FishingUtility.guideProgress == 110)
        {
            GuideDialogueUI.Instance.ExeGuideDialogue(970);
        }
    }

    private void OnTrainTabGuide(EventContext context)
    {
        // Any guide progress from 80 to 90 inclusive makes the training tab start dialogue 910.
        if (FishingUtility.guideProgress >= 80 && FishingUtility.guideProgress <= 90)
        {
            GuideDialogueUI.Instance.ExeGuideDialogue(910);
        }
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    protected override void OnDisplay()
    {
        // Resets all counters and lists to zero so stale values from the previous battery are not
        // shown. It then requests the property table, the fort equipment of all batteries and the
        // battery list. The battery-list reply drives the rest of the refresh.
        base.OnDisplay();
        unlock.visible = false;
        exteriorType = 1;
        // Zeroing HLNumbers makes the next combat-power change animate from zero rather than from
        // the last battery shown.
        for (int i = 0; i < HLNumbers.Count; i++)
        {
            HLNumbers[i] = 0;
            shengminNums[i].text = "0";
        }
        totalNum = 0;
        goFight.text = "0";

        moneyBlock.setValue(MainUI.LoginMsg.lGameGold);
        huluBlock.setValue(MainUI.LoginMsg.lGameJH);
        bookBlock.setValue(MainUI.LoginMsg.lGameTS);
        lh_no.visible = false;
        equip_no.visible = false;
        // Both lists are emptied until their requests return. lh_no and equip_no stay hidden until
        // then, so an empty-result hint is not shown early.
        LinhuList.numItems = 0;
        equipmentList.numItems = 0;
        talismanContent.upgradeObj.visible = false;

        // getProperty must have filled _propertys before the property tab or the detail button
        // reads it.
        getProperty();
        Singleton<HttpHelper>.Instance.CommonRequestAsync<List<FortEquipmentId>>("InterfaceQpApi/Equipment/AllFortEquipment.aspx", OnComplete2, null, null, null, 0u);
        Singleton<HttpHelper>.Instance.requestUIDAsync<List<BatteryData>>("InterfaceQpApi/battery/batterylist.aspx", response, MainUI.LoginMsg.dwUserID.ToString());
    }
    //请求娃列表
    private void response(HttpConvert itemMsgs)
    {
        // Nothing happens unless the code is 0. The first battery with lockflag 0 becomes the
        // target of the "unlock now" check.
        if (itemMsgs.code == 0)
        { 
            batteryMsg = (List<BatteryData>)itemMsgs.data;
            for (int i = 0; i < batteryMsg.Count; i++)
            {
                Debug.Log("batteryMsg[" + i + "] lockflag: " + batteryMsg[i].lockflag);
                if (batteryMsg[i].lockflag == 0)
                {
                    nextUnlockHLItemIndex = i;
                    break;
                }
            }
            HLIconList.numItems = batteryMsg.Count;
            CheckGuide();
            // curBatteryData is still null only on the first display, so later displays keep the
            // current battery. GoCompent then re-applies the tab and clicks the icon at
            // startIndex.
            if(curBatteryData == null)
              ClickHLItem(startIndex);
            GoCompent();
        }
    }
    // 洪流icon赋值
    private void RenderHLIconListItem(int index, GObject obj)
    {
        // Each icon receives ClickHLItem as its click callback, so selecting an icon runs the full
        // refresh.
        HLItemIcon cell = (HLItemIcon)obj;
        cell.SetHLTrainItem(index, batteryMsg[index],ClickHLItem);
    }
    private void renderEquip(int index, GObject obj)
    {
        // Each fairy cell calls onLhItemclick with its index in the sorted equipment list.
        EquipItem item = (EquipItem)obj;
        item.SetData(index, equipment[index], onLhItemclick);
    }
    private void onFlyxaing(int index, GObject obj)
    {
        // Fills one attribute row: the name comes from EKey, the value is ENumber, and the star
        // count comes from getSkillStars for the same index.
        GComponent item = obj.asCom;
        item.GetChild("pop_word").asTextField.text = UIUtility.Instance.GetPropertyName(curBatteryData.Attrs[index].EKey);
        item.GetChild("stars").asList.numItems = getSkillStars(index);
        item.GetChild("num").asTextField.text = curBatteryData.Attrs[index].ENumber.ToString();
    }
    private void renderStar(int index, GObject obj)
    {
        // Row 0 draws stars 1 to 10 and row 1 stars 11 to 20. chosndStart is 20 (all lit) when the
        // battery is unlocked and its training costs are both zero, otherwise it is the current
        // exp. Example: exp 13 lights all of row 0 and the first three stars of row 1.
        GComponent dialog = obj.asCom;
        dialog.GetChild("shuxing").asTextField.text= string.Empty;
        if (index == 0)
        {
            dialog.GetChild("star_middle").asList.itemRenderer = renderStar1;
        }
        else
        {
            dialog.GetChild("star_middle").asList.itemRenderer = renderStar2;
        }
        chosndStart = (curBatteryData.consume.costgold == 0 && curBatteryData.consume.costprop == 0 && curBatteryData.lockflag == 1)? 20 : curBatteryData.exp;
        dialog.GetChild("star_middle").asList.numItems = 10;
        dialog.GetChild("n504").asTextField.text = string.Empty;
    }
    // 星星的颜色
    private void renderStar1(int index, GObject obj)
    {
        // Star index in this row is index; it is lit while index < chosndStart.
        obj.asCom.GetChild("big_star").visible = index < chosndStart;
    }
    private void renderStar2(int index, GObject obj)
    {
        // Row 1 continues the count from 10. Example: chosndStart 13 lights indices 0, 1 and 2,
        // because 10+index < 13.
        obj.asCom.GetChild("big_star").visible = 10 + index < chosndStart;
    }

    //根据数值显示星星的个数
    int getSkillStars(int index)
    {
        //计算阶分
        int gap = (curBatteryData.Attrs[index].MaxNumber - curBatteryData.Attrs[index].MinNumber) / 5;
        // The range is split into fifths with integer division, and the code looks for the highest
        // step ENumber reaches. Example: Min 100, Max 200 gives gap 20; ENumber 150 fails the
        // thresholds 200, 180 and 160, meets 140 at i=2, and returns 3. ENumber at Max returns 6,
        // below Min returns 0, and a range under 5 makes every value at or above Min return 6.
        for (int i = 5; i >= 0; i--)
        {
            if (curBatteryData.Attrs[index].ENumber >= curBatteryData.Attrs[index].MinNumber + gap * i)
                return (i + 1);
        }
        return 0;
    }

    private void renderExterior(int i, GObject cell)
    {
        // The loop variable is copied into a local so each click handler keeps its own tab. Tab i
        // sets exteriorType to i+1 and reloads the list for that slot type.
        int index = i;
        cell.asCom.GetChild("title").asTextField.text = LoadTables.GetInstance().GetValue<Game_StringTable>(324 + index).msg;
        cell.asCom.GetChild("title2").asTextField.text = LoadTables.GetInstance().GetValue<Game_StringTable>(324 + index).msg;
        cell.onClick.Add(() =>
        {
            exteriorType = index + 1;
            getChangetEquipmentList();
        });
    }
    //请求装备列表
    private void getChangetEquipmentList()
    {
        // Loads the wearable equipment of slot type exteriorType for the selected battery. It
        // replaces EquipmentList and resizes the grid.
        Singleton<HttpHelper>.Instance.requestGetChangetEquipmentListAsync<EquipmentListInfo>("InterfaceQpApi/Equipment/EquipmentWearList.aspx", delegate (HttpConvert a)
        {
            if (a.code == 0)
            {
                EquipmentList = ((EquipmentListInfo)a.data).EquipmentList;
                // A non-empty list is rounded up to a full row of 5 and then given 15 blank cells,
                // which renderEquipment draws empty. Examples: 12 items give 3*5+15=30 cells, 10
                // items give 25, and 0 items give none.
                equipmentList.numItems = EquipmentList.Count == 0 ? 0 : (EquipmentList.Count % 5 == 0 ? EquipmentList.Count + 15 : (EquipmentList.Count / 5 + 1) * 5 + 15);
                equip_no.visible = (EquipmentList.Count == 0);
                // A selection past the end of the new list would point at a blank cell, so it is
                // cleared.
                if (equipmentList.selectedIndex >= EquipmentList.Count)
                {
                    equipmentList.ClearSelection();
                }
                if (isjump)
                {
                    // If no item matches money the jump falls back to index 0. It scrolls so the
                    // target sits five items below the top, and for example index 8 scrolls to
                    // item 3. The clicked cell is looked up through ItemIndexToChildIndex because
                    // the list is virtual.
                    int index = 0;
                    for (int i = 0; i < EquipmentList.Count; i++)
                    {
                        if (EquipmentList[i].UserEid == money)
                        {
                            index = i;
                            break;
                        }
                    }
                    equipmentList.ScrollToView(index < 5 ? 0 : index - 5);
                    ((EquipmentIcon)equipmentList.GetChildAt(equipmentList.ItemIndexToChildIndex(index))).FireClick(true);
                    isjump = false;
                }
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(a.msg);
            }
        }, new string[] { MainUI.LoginMsg.dwUserID.ToString(), curBatteryData.id.ToString(), exteriorType.ToString(), "1", "200" });
    }

    private void markJump()
    {
        isjump = true;
    }

    // 属性换装
    private void renderEquipment(int index, GObject obj)
    {
        // An item is usable when it is not exclusive (Exclusive 0) or exclusive to this battery,
        // and the battery level is at least LevelsWear. Cells past the list end are blank padding.
        EquipmentIcon item = obj as EquipmentIcon;
        if (EquipmentList != null && index < EquipmentList.Count)
        {
            item.SetData(index, EquipmentList[index], (EquipmentList[index].Exclusive == 0 || curBatteryData.id == EquipmentList[index].Exclusive) && ((curBatteryData.level >= EquipmentList[index].LevelsWear) ? true : false), delegate (int ind)
            {
                    // The click stores the item's UserEid, opens EquipmentTips, and passes the
                    // worn item of the same type for comparison.
                    money = EquipmentList[ind].UserEid;
                    UIManager.Instance.ShowUIForms("EquipmentTips");
                    EquipmentInfo temp = null;
                    // 如果给戒指的位置，检查区分哪个位置是具体的那个戒指。
                    if (equipments != null)
                    {
                        // For rings (type 3) two can be worn, so the lower-CombatPower ring is
                        // compared. Example: rings at 500 and 300 compare against 300; equal
                        // values pick the first. Other types use the last worn item of that type,
                        // and temp stays null when nothing of that type is worn.
                        if (exteriorType == 3)
                        {
                            var list = new List<EquipmentInfo>();
                            for (int sr = 0; sr < equipments.Count; sr++)
                            {
                                if (exteriorType == equipments[sr].Type)
                                    list.Add(equipments[sr]);
                            }

                            if (list.Count > 0)
                            {
                                if (list.Count == 1)
                                {
                                    temp = list[0];
                                }
                                else
                                {
                                    temp = list[0].CombatPower > list[1].CombatPower ? list[1] : list[0];
                                }
                            }
                        }
                        else
                        {
                            for (int sr = 0; sr < equipments.Count; sr++)
                            {
                                if (exteriorType == equipments[sr].Type)
                                    temp = equipments[sr];
                            }
                       }
                   }
                   EquipmentTips.Instance.SetData(temp, money);
                 });
        }
        else
            item.SetNull(null);
    }

    private void GoCompent()
    {
        // A tab of 0 means none was requested. Otherwise the matching tab button is clicked
        // through UIUtility.
        if (hlTrainCompent != 0)
        {
            if (hlTrainCompent == HLTrainModule.Skill)
            {
                UIUtility.Instance.ClickButton(SkillBtn);
            }
            else if (hlTrainCompent == HLTrainModule.Train)
            {
                UIUtility.Instance.ClickButton(TrainTabBtn);
            }
            else if (hlTrainCompent == HLTrainModule.Desc)
            {
                UIUtility.Instance.ClickButton(DescBtn);
            }
            else if (hlTrainCompent == HLTrainModule.Equip)
            {
                UIUtility.Instance.ClickButton(EquipBtn);
            }
            else if (hlTrainCompent == HLTrainModule.Equipment)
            {
                UIUtility.Instance.ClickButton(EquipmentBtn);
            }
            else if (hlTrainCompent == HLTrainModule.Talisman)
            {
                UIUtility.Instance.ClickButton(TalismanBtn);
            }
        }
        // Converts a requested battery id into its list index once, then clears unlockHLId so
        // later calls keep the user's own selection. This needs batteryMsg to be loaded.
        if (unlockHLId != 0)
        {
            for (int i = 0; i < batteryMsg.Count; i++)
            {
                if (batteryMsg[i].id == unlockHLId)
                {
                    startIndex = i;
                    unlockHLId = 0;
                    break;
                }
            }
        }
        // The icon list is virtual, so the list scrolls first to make the cell exist before it is
        // looked up and clicked.
        HLIconList.ScrollToView(startIndex);
        UIUtility.Instance.ClickButton((HLItemIcon)HLIconList.GetChildAt(HLIconList.ItemIndexToChildIndex(startIndex)));
    }

    //飞升
    private void ClickFeiSheng()
    {
        // Breakthrough costs belong to stage level/10, so level 20 checks the entries with
        // BatterStage 2. The first item held in short supply opens its get-way panel and no
        // request is sent.
        for (int i = 0; i < curBatteryData.BreachConsume.Count; i++)
        {
            if (curBatteryData.level / 10 == curBatteryData.BreachConsume[i].BatterStage && curBatteryData.BreachConsume[i].GiftNOD > curBatteryData.BreachConsume[i].LeftoverPropNumber)
            {
                PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(curBatteryData.BreachConsume[i].GiftID);
                UIUtility.Instance.OpenGetWayPanel(prop.GetChannel, curBatteryData.BreachConsume[i].GiftID, 340, prop.PropName);
                return;
            }
        }
        Singleton<HttpHelper>.Instance.CommonRequestAsync<EquipListData>("InterfaceQpApi/battery/BatteryBreach.aspx", OnBreachResponse, new List<string> { "bid" }, new List<object> { curBatteryData.id }, null, 0u);
    }

    private void OnBreachResponse(HttpConvert a)
    {
        // On success the battery list is reloaded before the breakthrough effect plays, and the
        // transition hides its panel when it ends. Codes 101002 and 101003 open the get-way panels
        // for props 5 and 1, the same mapping as successResponse.
        if (a.code == 0)
        {
            RefreshBatteryList();
            feisheng_eff_panel.visible = true;
            feisheng_eff_panel.GetTransition("t0").Play(delegate () { feisheng_eff_panel.visible = false; });
        }
        else
        {
            if (a.code == 101002)
            {
                UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(5).GetChannel, 5, 237, string.Empty);
                return;
            }
            if (a.code == 101003)
            {
                UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(1).GetChannel, 1, 234, string.Empty);
                return;
            }
            TipsBox.Instance.ShowTipsPanel(a.msg);
        }
    }

    //灵葫列表返回
    private void OnEquipListResponse(HttpConvert a)
    {
        // The fairy list is sorted before the loop, so display_index refers to positions in the
        // sorted order. The worn fairy's model is attached, and the fairy whose RID matches
        // useEquipId becomes the displayed one.
        if (a.code == 0)
        {
            EquipListData data = (EquipListData)a.data;
            equipment = data.List;
            if (equipment.Count == 0)
            {
                // With no fairies the red dots on both fairy tab buttons are cleared here, because
                // RefreshEquipDetail, which would set them, never runs.
                contentPane.GetChild("lh1").asCom.GetChild("red").visible = false;
                contentPane.GetChild("lh2").asCom.GetChild("red").visible = false;
            }
            CurUseEquipID = data.use;
            equipment.Sort(Compare);
            for (int i = 0; i < data.List.Count; i++)
            {
                if (data.List[i].RID == CurUseEquipID)
                {
                    modelView.LoadEquip(data.List[i].PropID);
                }
                if (data.List[i].RID == useEquipId)
                {
                    display_index = i;
                }
            }
            LinhuList.numItems = equipment.Count;
            LH_info.visible = equipment.Count != 0;
            lh_no.visible = equipment.Count == 0;
            if (equipment.Count != 0)
            {
                // If the previously displayed fairy is gone and the index falls outside the list,
                // the first fairy is shown. LinhuList is not virtual, so the child index equals
                // the item index.
                if (display_index >= equipment.Count)
                {
                    display_index = 0;
                }
                UIUtility.Instance.ClickButton((EquipItem)LinhuList.GetChildAt(display_index));
            }
            // The down arrow is shown only for lists of 10 or more items, and only while scrolled
            // to the top.
            if (equipment != null && equipment.Count >= 10)
            {
                downIcon.visible = LinhuList.scrollPane.percY == 0;
            }
            else
            {
                downIcon.visible = false;
            }
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(a.msg);
        }
    }

    public void RefreshHLFight()
    {
        // Only the worn fairy id is taken from this reply before combat power is recomputed. The
        // property table is refreshed as well, so the detail view matches.
        Singleton<HttpHelper>.Instance.CommonRequestAsync<EquipListData>("InterfaceQpApi/battery/FairyList.aspx", (a) =>
        {
            EquipListData data = (EquipListData)a.data;
            CurUseEquipID = data.use;
            updateHLFight();
        }, new List<string> { "bid" }, new List<object> { curBatteryData.id }, null, 0u);
        getProperty();
    }

    public void setTabBtnVisible()
    {
        // Each unlock row is resolved to its module, and the matching tab is greyed and made
        // untouchable when its condition fails. If several rows map to the same module, the last
        // one decides.
        for (int i = 0; i < uiTemplates.Length; i++)
        {
            UiUnlockTable unlockTable = (UiUnlockTable)uiTemplates[i];
            ModularTypeTable modular = LoadTables.GetInstance().GetValue<ModularTypeTable>(unlockTable.ChannelId);
            bool show = isShowTab(unlockTable);
            if (modular.ModularId == 5)
            {
                SkillBtn.grayed = !show;
                SkillBtn.touchable = show;
            }
            else if (modular.ModularId == 27)
            {
                EquipmentBtn.grayed = !show;
                EquipmentBtn.touchable = show;
            }
            else if (modular.ModularId == 28)
            {
                EquipBtn.grayed = !show;
                EquipBtn.touchable = show;
            }
            else if (modular.ModularId == 29)
            {
                TalismanBtn.grayed = !show;
                TalismanBtn.touchable = show;
            }
        }
    }

    public bool isShowTab(UiUnlockTable table)
    {
        // Type 1 checks the breakthrough list, type 2 checks that a battery id is unlocked, type 3
        // compares total combat power summed over all batteries, and type 4 packs id*100+level.
        // Example: 305 means battery 3 at level 5 or higher. An unknown type or a missing battery
        // gives false.
        switch (table.UnLockType)
        {
            case 1:
                return MainUI.Instance.UserMsg.BreakThroughList.Contains(table.UnLockNum);
            case 2:
                for (int i = 0; i < batteryMsg.Count; i++)
                {
                    if (table.UnLockNum == batteryMsg[i].id)
                    {
                        return batteryMsg[i].lockflag == 1;
                    }
                }
                return false;
            case 3:
                int CE = 0;
                for (int i = 0; i < batteryMsg.Count; i++)
                {
                    CE += batteryMsg[i].TotalCE();
                }
                return CE >= table.UnLockNum;
            case 4:
                int batteryId = table.UnLockNum / 100;
                int level = table.UnLockNum % 100;
                for (int i = 0; i < batteryMsg.Count; i++)
                {
                    if (batteryId == batteryMsg[i].id)
                    {
                        return batteryMsg[i].level >= level;
                    }
                }
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void Refresh()
    {
        // Reloads the list but keeps startIndex; onRefreshBatteryList then refreshes the equipment
        // views and combat power for that battery.
        Singleton<HttpHelper>.Instance.requestUIDAsync<List<BatteryData>>("InterfaceQpApi/battery/batterylist.aspx", onRefreshBatteryList, MainUI.LoginMsg.dwUserID.ToString());
    }

    /// <summary>
    /// 点击娃
    /// </summary>
    /// <param name="index"></param>
    private void ClickHLItem(int index)
    {
        // The list is fetched again on every selection rather than reusing batteryMsg, so the
        // selected battery always carries fresh server values. The response code is not checked
        // here.
        Singleton<HttpHelper>.Instance.requestUIDAsync<List<BatteryData>>("InterfaceQpApi/battery/batterylist.aspx", delegate(HttpConvert responseData) {
            batteryMsg = (List<BatteryData>)responseData.data;
            curBatteryData = batteryMsg[index];

            getHLValues();
            // The old icon is refreshed before currentIndex moves and the new one after, so the
            // effect follows the selection.
            refreshHLIconEffect(currentIndex);
            currentIndex = index;
            startIndex = index;
            waController.selectedIndex = index;
            refreshHLIconEffect(startIndex);
            // Batteries at lockflag 2 are sent for unlocking on every selection until the server
            // reports a different flag.
            for (int i = 0; i < batteryMsg.Count; i++)
            {
                Debug.Log("clickHLItem, batteryMsg[" + i + "] lockflag: " + batteryMsg[i].lockflag);
                if (batteryMsg[i].lockflag == 2)
                {
                    changeProperty_(batteryMsg[i]);
                }
            }
            // CannonConfig must be loaded before updateHLStatus and updateJinJieData, which read
            // its names, unlock strings and levelMax.
            CannonConfig = LoadTables.GetInstance().GetValue<CannonTable>(curBatteryData.id);
            goWanAn.text = CannonConfig.cannonName + LoadTables.GetInstance().GetValue<Game_StringTable>(296).msg + "：";
            updateHLStatus();
            updateJinJieData();
            updateSkillStatus();
            //请求所有装备
            getLinhuList();
            // Re-clicks the remembered tab so its content is loaded for the new battery. The skill
            // and train tabs need no reload.
            if (hlTrainCompent == HLTrainModule.Equip)
            {
                EquipBtn.onClick.Call();
            }
            else if (hlTrainCompent == HLTrainModule.Equipment)
            {
                EquipmentBtn.onClick.Call();
            }
            else if (hlTrainCompent == HLTrainModule.Talisman)
            {
                TalismanBtn.onClick.Call();
            }
            else if (hlTrainCompent == HLTrainModule.Desc)
            {
                DescBtn.onClick.Call();
            }
            // At guide progress 15 the guide layer is replaced with dialogue 210.
            if (FishingUtility.guideProgress == 15)
            {
                GuideDialogueUI.ClearGuideLayer();
                UIManager.Instance.CloseOrReturnUIForms("GuideDialogueUI");
                UIManager.Instance.ShowUIForms("GuideDialogueUI", 210);
            }
            // Runs last because it reads the fresh batteryMsg. updateSkillStatus runs earlier, so
            // it reads SkillBtn.touchable as set by the previous selection.
            setTabBtnVisible();
        }, MainUI.LoginMsg.dwUserID.ToString());
    }

    private void refreshHLIconEffect(int itemIndex)
    {
        int childIndex = HLIconList.ItemIndexToChildIndex(itemIndex);
        if (childIndex >= 0 && childIndex < HLIconList.numChildren)
        {
            ((HLItemIcon)HLIconList.GetChildAt(childIndex)).refreshEffect();
        }
    }

    //累计娃娃数值到面板
    private void getHLValues()
    {
        // Copies the five combat-power parts into HLNumbers in the order the labels use.
        HLNumbers[0] = curBatteryData.BatteryCE;
        HLNumbers[1] = curBatteryData.FairyCE;
        HLNumbers[2] = curBatteryData.EquipmentCE;
        HLNumbers[3] = curBatteryData.AmuletCE;
        HLNumbers[4] = curBatteryData.ClubSkillCE;
    }

    /// <summary>
    /// 娃娃的信息
    /// </summary>
    void updateHLStatus()
    {
        // Quality and star both 0 use a fixed string; otherwise the level label is the formatted
        // star count tinted by quality.
        _batteryQuality = curBatteryData.GetQuality();
        _batteryStar = curBatteryData.GetStarLevel();
        HLLevel.text = _batteryQuality == 0 && _batteryStar == 0 ? LoadTables.GetInstance().GetValue<Game_StringTable>(315).msg :
            UIUtility.Instance.GetQualityCannonName(_batteryQuality, string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(219).msg, UIUtility.Instance.getChinaeseNum(_batteryStar)), false);

        HLName.text = UIUtility.Instance.GetQualityCannonName(_batteryQuality, CannonConfig.cannonName, true);
        // A battery that is not unlocked shows its unlock requirement unless CannonConfig.unlock
        // is "0".
        if (curBatteryData.lockflag != 1)
        {
            goRequire.visible = CannonConfig.unlock != "0";
            if (CannonConfig.unlock != "0")
            {
                unlock.visible = true;
                contentPane.GetChild("lijijiesuo").visible = false;
                // "Unlock now" stays hidden until this reply arrives. It is shown only when
                // cannonID-3 is a valid index into the returned gift list. Example: cannonID 5
                // needs at least 3 gifts.
                Singleton<HttpHelper>.Instance.requestUIDTime<List<LuckyGiftData>>("InterfaceQpApi/Activity/ActivityFirstChargeNextGear.aspx", delegate (HttpConvert a)
                {
                    if (a.data != null)
                    {
                        contentPane.GetChild("lijijiesuo").visible = false;
                        List<LuckyGiftData> giftList = ((List<LuckyGiftData>)a.data);
                        Debug.Log("设置立即解锁按钮是否可见，cannonID：" + CannonConfig.cannonID);
                        int nextbutton = CannonConfig.cannonID - 3;
                        if (nextbutton >= 0 && nextbutton < giftList.Count)
                        {
                            contentPane.GetChild("lijijiesuo").visible = true;
                        }
                    }

                }, MainUI.LoginMsg.dwUserID.ToString());

                // The requirement reads "battery id,value". The value is split into quality =
                // value/10 rounded up and star = value%10, with 0 meaning 10. Example: 23 gives
                // quality 3, star 3; 30 gives quality 3, star 10.
                string[] tempText = CannonConfig.unlock.Split(new char[] { ',' });
                int tempQuanlity = int.Parse(tempText[1]) % 10 == 0 ? int.Parse(tempText[1]) / 10 : int.Parse(tempText[1]) / 10 + 1;
                int tempStar = int.Parse(tempText[1]) % 10 == 0 ? 10 : int.Parse(tempText[1]) % 10;
                string text = UIUtility.Instance.GetQualityCannonName(tempQuanlity, string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(219).msg, UIUtility.Instance.getChinaeseNum(tempStar)), false);
                conditions3.text = (conditions2.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(305).msg, LoadTables.GetInstance().GetValue<CannonTable>(int.Parse(tempText[0])).cannonName, text, CannonConfig.cannonName));
            }
        }
        else
        {
            unlock.visible = false;
            goRequire.visible = false;
        }
        // The next-battery hint uses the same "id,value" format and the same quality and star
        // split as the unlock requirement.
        conditions.visible = CannonConfig.NextCannon != "0";
        if (CannonConfig.NextCannon != "0")
        {
            string[] tempText = CannonConfig.NextCannon.Split(new char[] { ',' });
            int tempQuanlity = int.Parse(tempText[1]) % 10 == 0 ? int.Parse(tempText[1]) / 10 : int.Parse(tempText[1]) / 10 + 1;
            int tempStar = int.Parse(tempText[1]) % 10 == 0 ? 10 : int.Parse(tempText[1]) % 10;
            string text = UIUtility.Instance.GetQualityCannonName(tempQuanlity, string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(219).msg, UIUtility.Instance.getChinaeseNum(tempStar)), false);
            conditions.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(164).msg, CannonConfig.cannonName, text, LoadTables.GetInstance().GetValue<CannonTable>(int.Parse(tempText[0])).cannonName);
        }
        // The labels are written straight from the new battery's values, and totalNum becomes the
        // base for the next combat-power roll.
        getHLValues();
        for (int i = 0; i < HLNumbers.Count; i++)
        {
            shengminNums[i].text = HLNumbers[i].ToString();
        }
        totalNum = curBatteryData.TotalCE();
        goFight.text = totalNum.ToString();
    }

    //所有娃的装备
    private void OnComplete2(HttpConvert a)
    {
        // The map is rebuilt from the reply; when a BatteryID appears twice the first entry is
        // kept. Ids 1 to 7 missing from the reply get an empty entry, which onHuluClick and
        // updateUseEquipCallback read as having no fairy or talisman.
        fortEquipment.Clear();
        List<FortEquipmentId> list = (List<FortEquipmentId>)a.data;
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (!fortEquipment.ContainsKey(list[i].BatteryID))
                {
                    fortEquipment.Add(list[i].BatteryID, list[i]);
                }
            }
        }
        for (int i = 1; i <= 7; i++)
        {
            if (!fortEquipment.ContainsKey(i))
            {
                fortEquipment.Add(i, new FortEquipmentId());
            }
        }
    }

    /// <summary>
    /// 突破状态 如果处于顶峰状态则显示完成状态
    /// </summary>
    void updateJinJieData()
    {
        // An empty upgrade cost means the battery cannot be trained further, so the upgrade and
        // damage hints are hidden and the train red dot is cleared.
        if (curBatteryData.IsUpgradeConsumeEmpty())
        {
            goUpdate.visible = false;
            GoShangHai.visible = false;
            CheckResource_breach(false);
            goFinished.visible = curBatteryData.lockflag == 1;
        }
        else
        {
            goUpdate.visible = true;
            GoShangHai.visible = true;
            goFinished.visible = false;
            // The damage gain is the configured RewardHurt of the next level minus that of the
            // current one.
            shanghai.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(294).msg, UIUtility.Instance.CannonConfigDic[curBatteryData.id][curBatteryData.level + 1].RewardHurt - UIUtility.Instance.CannonConfigDic[curBatteryData.id][curBatteryData.level].RewardHurt);
            // A breakthrough point is a level divisible by 10 with exp equal to a non-zero
            // totalexp, for example level 20 at 500/500. There the costs come from BreachConsume
            // for stage level/10 instead of the normal training cost.
            if (curBatteryData.level % 10 == 0 && curBatteryData.totalexp == curBatteryData.exp && curBatteryData.totalexp != 0)
            {
                jn_benfu.text = "0";
                int index = 0;
                bool enough = true;
                // Costs at or above the held amount are drawn plainly, and shortfalls in red.
                // enough becomes false at the first shortfall and stays false.
                for (int i = 0; i < curBatteryData.BreachConsume.Count; i++)
                {
                    if (curBatteryData.level / 10 == curBatteryData.BreachConsume[i].BatterStage)
                    {
                        string color = curBatteryData.BreachConsume[i].GiftNOD <= curBatteryData.BreachConsume[i].LeftoverPropNumber ? "{0}/{1}" : "[color=#ff0000]{0}/{1}[/color]";
                        if (index == 0)
                        {
                            jn_wolong.url = string.Format("ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<PropTable>(curBatteryData.BreachConsume[i].GiftID).Pic);
                            jn_numjh.text = string.Format(color, UIUtility.Instance.numToString(curBatteryData.BreachConsume[i].LeftoverPropNumber), UIUtility.Instance.numToString(curBatteryData.BreachConsume[i].GiftNOD));
                        }
                        else if (index == 1)
                        {
                            jn_manta.url = string.Format("ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<PropTable>(curBatteryData.BreachConsume[i].GiftID).Pic);
                            jn_numwx.text = string.Format(color, UIUtility.Instance.numToString(curBatteryData.BreachConsume[i].LeftoverPropNumber), UIUtility.Instance.numToString(curBatteryData.BreachConsume[i].GiftNOD));
                        }
                        else if (index == 2)
                        {
                            jn_doctoe.url = string.Format("ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<PropTable>(curBatteryData.BreachConsume[i].GiftID).Pic);
                            jn_numdan.text = string.Format(color, UIUtility.Instance.numToString(curBatteryData.BreachConsume[i].LeftoverPropNumber), UIUtility.Instance.numToString(curBatteryData.BreachConsume[i].GiftNOD));
                        }
                        if (enough)
                        {
                            enough = curBatteryData.BreachConsume[i].LeftoverPropNumber >= curBatteryData.BreachConsume[i].GiftNOD;
                        }
                        index++;
                    }
                }
                // The book count reads the BreachConsume entry at position level/10-1 (level 20
                // reads entry 1), not one chosen by BatterStage.
                jn_bookNum.text = UIUtility.Instance.numToString(curBatteryData.BreachConsume[(curBatteryData.level / 10) - 1].GiftNOD);
                CheckResource_breach(enough);
            }
            else
            {
                jn_benfu.text = UIUtility.Instance.numToString(curBatteryData.consume.costgold);
                jn_bookNum.text = UIUtility.Instance.numToString(curBatteryData.consume.costprop);
                CheckResource();
            }
        }

        // Quality 0 falls back to the first breakthrough image.
        feisheng_eff.url = string.Format("ui://HLTrainPackage/dengjie{0}", (_batteryQuality == 0 ? 1 : _batteryQuality));
        // Training and breakthrough buttons are greyed at levelMax or while the battery is not
        // unlocked. The click handlers check these greyed flags.
        TrainBtn.grayed = curBatteryData.level == CannonConfig.levelMax || curBatteryData.lockflag != 1;
        train10Btn.grayed = curBatteryData.level == CannonConfig.levelMax || curBatteryData.lockflag != 1;
        feishengBtn.grayed = (curBatteryData.level == CannonConfig.levelMax || curBatteryData.lockflag != 1);
        // At levelMax the bar shows 1/1 (full). With totalexp 0 it shows 0/1 (empty); otherwise it
        // shows exp/totalexp.
        progressBar.value = curBatteryData.level == CannonConfig.levelMax ? 1 : curBatteryData.totalexp != 0 ? curBatteryData.exp : 0;
        progressBar.max = curBatteryData.level == CannonConfig.levelMax ? 1 : curBatteryData.totalexp == 0 ? 1 : curBatteryData.totalexp;
        hllv.visible = _batteryQuality != 0;
        HideHLHG.visible = curBatteryData.lockflag == 0;
        hllv.text = HLLevel.text;
        // These hide conditions leave out the totalexp check. At level 0 with 0/0 exp the training
        // details are hidden while the breakthrough button also stays hidden.
        goFlySucc.visible = !(curBatteryData.level % 10 == 0 && curBatteryData.totalexp == curBatteryData.exp);
        feishengBtn.visible = curBatteryData.level % 10 == 0 && curBatteryData.totalexp == curBatteryData.exp && curBatteryData.totalexp != 0;
        feisheng_arrow.visible = curBatteryData.level % 10 == 0 && curBatteryData.totalexp == curBatteryData.exp && curBatteryData.totalexp != 0;
        goFlyDetail.visible = !(curBatteryData.level % 10 == 0 && curBatteryData.totalexp == curBatteryData.exp);
        hlViewListView.numItems = curBatteryData.level != 0 ? 2 : 0;
    }

    /// <summary>
    /// 更新技能状态
    /// </summary>
    void updateSkillStatus()
    {
        // Only the first active skill is shown, and both passive lists take their counts from
        // bskill.
        SkillTable skill_table = LoadTables.GetInstance().GetValue<SkillTable>(curBatteryData.askill[0].id);
        shenjiCom.GetChild("name").text = skill_table.skillName;
        shenjiCom.GetChild("jn_icon").asCom.GetChild("skillIcon").asCom.GetChild("icon_mask").asCom.GetChild("skillIcon").asLoader.url = ("ui://HuluUi/" + skill_table.skillIcon);
        Dialog_shuxianglist.numItems = curBatteryData.bskill.Count;
        goAskillItem.SetData(SkillReleaseType.Active, 0, curBatteryData.askill[0]);
        goBskillList.numItems = curBatteryData.bskill.Count;

        //判断是否显示红点  技能页签按钮的红点
        if (curBatteryData.askill[0].Consume != null && curBatteryData.askill[0].Consume.costgold != 0 && curBatteryData.askill[0].Consume.costprop != 0
            && curBatteryData.askill[0].lockflag == 1 && MainUI.LoginMsg.lGameGold > curBatteryData.askill[0].Consume.costgold && MainUI.LoginMsg.lGameTS > curBatteryData.askill[0].Consume.costprop &&
             SkillBtn.touchable)
        {
            // Reached when the active skill is unlocked, has non-zero gold and book costs, the
            // player holds strictly more of both, and the skill tab is touchable. The first skill
            // that qualifies sets both skill-tab dots and stops the check.
            contentPane.GetChild("jn1").asCom.GetChild("red").visible = true;
            contentPane.GetChild("jn2").asCom.GetChild("red").visible = true;
            return;
        }
        // A passive skill lights the dot when it has non-zero costs and is either at lockflag 2 or
        // unlocked with strictly more gold and books than it costs. If none qualifies, both dots
        // are cleared.
        for (int i = 0; i < curBatteryData.bskill.Count; i++)
        {
            if (curBatteryData.bskill[i].Consume != null && curBatteryData.bskill[i].Consume.costgold != 0 && curBatteryData.bskill[i].Consume.costprop != 0)
            {
                if (curBatteryData.bskill[i].lockflag == 2 || (curBatteryData.bskill[i].lockflag == 1 &&
                    MainUI.LoginMsg.lGameGold > curBatteryData.bskill[i].Consume.costgold && MainUI.LoginMsg.lGameTS > curBatteryData.bskill[i].Consume.costprop &&
                    SkillBtn.touchable))
                {
                    contentPane.GetChild("jn1").asCom.GetChild("red").visible = true;
                    contentPane.GetChild("jn2").asCom.GetChild("red").visible = true;
                    return;
                }
            }
        }
        contentPane.GetChild("jn1").asCom.GetChild("red").visible = false;
        contentPane.GetChild("jn2").asCom.GetChild("red").visible = false;
    }

    //请求法宝信息
    public void setTalisman()
    {
        // Loads the talisman of the selected battery into the tab content and attaches it to the
        // model. Errors only show the message.
        Singleton<HttpHelper>.Instance.CommonRequestAsync<TalismanData>("InterfaceQpApi/Magic/MagicDetail.aspx", (a) =>
        {
            if (a.code == 0)
            {
                tdata = ((TalismanData)a.data);
                talismanContent.SetData(tdata);
                modelView.LoadTalisman(tdata.AmuletID, tdata.YuanSoulId);
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(a.msg);
            }
        }, new List<string> { "userBatteryId" }, new List<object> { curBatteryData.id }, null, 0u);
    }

    //请求属性表
    public void getProperty()
    {
        // Rows are grouped by Bid, so one battery gets several rows. The lists are rebuilt on
        // every call, which lets an upgrade or unlock refresh them.
        Singleton<HttpHelper>.Instance.CommonRequest<List<PropertyData>>("InterfaceQpApi/battery/property.aspx", (a) =>
        {
            _propertys.Clear();
            List<PropertyData> mPropertyDatas = (List<PropertyData>)a.data;
            for (int i = 0; i < mPropertyDatas.Count; i++)
            {
                if (!_propertys.ContainsKey(mPropertyDatas[i].Bid))
                    _propertys.Add(mPropertyDatas[i].Bid, new List<PropertyData>());
                _propertys[mPropertyDatas[i].Bid].Add(mPropertyDatas[i]);
            }

            // Batteries with no server entries get five empty PropertyData rows so that every id
            // up to 7 can be looked up; ids the server returned are kept.
            for (int i = 1; i <= 7; i++)
            {
                // Server ids are left as returned; only missing ids get placeholders.
                if (_propertys.ContainsKey(i))
                    continue;
                _propertys.Add(i, new List<PropertyData>());
                for (int j = 0; j < 5; j++)
                {
                    _propertys[i].Add(new PropertyData());
                }
            }

            // Keys are looked up as 1 to Count, so this needs the key set to run from 1 without
            // gaps. Each list is sorted by Type ascending.
            for (int i = 1; i <= _propertys.Count; i++)
            {
                _propertys[i].Sort(delegate (PropertyData x, PropertyData y)
                {
                    return x.Type - y.Type;
                });
            }
        }, null, null, null, 0u);
    }

    //显示属性列表
    private void setpropertyShow()
    {
        // The title switches between two strings depending on whether the rows' PA values sum to
        // zero. Each field then shows GetPropertySum for its position, with "%" appended from
        // position 4 on.
        List<PropertyData> tempPropertys = _propertys[curBatteryData.id];
        double total = 0;
        for (int i = 0; i < tempPropertys.Count; i++)
        {
            total += tempPropertys[i].PA;
        }
        goWuliGuangJi.text = total == 0 ? LoadTables.GetInstance().GetValue<Game_StringTable>(342).msg : LoadTables.GetInstance().GetValue<Game_StringTable>(341).msg;
        for (int i = 0; i < shuxiangFShownums.Count; i++)
        {
            if (i > 3)
            {
                shuxiangFShownums[i].text = UIUtility.Instance.GetPropertySum(i, tempPropertys) + "%";
            }
            else
            {
                shuxiangFShownums[i].text = UIUtility.Instance.GetPropertySum(i, tempPropertys).ToString();
            }
        }
    }

    private void getEquipment(int index)
    {
        // Reloads the fairy list. Wearing and upgrading are greyed unless the battery is unlocked.
        RefreshEquipList();
        SuckButton.grayed = !(curBatteryData.lockflag == 1);
        TupoBtn.grayed = !(curBatteryData.lockflag == 1);
    }

    //请求装备信息
    private void getLinhuList()
    {
        // Places the worn items into the four slots. The first type-3 item goes to slot 2 and the
        // second to slot 3; other types go to slot Type-1. equipmentIndex records the 1-based
        // slots used, so worn types 1,3,3 record 1,3,4 and slot 2 (type 2) is cleared. The model
        // reloads afterwards and then calls updateUseEquipCallback.
        Singleton<HttpHelper>.Instance.requestGetUseEquipmentListAsync<List<EquipmentInfo>>("InterfaceQpApi/Equipment/FortEquipment.aspx", (HttpConvert a) =>
        {
            if (a.code == 0)
            {
                equipments = (List<EquipmentInfo>)a.data;
                if (equipments != null)
                {
                    int ringsIndex = 0;
                    List<int> equipmentIndex = new List<int>();
                    for (int i = 0; i < equipments.Count; i++)
                    {
                        if (equipments[i].Type == 3)
                        {
                            if (ringsIndex == 0)
                            {
                                equipmentIndex.Add(3);
                                upEquipCells[2].SetData(i, equipments[i], onEquipment);
                            }
                            else
                            {
                                equipmentIndex.Add(4);
                                upEquipCells[3].SetData(i, equipments[i], onEquipment);
                            }
                            ringsIndex++;
                        }
                        else
                        {
                            equipmentIndex.Add(equipments[i].Type);
                            upEquipCells[equipments[i].Type - 1].SetData(i, equipments[i], onEquipment);
                        }

                    }
                    ringsIndex = 0;
                    for (int i = 0; i < upEquipCells.Count; i++)
                    {
                        if (!equipmentIndex.Contains(i + 1))
                        {
                            upEquipCells[i].SetNull(i);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < upEquipCells.Count; i++)
                    {
                        upEquipCells[i].SetNull(i);
                    }
                }
                modelView.LoadModel(curBatteryData.id, curBatteryData, equipments, default(Vector3), default(Vector3), true, updateUseEquipCallback, false);
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(a.msg);
            }
        }, new string[] { MainUI.LoginMsg.dwUserID.ToString(), curBatteryData.id.ToString() });
    }

    //点击已穿戴的装备
    private void onEquipment(int index)
    {
        // index is the item's position in equipments, given to the slot by getLinhuList. After the
        // tip opens, the view moves to the equipment tab for that item's type.
        if (equipments != null && index < equipments.Count)
        {
            UIManager.Instance.ShowUIForms("EquipmentTips");
            EquipmentTips.Instance.SetData(equipments[index], true);
        }
        equipmentTabGo(equipments[index].Type - 1);
    }

    public void equipmentTabGo(int index)
    {
        // Clicking EquipmentBtn reloads the list for the current exteriorType, and clicking the
        // slot tab then switches exteriorType. Index 3 maps to tab 2, the ring tab.
        hlTrainCompent = HLTrainModule.Equipment;
        EquipmentBtn.FireClick(true);
        int selectedIndex = index == 3 ? 2 : index;
        UIUtility.Instance.ClickButton(exterior.GetChildAt(selectedIndex).asButton);
    }

    public void RefreshEquipList()
    {
        // OnEquipListResponse handles the reply, and it ends by loading the details of the
        // displayed fairy.
        Singleton<HttpHelper>.Instance.CommonRequestAsync<EquipListData>("InterfaceQpApi/battery/FairyList.aspx", OnEquipListResponse, new List<string> { "bid" }, new List<object> { curBatteryData.id }, null, 0u);
    }

    private void requestOneEquipment(int index)
    {
        // Loads the details of the fairy at this index of the sorted list.
        RefreshEquipDetail(equipment[index].RID);
    }

    private void changeProperty_(BatteryData battery)
    {
        // The battery is stored in a field for the callback. A negative code shows the message;
        // any other code opens the unlock panel and reloads properties and the battery list, which
        // re-selects startIndex.
        changeHLBattery = battery;
        Singleton<HttpHelper>.Instance.requestUnlockBattery<BatteryData>("InterfaceQpApi/battery/unlockbattery.aspx", (a) =>
        {
            if (a.code < 0)
            {
                TipsBox.Instance.ShowTipsPanel(a.msg);
                return;
            }
            UIManager.Instance.ShowUIForms("UnlockHLPanel", changeHLBattery);
            getProperty();
            RefreshBatteryList();
        }, new string[] { MainUI.LoginMsg.dwUserID.ToString(), battery.id.ToString() });
    }

    private void tipsHL(int GuideID)
    {
        UIManager.Instance.ShowUIForms("GuideDialogueUI", GuideID);
    }

    private void onUserAttrUpdate(CMD_GP_UserAttrUpdate data)
    {
        // Currencies come from the event data, but the red-dot checks below compare against
        // MainUI.LoginMsg.
        huluBlock.setValue(data.GetGameJH());
        bookBlock.setValue(data.GetGameTS());
        moneyBlock.setValue(data.GetGameGold());

        if (curBatteryData == null)
        {
            return;
        }
        // A null battery means nothing is selected yet, so only the currency blocks change.
        CheckResource();

        // Same rules as updateSkillStatus, except that SkillBtn.touchable is not checked here.
        if (curBatteryData.askill[0].Consume != null && curBatteryData.askill[0].Consume.costgold != 0 && curBatteryData.askill[0].Consume.costprop != 0
            && curBatteryData.askill[0].lockflag == 1 && MainUI.LoginMsg.lGameGold > curBatteryData.askill[0].Consume.costgold && MainUI.LoginMsg.lGameTS > curBatteryData.askill[0].Consume.costprop)
        {
            contentPane.GetChild("jn1").asCom.GetChild("red").visible = true;
            contentPane.GetChild("jn2").asCom.GetChild("red").visible = true;
            return;
        }
        for (int i = 0; i < curBatteryData.bskill.Count; i++)
        {
            if (curBatteryData.bskill[i].Consume != null && curBatteryData.bskill[i].Consume.costgold != 0 && curBatteryData.bskill[i].Consume.costprop != 0)
            {
                if (curBatteryData.bskill[i].lockflag == 2
                    || (curBatteryData.bskill[i].lockflag == 1 && MainUI.LoginMsg.lGameGold > curBatteryData.bskill[i].Consume.costgold && MainUI.LoginMsg.lGameTS > curBatteryData.bskill[i].Consume.costprop))
                {
                    contentPane.GetChild("jn1").asCom.GetChild("red").visible = true;
                    contentPane.GetChild("jn2").asCom.GetChild("red").visible = true;
                    return;
                }
            }
        }
        contentPane.GetChild("jn1").asCom.GetChild("red").visible = false;
        contentPane.GetChild("jn2").asCom.GetChild("red").visible = false;
    }

    /// <summary>
    /// 洪流点击练习按钮的调用
    /// </summary>
    void OnDebugBtnClick()
    {
        // At guide progress 100 the button only plays the effect and opens dialogue 950; no
        // training request is sent.
        if (FishingUtility.guideProgress == 100)
        {
            ShowSuccessEffect();
            GuideDialogueUI.ClearGuideLayer();
            UIManager.Instance.ShowUIForms("GuideDialogueUI", 950);
            return;
        }

        if (curBatteryData.lockflag != 1 || TrainBtn.grayed) return;
        ZhuJinweiAnimation(false);
    }

    void On10DebugBtnClick()
    {
        // Ten-times training has the same guards as single training but no guide branch.
        if (curBatteryData.lockflag != 1 || train10Btn.grayed) return;
        ZhuJinweiAnimation(true);
    }

    void ZhuJinweiAnimation(bool isTenTimes)
    {
        // Ten-times training multiplies both costs by 10. Example: costprop 20 and costgold 100
        // need 200 and 1000. A shortfall opens the get-way panel for the missing item and sends
        // nothing.
        int trainTimes = isTenTimes ? curBatteryData.consume.costprop * 10 : curBatteryData.consume.costprop;
        int needGold = isTenTimes ? curBatteryData.consume.costgold * 10 : curBatteryData.consume.costgold;
        if (MainUI.LoginMsg.lGameJH < trainTimes)// 如果双修灵丹不足
        {
            UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(5).GetChannel, 5, 237, string.Empty);
            return;
        }

        if (MainUI.LoginMsg.lGameGold < needGold) // 如果御雷丹不足
        {
            UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(1).GetChannel, 1, 234, string.Empty);
            return;
        }
        
        // A click less than one second after the last request is ignored. The request sends
        // upropid and the boolean as "True" or "False".
        if ((DateTime.Now - lastClickTime).TotalSeconds >= 1d)
        {
            lastClickTime = DateTime.Now;
            //发送升级请求
            Singleton<HttpHelper>.Instance.requestUpgradeBatteryAsync<BatteryUpgradeData>("InterfaceQpApi/battery/upgradebattery.aspx", successResponse, new string[] { MainUI.LoginMsg.dwUserID.ToString(), curBatteryData.upropid.ToString(), isTenTimes.ToString() });
        }
    }

    /// <summary>
    /// 洪流升级回调
    /// </summary>
    void successResponse(HttpConvert a)
    {
        // A null reply is ignored. Codes 101002 and 101003 open get-way panels, and other errors
        // show the message.
        if (a == null)
        {
            return;
        }
        if (a.code != 0)
        {
            if (a.code == 101002)
            {
                // 如果双修丹不足
                UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(5).GetChannel, 5, 237, string.Empty);
                return;
            }
            if (a.code == 101003)
            {
                // 如果御雷丹数量不足
                UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(1).GetChannel, 1, 234, string.Empty);
                return;
            }
            TipsBox.Instance.ShowTipsPanel(a.msg);
            return;
        }
        //播放升级特效
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_hulu_peiyang", upgradeEffect, new Vector3(-193.59f, -144.65f, 1000), new Vector3(50f, 50f, 50f), new Vector3(0, 180, 0), false, false);

        // A level-up reloads the battery list and properties and plays the level-up effect.
        // Otherwise only exp changes, and the bar is updated locally.
        BatteryUpgradeData temp = (BatteryUpgradeData)a.data;
        if (temp.IsUpgrade)
        {
            //刷新数据
            RefreshBatteryList();
            //更新属性
            getProperty();
            //播放动画
            ShowSuccessEffect();
        }
        else
        {
            // curBatteryData is changed here so the breakthrough check below sees the new exp.
            curBatteryData.exp = temp.CurrExp;

            // Reaching a breakthrough point changes which costs and buttons apply, so the whole
            // list is reloaded instead of patching the view.
            if (curBatteryData.level % 10 == 0 && curBatteryData.totalexp == curBatteryData.exp && curBatteryData.totalexp != 0)
            {
                RefreshBatteryList();
            }
            else
            {
                progressBar.value = temp.CurrExp;
                goFlySucc.visible = !(curBatteryData.level % 10 == 0 && curBatteryData.totalexp == curBatteryData.exp);
                feishengBtn.visible = curBatteryData.level % 10 == 0 && curBatteryData.totalexp == curBatteryData.exp && curBatteryData.totalexp != 0;
                feisheng_arrow.visible = curBatteryData.level % 10 == 0 && curBatteryData.totalexp == curBatteryData.exp && curBatteryData.totalexp != 0;
                goFlyDetail.visible = !(curBatteryData.level % 10 == 0 && curBatteryData.totalexp == curBatteryData.exp);
                hlViewListView.numItems = curBatteryData.level != 0 ? 2 : 0;
                CheckResource();
            }
        }
        exps.AddRange(temp.GetExps);
        //延迟升级动画显示
        Timers.inst.AddUpdate(PlaySuccessAnim);
    }

    /// <summary>
    /// 升级判断
    /// </summary>
    void CheckResource()
    {
        // No red dot when nothing is left to train. Otherwise gold must be at least costgold and
        // the other currency strictly more than costprop. Example: costprop 20 with 20 held gives
        // false.
        bool enough = curBatteryData.IsUpgradeConsumeEmpty() ? false : MainUI.LoginMsg.lGameGold >= curBatteryData.consume.costgold && MainUI.LoginMsg.lGameJH > curBatteryData.consume.costprop;
        CheckResource_breach(enough);
    }

    /// <summary>
    /// 培养页签红点
    /// </summary>
    void CheckResource_breach(bool enough)
    {
        // Sets the red dots on both training tab buttons.
        contentPane.GetChild("py1").asCom.GetChild("red").visible = enough;
        contentPane.GetChild("py2").asCom.GetChild("red").visible = enough;
    }

    /// <summary>
    /// 播放成功动画
    /// </summary>
    void PlaySuccessAnim(object param)
    {
        // Added with AddUpdate, so it removes itself on the first frame and runs once per training
        // reply.
        Timers.inst.Remove(PlaySuccessAnim);
        success.visible = true;
        success.GetTransition("t0").Play(delegate () { exps.RemoveAt(0); success.visible = false; });
    }

    /// <summary>
    /// 检测并刷新娃列表
    /// </summary>
    public void RefreshBatteryList()
    {
        // updateHLBattery handles the reply and finishes by selecting startIndex again.
        Singleton<HttpHelper>.Instance.requestUIDAsync<List<BatteryData>>("InterfaceQpApi/battery/batterylist.aspx", updateHLBattery, MainUI.LoginMsg.dwUserID.ToString());
    }

    private void updateHLBattery(HttpConvert res)
    {
        // The response code is not checked. nextUnlockHLItemIndex is recomputed before the unlock
        // flags.
        batteryMsg = (List<BatteryData>)res.data;
        for (int i = 0; i < batteryMsg.Count; i++)
        {
            if (batteryMsg[i].lockflag == 0)
            {
                nextUnlockHLItemIndex = i;
                break;
            }
        }

        // Unlock triggers of type 2 are set from a battery's lockflag, and type 3 from total
        // combat power across all batteries. Missing entries are first added as false. Type 2
        // keeps its old value when the battery id is not in the list.
        for (int i = 0; i < UIUtility.Instance.triggerUnlockTable.Count; i++)
        {
            if (UIUtility.Instance.triggerUnlockTable[i].UnLockType == 2)
            {
                if (!MainUI.Instance.PassGroupId.ContainsKey(UIUtility.Instance.triggerUnlockTable[i].ID))
                {
                    MainUI.Instance.PassGroupId.Add(UIUtility.Instance.triggerUnlockTable[i].ID, false);
                }

                for (int k = 0; k < batteryMsg.Count; k++)
                {
                    if (batteryMsg[k].id == UIUtility.Instance.triggerUnlockTable[i].UnLockNum)
                    {
                        MainUI.Instance.PassGroupId[UIUtility.Instance.triggerUnlockTable[i].ID] = batteryMsg[k].lockflag == 1;
                        break;
                    }
                }
            }

            if (UIUtility.Instance.triggerUnlockTable[i].UnLockType == 3)
            {
                if (!MainUI.Instance.PassGroupId.ContainsKey(UIUtility.Instance.triggerUnlockTable[i].ID))
                {
                    MainUI.Instance.PassGroupId.Add(UIUtility.Instance.triggerUnlockTable[i].ID, false);
                }
                int CE = 0;
                for (int j = 0; j < batteryMsg.Count; j++)
                {
                    CE += batteryMsg[j].TotalCE();
                }
                MainUI.Instance.PassGroupId[UIUtility.Instance.triggerUnlockTable[i].ID] = CE >= UIUtility.Instance.triggerUnlockTable[i].UnLockNum;
            }
        }

        // RefreshVirtualList redraws the visible icons with the new data, and ClickHLItem then
        // refreshes every section.
        HLIconList.RefreshVirtualList();
        ClickHLItem(startIndex);
    }

    //添加一次战力变化
    private void AddFightChange(params long[] values)
    {
        // Only one per-frame timer runs at a time; it drains this queue.
        currentChange.Add(values);
        if (!Timers.inst.Exists(updateShuxingHotfixCallBack))
        {
            Timers.inst.AddUpdate(updateShuxingHotfixCallBack);
        }
    }

    //**更换娃数值
    void updateShuxingHotfixCallBack(object param)
    {
        // Handles one change per run: it waits while a roll is playing and stops its own timer
        // when the queue is empty.
        if (hideshuxing)
        {
            return;
        }
        if (currentChange.Count <= 0)
        {
            Timers.inst.Remove(updateShuxingHotfixCallBack);
            return;
        }
        // Each differing part either pops up "+difference" or, when it fell, updates its label at
        // once. Example: fairy 1000 to 1200 shows "+200". HLNumbers takes the new values right
        // away.
        hideshuxing = true;
        long[] temphls = currentChange[0];
        for (int i = 0; i < HLNumbers.Count; i++)
        {
            if (HLNumbers[i] != temphls[i])
            {
                if (temphls[i] > HLNumbers[i])
                {
                    int numIndex = i;
                    moneynums[i].GetChild("addnum").text = "+" + (temphls[i] - HLNumbers[i]);
                    moneynums[i].visible = true;
                    moneynums[i].GetTransition("t0").Play(delegate () { moneynums[numIndex].visible = false; });
                }
                else
                {
                    shengminNums[i].text = temphls[i].ToString();
                }
                HLNumbers[i] = temphls[i];
            }
        }

        // After 0.5 seconds the labels are written and the total starts rolling toward temphls[5].
        Timers.inst.Add(0.5f, 0, showFightNumbers, temphls[5]);
    }

    void showFightNumbers(object param)
    {
        // The timer was added with repeat 0, so this method removes itself to run only once.
        for (int i = 0; i < HLNumbers.Count; i++)
        {
            shengminNums[i].text = HLNumbers[i].ToString();
        }
        displayFight = totalNum;
        Timers.inst.Add(0.05f, 0, rollFightNumber, param);
        Timers.inst.Remove(showFightNumbers);
    }

    void rollFightNumber(object param)
    {
        long target = (long)param;
        if (displayFight < target)
        {
            // Each 0.05-second tick adds ceil(target/15). Example: target 3000 steps 200, so a
            // roll from 2000 finishes in 5 ticks. A target below the shown value is written at
            // once. When the roll ends the queue entry is removed and the next change may start.
            displayFight += Mathf.CeilToInt(target / 15f);
            goFight.text = displayFight.ToString();
        }
        else
        {
            goFight.text = param.ToString();
            totalNum = target;
            currentChange.RemoveAt(0);
            hideshuxing = false;
            Timers.inst.Remove(rollFightNumber);
        }
    }

    //请求灵葫详情
    public void RefreshEquipDetail(int rid)
    {
        // Fills the fairy panel. The name and icon come from equipment[display_index], so
        // display_index must point at the fairy whose rid is requested.
        Singleton<HttpHelper>.Instance.requestGetEquipDatailAsync<EquipDetailsData>("InterfaceQpApi/battery/FairyInfo.aspx", delegate (HttpConvert a)
        {
            if (a.code == 0)
            {
                hll = (EquipDetailsData)a.data;
                goLHFight.text = hll.Hurt.ToString();
                PropTable pt = LoadTables.GetInstance().GetValue<PropTable>(equipment[display_index].PropID);
                hello.text = UIUtility.Instance.SetEquipNameColor(hll.Quality, pt.PropName);
                LinhuIcon.url = "ui://HuluUi/" + pt.Pic;
                LHBox.url = "ui://BagPackage/pz_box" + hll.Quality;
                ChosenStar.numItems = hll.StarLevel;
                // StarLevel 5 is treated as the top: the fixed string is shown, the cost becomes "
                // -" and the button is greyed. At Levels 10 the texts switch to the alternate
                // strings.
                HLVelue.text = (hll.StarLevel != 5) ? string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(39).msg, hll.Levels) : LoadTables.GetInstance().GetValue<Game_StringTable>(293).msg;
                needMatieral.text = hll.Levels == 10 ? LoadTables.GetInstance().GetValue<Game_StringTable>(287).msg : LoadTables.GetInstance().GetValue<Game_StringTable>(286).msg;
                // 需要消耗的信息
                if (hll.ConsumeID != 0)
                {
                    jn_icon.url = "ui://HuluUi/" + LoadTables.GetInstance().GetValue<PropTable>(hll.ConsumeID).Pic;
                }
                // The fairy tab red dots are lit when the required amount is at most the held
                // amount.
                contentPane.GetChild("lh1").asCom.GetChild("red").visible = hll.Consume <= hll.SumConsume;
                contentPane.GetChild("lh2").asCom.GetChild("red").visible = hll.Consume <= hll.SumConsume;
                string color = hll.Consume <= hll.SumConsume ? "{0}/{1}" : "[color=#ff0000]{0}/{1}[/color]";
                needBook.text = hll.StarLevel != 5 ? string.Format(color, hll.SumConsume, hll.Consume) : " -";
                TupoBtn.title = (hll.StarLevel == 5) ? LoadTables.GetInstance().GetValue<Game_StringTable>(293).msg
                    : (hll.Levels == 10 ? LoadTables.GetInstance().GetValue<Game_StringTable>(288).msg : LoadTables.GetInstance().GetValue<Game_StringTable>(38).msg);
                TupoBtn.grayed = hll.StarLevel == 5;
                // Values start at "0" so a missing key shows 0. ENumber/100 is rounded to two
                // places and shown as a percentage; for example 1234 shows "12.34%".
                needLiankongs[0].text = "0";
                needLiankongs[1].text = "0";
                for (int i = 0; i < hll.Attr.ThisAttr.Count; i++)
                {
                    if (hll.Attr.ThisAttr[i].EKey == "Crit")//暴击
                    {
                        needLiankongs[0].text = Math.Round((double)(hll.Attr.ThisAttr[i].ENumber / 100f), 2) + "%";
                    }
                    else if (hll.Attr.ThisAttr[i].EKey == "Blow")//重击
                    {
                        needLiankongs[1].text = Math.Round((double)(hll.Attr.ThisAttr[i].ENumber / 100f), 2) + "%";
                    }
                }
                needTiaobos[0].text = "0";
                needTiaobos[1].text = "0";
                for (int i = 0; i < hll.Attr.NextAttr.Count; i++)
                {
                    if (hll.Attr.NextAttr[i].EKey == "Crit")//暴击
                    {
                        needTiaobos[0].text = Math.Round((double)(hll.Attr.NextAttr[i].ENumber / 100f), 2) + "%";
                    }
                    else if (hll.Attr.NextAttr[i].EKey == "Blow")//重击
                    {
                        needTiaobos[1].text = Math.Round((double)(hll.Attr.NextAttr[i].ENumber / 100f), 2) + "%";
                    }

                }
                needAdditionals[0].text = "0";
                needAdditionals[1].text = "0";

                for (int i = 0; i < hll.Attr.AdditionalAttr.Count; i++)
                {
                    if (hll.Attr.AdditionalAttr[i].EKey == "Deadly")//必杀
                    {
                        needAdditionals[0].text = Math.Round((double)(hll.Attr.AdditionalAttr[i].ENumber / 100f), 2) + "%";
                    }
                    else if (hll.Attr.AdditionalAttr[i].EKey == "Knowing")//会心
                    {
                        needAdditionals[1].text = Math.Round((double)(hll.Attr.AdditionalAttr[i].ENumber / 100f), 2) + "%";
                    }
                }
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(a.msg);
            }
        }, true, new string[] { MainUI.LoginMsg.dwUserID.ToString(), rid.ToString() });
    }

    //突破按钮点击事件
    void JinjieButtonClick()
    {
        // Reads hll from the last detail reply. A greyed button, or a title equal to the max
        // string, stops here.
        if (TupoBtn.grayed)
        {
            return;
        }
        if (TupoBtn.title == LoadTables.GetInstance().GetValue<Game_StringTable>(293).msg)
        {
            return;
        }
        // When held material falls short, Levels 10 opens the get-way panel for prop 20002 and
        // other levels for prop 10. No request is sent.
        if (hll.Consume > hll.SumConsume)
        {
            if (hll.Levels == 10)
            {
                UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(20002).GetChannel, 20002, 298, string.Empty);
                return;
            }
            UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(10).GetChannel, 10, 297, string.Empty);
            return;
        }
        // On success the star-up effect plays, and the fairy list and combat power reload.
        Singleton<HttpHelper>.Instance.requestGetEquipDatail<string>("InterfaceQpApi/battery/FairyStarLevelUpgrade.aspx", (a) =>
        {
            if (a.code == 0)
            {
                setSkillUp();
                getEquipment(startIndex);
                RefreshHLFight();
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(a.msg);
            }
        }, true, new string[] { MainUI.LoginMsg.dwUserID.ToString(), equipment[display_index].RID.ToString() });
    }

    //秘法按钮点击事件
    void ResloveLinhu()
    {
        UIManager.Instance.ShowUIForms("ResolvePanel");
    }

    // 秘法请求网络
    public void Resolve(string ids)
    {
        // ids is passed through as given together with the battery id. The single reward gift is
        // shown and the fairy list reloads. An empty error message shows nothing.
        Singleton<HttpHelper>.Instance.requestOneKeyResolveEquip<SendFriendMoneyData>("InterfaceQpApi/battery/FairyRelease.aspx", (a) =>
        {
            if (a.code == 0)
            {
                SendFriendMoneyData temp = (SendFriendMoneyData)a.data;
                List<Gift> gifts = new List<Gift>();
                gifts.Add(temp.Gift);
                //打开秘法结果页面
                UIManager.Instance.ShowUIForms("ReceiveRewardPanel", gifts);
                RefreshEquipList();
            }
            else if (a.msg != string.Empty)
            {
                TipsBox.Instance.ShowTipsBox(a.msg);
            }
        }, new string[] { MainUI.LoginMsg.dwUserID.ToString(), ids, curBatteryData.id.ToString() });
    }

    //装备灵葫
    public void UseEquip()
    {
        // The button is greyed for locked batteries.
        if (SuckButton.grayed)  
        {
            return;
        }
        // On success the displayed fairy becomes the worn one and the list and combat power
        // reload. The reply message is shown in every case.
        Singleton<HttpHelper>.Instance.requestGetEquipDatailAsync<string>("InterfaceQpApi/battery/FairyUse.aspx", delegate (HttpConvert a)
        {
            if (a.code == 0)
            {
                CurUseEquipID = equipment[display_index].RID;
                RefreshEquipList();
                RefreshHLFight();
            }
            TipsBox.Instance.ShowTipsBox(a.msg);
        }, true, new string[] { MainUI.LoginMsg.dwUserID.ToString(), equipment[display_index].RID.ToString() });
    }

    /// <summary>
    /// 洪流战斗力补全
    /// </summary>
    private void updateHLFight()
    {
        // Sends the worn fairy id (0 when none) and stores the returned parts on curBatteryData as
        // ints.
        Debug.Log("--->>> RefreshFightValue curBatteryData.id: " + curBatteryData.id + " ,fid(fairyID): " + CurUseEquipID);
        if (CurUseEquipID == 0)
        {
            Debug.Log("<color=#FF0000>灵葫ID 为0</color>");
        }
        Singleton<HttpHelper>.Instance.requestGetFightAsync<EquipFightData>("InterfaceQpApi/battery/FairyCombatCapabilityInfo.aspx", delegate (HttpConvert a)
        {
            if (a.code == 0)
            {
                EquipFightData data = (EquipFightData)a.data;
                curBatteryData.FairyCE = (int)data.FairyHurt;
                curBatteryData.EquipmentCE = (int)data.EquipmentCE;
                curBatteryData.BatteryCE = (int)data.FCBattery;
                curBatteryData.AmuletCE = (int)data.AmuletCE;
                curBatteryData.ClubSkillCE = (int)data.ClubSkillCE;
                for (int i = 0; i < UIUtility.Instance.triggerUnlockTable.Count; i++)
                {
                    if (UIUtility.Instance.triggerUnlockTable[i].UnLockType == 3)
                    {
                        if (!MainUI.Instance.PassGroupId.ContainsKey(UIUtility.Instance.triggerUnlockTable[i].ID))
                        {
                            MainUI.Instance.PassGroupId.Add(UIUtility.Instance.triggerUnlockTable[i].ID, false);
                        }
                        int CE = 0;
                        for (int j = 0; j < batteryMsg.Count; j++)
                        {
                            CE += batteryMsg[j].TotalCE();
                        }
                        MainUI.Instance.PassGroupId[UIUtility.Instance.triggerUnlockTable[i].ID] = CE >= UIUtility.Instance.triggerUnlockTable[i].UnLockNum;
                    }
                }
                // The total is forced to 0 at level 0. The change enters the queue animated by
                // updateShuxingHotfixCallBack, and the CE unlock flags are refreshed first.
                AddFightChange(new long[] { data.FCBattery, data.FairyHurt, data.EquipmentCE, data.AmuletCE, data.ClubSkillCE, curBatteryData.level == 0 ? 0L : data.TotalCE() });
            }
        },
        new string[] { MainUI.LoginMsg.dwUserID.ToString(), curBatteryData.id.ToString(), CurUseEquipID.ToString() });
    }

    public override void ExeGuideDialogue(int GuideID)
    {
        // A dialogue that names a component replaces the guide layer with one pointing at that
        // child.
        base.ExeGuideDialogue(GuideID);
        GuideDialogueTable dialogue = LoadTables.GetInstance().GetValue<GuideDialogueTable>(GuideID);
        if (dialogue.componentName.Count > 0)
        {
            GObject Guide_tips_btn = FishingUtility.GetFGuiChild(contentPane, dialogue.componentName);
            GuideDialogueUI.ClearGuideLayer();
            GuideDialogueUI.LoadGuideLayer(Guide_tips_btn, dialogue);
        }
    }

    //根据引导进度显示引导
    private void CheckGuide()
    {
        // Maps guide progress values to dialogue ids; other values show nothing.
        if (FishingUtility.guideProgress == 5 || FishingUtility.guideProgress == 10)
        {
            UIManager.Instance.ShowUIForms("GuideDialogueUI", 200);
        }
        else if (FishingUtility.guideProgress == 15)
        {
            ShowGuideLayer(201);
        }
        else if (FishingUtility.guideProgress == 20)
        {
            ShowGuideLayer(210);
        }
        else if (FishingUtility.guideProgress == 30)
        {
            ShowGuideLayer(221);
        }
        else if (FishingUtility.guideProgress == 80)
        {
            UIManager.Instance.ShowUIForms("GuideDialogueUI", 900);
        }
        else if (FishingUtility.guideProgress == 100)
        {
            UIManager.Instance.ShowUIForms("GuideDialogueUI", 951);
        }
    }

    private void ShowGuideLayer(int GuideID)
    {
        // Unlike ExeGuideDialogue, this does not check whether componentName is empty.
        GuideDialogueTable dialogue = LoadTables.GetInstance().GetValue<GuideDialogueTable>(GuideID);
        GObject Guide_tips_btn = FishingUtility.GetFGuiChild(contentPane, dialogue.componentName);
        GuideDialogueUI.ClearGuideLayer();
        GuideDialogueUI.LoadGuideLayer(Guide_tips_btn, dialogue);
    }

    /// <summary>
    /// 选择不同光环，展示具体信息
    /// </summary>
    /// <param name="index"></param>
    /// <param name="type"></param>
    private void setHLSKill(int index, SkillReleaseType type)
    {
        // Passive indices are mirrored: 1 becomes 4, 5 becomes 0.
        if (type == SkillReleaseType.Passive)
        {
            index = 5 - index;
        }
        currentSkinIndex = index;
    }

    public void Ondoll(int index, GObject obj)
    {
        // Passive skill items render bskill at the same index.
        SkillItem item = obj as SkillItem;
        item.SetData(SkillReleaseType.Passive, index, curBatteryData.bskill[index] );
    }

    public void OndShuxiang(int index, GObject obj)
    {
        // Shows the name and icon of the passive skill at this index.
        SkillTable skill_table = LoadTables.GetInstance().GetValue<SkillTable>(curBatteryData.bskill[index].id);
        obj.asCom.GetChild("name").text = skill_table.skillName;
        obj.asCom.GetChild("jn_icon").asCom.GetChild("skillIcon").asCom.GetChild("icon_mask").asCom.GetChild("skillIcon").asLoader.url = ("ui://HuluUi/" + skill_table.skillIcon);
    }

    //播放突破成功显示
    public void setSkillUp()
    {
        // The transition hides the panel again when it ends.
        shengjiCom.visible = true;
        shengjiCom.GetTransition("t0").Play(delegate () { shengjiCom.visible = false; });
    }

    void ToggleLeft()
    {
        // Wraps from the first battery to the last. Example: with 7 batteries, index 0 goes to 6.
        if (startIndex - 1 >= 0)
        {
            startIndex--;
        }
        else
        {
            startIndex = batteryMsg.Count - 1;
        }
        HLIconList.ScrollToView(startIndex);
        ClickHLItem(startIndex);
    }

    void ToggleRight()
    {
        // Wraps from the last battery back to index 0.
        if (startIndex + 1 < batteryMsg.Count)
        {
            startIndex++;
        }
        else
        {
            startIndex = 0;
        }
        HLIconList.ScrollToView(startIndex);
        ClickHLItem(startIndex);
    }

    //播放升级的音效和特效
    void ShowSuccessEffect()
    {
        // Plays the upgrade sound, the model's level-up animation and a text effect together.
        AudioManager.Instance.PlayEffect("Upgrade", false);
        modelView.playAnim(string.Empty, "ui_Leveup", string.Empty, true, true);
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_leveup_text", textEffect, new Vector3(67f, 0f, 1000f), new Vector3(45f, 45f, 45f), new Vector3(0f, 180f, 0f), false, false);
    }

    public int UesEquipId
    {
        // RID of the last clicked fairy.
        get { return useEquipId; }
    }

    public int CurUseEquipID
    {
        // Setting the value also writes a debug log line.
        get { return curUseEquipID; }
        set
        {
            Debug.Log("set CurUseEquipID value: " + value);
            curUseEquipID = value;
        }
    }

    protected override void OnHide()
    {
        // Removes the form and stops the scheduled callbacks. hideshuxing is reset so a later
        // display can animate changes again.
        UIManager.Instance.RemoveUIForm("HLTrain");
        Timers.inst.Remove(playModelAnim);
        Timers.inst.Remove(updateShuxingHotfixCallBack);
        Timers.inst.Remove(PlaySuccessAnim);
        hideshuxing = false;
        exps.Clear();
        success.visible = false;
        GreatSuccess.visible = false;
        shengjiCom.visible = false;
    }

    private void close()
    {
        // Closing at guide progress 30 moves the guide to 40; at 140 the guide layer is cleared.
        if (FishingUtility.guideProgress == 30)
        {
            FishingUtility.guideProgress = 40;
        }
        else if (FishingUtility.guideProgress == 140)
        {
            GuideDialogueUI.ClearGuideLayer();
        }
        UIManager.Instance.CloseOrReturnUIForms("HLTrain");
    }

    /// <summary>
    /// 锻造界面
    /// </summary>
    void OnDuanzaoClick()
    {
        // Opened from EquipmentPanel, the button closes this form to return there; otherwise it
        // opens EquipmentPanel.
        if (LastForm.ContainsKey("EquipmentPanel"))
        {
            close();
        }
        else
        {
            UIManager.Instance.ShowUIForms("EquipmentPanel");
        }
    }

    //立即解锁
    void OnUnlockNowClick()
    {
        // The first locked battery opens FirstPay with id-3. Other batteries jump to a target
        // offset from the battery id.
        if (startIndex == nextUnlockHLItemIndex)
        {
            UIManager.Instance.ShowUIForms("FirstPay", curBatteryData.id - 3);
        }
        else
        {
            UIUtility.Instance.Go(3 + curBatteryData.id, 0);
        }
    }

    void onHuluClick()
    {
        // The fairy tab opens only if the battery has a fairy recorded in fortEquipment.
        if (fortEquipment[curBatteryData.id].DFID != 0)
        {
            hlTrainCompent = HLTrainModule.Equip;
            UIUtility.Instance.ClickButton(EquipBtn);
        }
    }

    void onTalismanClick()
    {
        // Records the talisman tab and clicks it, which loads its data.
        hlTrainCompent = HLTrainModule.Talisman;
        UIUtility.Instance.ClickButton(TalismanBtn);
    }

    void OnClickSaima()
    {
        int targetId = 0;
        // Battery ids 1 to 7 map to 930001 + 4*(id-1). Example: id 3 gives 930009. Other ids send
        // 0.
        switch (curBatteryData.id)
        {
            case 1:
                targetId = 930001;
                break;
            case 2:
                targetId = 930005;
                break;
            case 3:
                targetId = 930009;
                break;
            case 4:
                targetId = 930013;
                break;
            case 5:
                targetId = 930017;
                break;
            case 6:
                targetId = 930021;
                break;
            case 7:
                targetId = 930025;
                break;
        }
        UIUtility.Instance.Go(30, targetId);
    }

    void onScroll()
    {
        // Lists under 10 items keep the arrow hidden as set in OnEquipListResponse.
        if (equipment != null && equipment.Count >= 10)
        {
            downIcon.visible = LinhuList.scrollPane.percY == 0;
        }
    }

    void onEquipmentClick()
    {
        // Clicks the slot tab for the current exteriorType, which reloads that equipment list.
        hlTrainCompent = HLTrainModule.Equipment;
        UIUtility.Instance.ClickButton(exterior.GetChildAt(exteriorType - 1).asButton);
    }

    void onEquipClick()
    {
        // Records the fairy tab and loads the fairy list.
        hlTrainCompent = HLTrainModule.Equip;
        getEquipment(startIndex);
    }

    void onTalismanTabClick()
    {
        // Records the talisman tab and requests its data.
        hlTrainCompent = HLTrainModule.Talisman;
        setTalisman();
    }

    void onDescTabClick()
    {
        hlTrainCompent = HLTrainModule.Desc;
        // The property view is filled only when _propertys holds exactly 7 batteries and one is
        // selected.
        if (_propertys != null && _propertys.Count == 7 && curBatteryData != null)
        {
            setpropertyShow();
        }
    }

    void onSkillClick()
    {
        // Skill and train tabs only record the choice; their content comes from the battery
        // refresh.
        hlTrainCompent = HLTrainModule.Skill;
    }

    void onTrainClick()
    {
        hlTrainCompent = HLTrainModule.Train;
    }

    //点击灵葫
    private void onLhItemclick(int index)
    {
        // Stores the clicked fairy's RID so the sort in OnEquipListResponse can find it again,
        // then loads its details.
        display_index = index;
        useEquipId = equipment[display_index].RID;
        requestOneEquipment(index);
    }

    /// <summary>
    /// 比对和优先级排队
    /// </summary>
    /// <param name="objX"></param>
    /// <param name="objY"></param>
    /// <returns></returns>
    private static int Compare(EquipData objX, EquipData objY)
    {
        // Orders by UseStatus, then Quality, Star and Level, each descending. Example: two fairies
        // with the same UseStatus and Quality place star 4 before star 3.
        if (objX.UseStatus == objY.UseStatus)
        {
            if (objX.Quality == objY.Quality)
            {
                if (objX.Star == objY.Star)
                    return objY.Level - objX.Level;
                return objY.Star - objX.Star;
            }
            return objY.Quality - objX.Quality;
        }
        return objY.UseStatus - objX.UseStatus;
    }

    private void onRefreshBatteryList(HttpConvert a)
    {
        // Reuses startIndex against the new list. The equipment views, worn items and combat power
        // are reloaded, and markJump makes the next equipment list select the item stored in
        // money.
        batteryMsg = (List<BatteryData>)a.data;
        Debug.Log("<color=#FF0000>curItemIndex: </color>" + startIndex);
        curBatteryData = batteryMsg[startIndex];
        getHLValues();
        getChangetEquipmentList();
        getLinhuList();
        markJump();
        RefreshHLFight();
    }

    /// <summary>
    /// 洪流穿上装备后的特效
    /// </summary>
    private void updateUseEquipCallback()
    {
        // Called after the model loads. It attaches the battery's fairy and talisman when
        // fortEquipment has non-zero ids for them.
        if (fortEquipment[curBatteryData.id].DFID != 0)
        {
            modelView.LoadEquip(fortEquipment[curBatteryData.id].DFID);
        }
        if (fortEquipment[curBatteryData.id].MagicId != 0)
        {
            modelView.LoadTalisman(fortEquipment[curBatteryData.id].MagicId, fortEquipment[curBatteryData.id].YuanSoulId);
        }
    }

}
