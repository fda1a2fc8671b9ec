/*
 * Builds and starts the fishing battle screen, and holds the fields shared by the rest of the
 * form. OnInit does the one-time setup. It finds the scene roots for bullets, effects, fish sounds
 * and the background, then creates the content pane from the UI package. It caches the pane's
 * children into fields and builds one FishCannon per seat from the paired pao and paokou
 * components. Last, it binds click handlers and hides most widgets. OnShown runs each time the
 * form appears: it frees unused assets, closes the lobby forms, starts the HTTP requests and hides
 * all four cannons. It then sends the client-ready messages once per finished logon. The form
 * itself is a lazily created singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FairyGUI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 渔场战斗的UI
/// </summary>
public partial class FishingBattleUI : BaseUIForm
{
    #region Member Field

    private static float ANGLE;
    /// <summary> 子弹最小开火间隔 </summary>
    private const double BULLET_MIN_INTERVAL = 0.3f;

    /// <summary> 最后剩余时间的秒数 </summary>
    public const int TIME_WARNING_START = 10;

    public static int commonGateTableID;

    /// <summary> 全场景动态层 </summary>
    public static int qcsfLayer;

    /// <summary>
    /// Set to true in OnShown. It is static, so other code can read it without going through
    /// Instance.
    /// </summary>
    public static bool isUIInit;

    /// <summary> 子弹购买次数 </summary>
    public static int ymbzBuyTimes;

    /// <summary>
    /// Backing field for Instance; stays null until the first read of that property.
    /// </summary>
    private static FishingBattleUI _instance;
    /// <summary>
    /// Static, and null until OnInit assigns it the transform of the scene object named
    /// "FishSoundsParent".
    /// </summary>
    public static Transform fishSoundsParentTransform;

    #region 子弹相关
    /// <summary>这个是游戏世界中创建的子弹的父物体</summary>
    private Transform m_bulletParentTransform;
    /// <summary>
    /// Depth of the bullet parent in front of the main camera, worked out once in OnInit. For
    /// example, a parent at z 0 and a camera at z -100 give 100.
    /// </summary>
    float bulletParentTransformFinalZPos;
    #endregion

    #region 子弹能量 技能能量相关
    /// <summary>
    /// Despite its name, OnInit assigns this the transform of "EffectsParent".
    /// </summary>
    private Transform m_TransBulletCapacity;
    private GameObject go_ani_bullet_capacity;
    private GameObject go_ani_skill_capacity;
    private uint bullet_capacity_Completed_dwTimeStamp;
    private uint skill_capacity_Completed_dwTimeStamp;
    private bool m_bulletCapacityFlag = true;

    /// <summary>组件（子弹能量）</summary>
    private GObject m_bulletCapacity;
    /// <summary>子弹能量"组件的"进度条（已经走动的长条）</summary>
    private GProgressBar m_bulletCapacityBar;
    private GLoader bullet_capacity_gray_icon; // 子弹图标loader（灰色）
    private GLoader bullet_capacity_icon; // 子弹图标loader（彩色）
    private GGraph bullet_capacity_effect;
    private GGraph bullet_capacity_effect2;

    /// <summary>组件（技能能量"）</summary>
    private GObject m_skillCapacity;
    /// <summary>技能能量"组件的"进度条（已经走动的长条）</summary>
    private GProgressBar m_skillCapacityBar;
    private GLoader skill_capacity_gray_icon;
    private GLoader skill_capacity_icon;
    private GGraph skill_capacity_effect;
    private GGraph skill_capacity_effect2;
    /// <summary>
    /// Passed unchanged to every skill icon by ReddotItemRenderer.
    /// </summary>
    private bool m_skillCapacityFlag = true;
    private GList technologyIconList_left; // 左边技能图标
    private GList technologyIconList_right; // 右边技能图标
    /// <summary>
    /// Its addSkillIDs set decides the last argument ReddotItemRenderer passes to each icon item.
    /// </summary>
    private MySkillPropMgrChange skillMgr = new MySkillPropMgrChange();
    /// <summary>技能图标列表对应的技能ID</summary>
    private List<int> skillIDsListForItem = new List<int>();
    private GObject skillTitle_left;
    private GObject skillTitle_right;

    private GButton m_btnAdd;
    private GButton btnChat;
    #endregion

    private GComponent rw;
    private GComponent rw_gk;
    private ClassicalTask ct;
    private GateTarget gt;
    private GGraph endTask;
    private CMD_S_GameTaskStart gameTaskStart;
    private int gameTaskIndex;

    private GObject btnGroup;
    private GButton btnReturn;
    private GButton btnMore;
    private GButton btnReturn_sec;
    private GComponent btnMask;
    private GButton btnFish;
    private GButton btnHelp;
    private GButton btnMuzzle;
    private GComponent btnMuzzle_prop;
    private GGraph btnMuzzle_map;
    private GameObject btnMuzzle_effect;
    private bool m_isMaskOpen;
    private bool m_canOpenMask = true;
    private bool m_isChatOpen;
    private bool m_canOpenChat = true;

    /// <summary>
    /// These three empty components are added to the content pane at the end of OnInit, after every
    /// packaged child. They therefore sit above the packaged widgets in drawing order.
    /// </summary>
    private GComponent CurViewport;
    private GComponent CurViewport2;
    private GComponent CurViewport3;

    /// <summary>
    /// Index is the seat: 0 left, 1 right, 2 top-left, 3 top-right, as OnInit fills it.
    /// </summary>
    private GComponent[] paoComponent = new GComponent[4];

    private GComponent[] paoKouComponents = new GComponent[4];

    /// <summary>
    /// Each entry is built in OnInit from the pao and paokou components at the same index.
    /// OnCannonRightClick treats that index as the logic chair ID.
    /// </summary>
    private FishCannon[] fishCannons = new FishCannon[4];

    private Transform[] logicChairIDMarkerContainers = new Transform[4];

    private TextMesh[] serverChairIDTextMeshes = new TextMesh[4];

    private bool[] cannonTransitionQueueReadyUpdate = new bool[4];

    /// <summary>
    /// OnInit adds keys 0 to 3, each with an empty queue, so later lookups by seat find an entry.
    /// </summary>
    private Dictionary<ushort, Queue<long>> uniqueChairID_LastModifyTimeStamp_cannonTransitionQueue = new Dictionary<ushort, Queue<long>>();
    private int[] LogicChairIDCurIndex = new int[4];
    /// <summary>
    /// One slot per seat, all empty at start.
    /// </summary>
    private GameObject[] m_uniqueChairID_ParticleSystemWhenVIP = new GameObject[4] { null, null, null, null };

    #region 炮台特效、tween缓存
    /// <summary>炮台特效列表（每个炮台一个特效集合）</summary>
    private Dictionary<GComponent, List<CannonEffectProp>> cannonComponentToExistingCannonEffects = new Dictionary<GComponent, List<CannonEffectProp>>();

    /// <summary>炮筒的临时tween缓存对象</summary>
    private Dictionary<GComponent, DG.Tweening.Tweener> PaotaiTweenerLookupDictionary = new Dictionary<GComponent, DG.Tweening.Tweener>();
    /// <summary>炮口的临时tween缓存对象</summary>
    private Dictionary<GGraph, DG.Tweening.Tweener> JiaodianTweenerLookupDictionary = new Dictionary<GGraph, DG.Tweening.Tweener>();

    private List<GComponent> goldTweenLookupList = new List<GComponent>();
    #endregion

    #region 技能面板
    private GComponent prop;
    private GButton btn_ll;
    private GButton btn_rr;
    private GList skillList_prop;
    private GObject btn_zd;
    /// <summary>
    /// While false, OnDoubleClickFire either shows the one-time new-user prompt or opens the
    /// get-way panel instead of toggling.
    /// </summary>
    private bool autofireOpen;
    private bool isNewUserClickAutoFire;
    private List<tagPlayerPropInfo> propInfoList = new List<tagPlayerPropInfo>();
    public static GGraph autoFireGGraph;
    /// <summary>
    /// Taken from the width of the prop panel's "jn_bg" child. The normal and gate prop panels both
    /// slide by this distance.
    /// </summary>
    private float BATTLE_HUD_PROP_MOVE_DISTANCE;
    private bool isMoving;
    /// <summary>
    /// The prop panel's x position recorded in OnInit. The left arrow tweens the panel to moveTo
    /// plus the slide distance, and the right arrow tweens it back here.
    /// </summary>
    private float moveTo;
    private Transition tran_openChat;
    private Transition tran_closeChat;
    private GComponent prop_gk;
    private GButton btn_ll_gk;
    private GButton btn_rr_gk;
    private GList next_prop_gk;
    private List<tagPlayerPropInfo> propInfoList_gk = new List<tagPlayerPropInfo>();
    private bool isMoving_gk;
    private float moveTo_gk;
    #endregion

    /// <summary>
    /// OnBtnMuzzle uses this both as the current cannon level and as the key of the MuzzleTable row
    /// for the next upgrade.
    /// </summary>
    private int curHullNum;
    private int curGunValue;
    /// <summary>
    /// Compared in OnBtnMuzzle against the prop count the next MuzzleTable row requires.
    /// </summary>
    private int curPropCount;

    private GameObject bgFishing;
    private ChangeBackGround changeBackGround;
    private GTextField txt_subTitle;
    private GTextField titleText;

    #region 排行榜
    private GButton go_MatchRank;
    private GComponent MatchRank;
    private GList rankList;
    private List<MatchQuickRankInfo> quickRankInfos;
    private bool isRankOpen;
    private bool isRankRequested;
    #endregion

    public ChatPanel chatPanel;
    private bool isDailyRank;
    private CMD_S_MATCH_DAILY_RANK_NTF dailyRankNtf;
    private CMD_S_MATCH_DAILY_RANK_NTF lastDailyRankNtf;
    private bool isDailyRankShow;

    #region 倒计时、积分
    private GComponent cutTime;
    private GTextField tips_cutTime;
    private GComponent mountain_cd;
    private GTextField txt_cd;
    private GComponent jfMc;
    private GTextField jfNum;
    private GTextField jfTime;
    private uint jfEndTime;
    #endregion

    private GComponent headMenu;
    private ushort headMenuChairID;
    private GComponent otherInfoCom;
    private List<GameObject> effectObjects = new List<GameObject>();
    private GameObject m_shopPrefabShaoguan;
    private GObject bg;
    private GLoader boss_coming;
    private GLoader yuchao_coming;
    private GComponent redbox;
    private bool isFirstShow = true;
    private GObject dark;
    private GObject dark_color;
    private CMD_C_GateFish_Num gateFishNum;

    private int state = 1;

    private int state_count = 3;

    private int gateID;
    private GoldSubType goldSubType;
    private GateSubType gateSubType;

    private GComponent checkpoint;
    private GTextField txt_checkpointNum;
    private Transition tran_checkpoint;
    private GComponent waveTips;
    private GTextField tips_waveTips;
    private Transition tran_waveTips;
    private GComponent ReqStoreCount;
    private GTextField jfNum_leaf;

    private CMD_S_GameStatus gameStatus;
    private bool isGameStatusReceived;
    private uint gameStatusTime;
    private int waveIndex;
    private int waveCount;

    /// <summary> 触摸处理 </summary>
    private Dictionary<int, int> touchDictionary = new Dictionary<int, int>();
    /// <summary> 第几个触摸点 </summary>
    private Dictionary<uint, int> touchIDDictionary = new Dictionary<uint, int>();
    private bool isTouching;

    private TestGC testGC_COM_ = new TestGC();
    private ChatMsgRedPointManager crpm = new ChatMsgRedPointManager();

    /// <summary> 要集火的鱼的名字 </summary>
    private List<string> fishNames = new List<string>();

    /// <summary> 平台要集火的鱼的名字 </summary>
    private List<string> platformFishNames = new List<string>();
    private int summonFishIndex;
    private int summonFishCount;
    private List<FishProp> _summonFish = new List<FishProp>();

    private Vector3[] cannonScreenPositions = new Vector3[4];
    private Dictionary<int, Queue<GTextField>> floatTextPool = new Dictionary<int, Queue<GTextField>>();
    private readonly Vector3 effectScale = new Vector3(0.2f, 0.2f, 0.2f);
    private const float TWEEN_SCALE = 0.9f;
    private readonly Vector2 popScale = new Vector2(1.5f, 1.5f);
    #endregion

    #region 子弹购买请求相关
    /// <summary>
    /// Builds a confirmation text and shows it in a two-button box whose confirm action calls
    /// ReqStore with the looked-up table row. The text holds the price of the next purchase
    /// followed by the coin prop's name, then the bullet count followed by prop 14's name. The
    /// price uses ymbzBuyTimes + 1, so after two purchases it shows GetPriceCount(3). The
    /// enter-room message must already be stored under key 1.
    /// </summary>
    public static void ReqBuyYmbzCount()
    {
        ushort groupID = Singleton<SingletonDictMgr<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>>.Instance.GetItem(1).GroupID;
        var secBulletTable = LoadTables.GetInstance().GetValue<MallSecBuyBulletTable>(groupID);
        PropTable goldPropTable = LoadTables.GetInstance().GetValue<PropTable>(secBulletTable.CoinId);//得到对应的的道具表
        string tips = string.Format(
            LoadTables.GetInstance().GetValue<Game_StringTable>(388).msg,
           secBulletTable.GetPriceCount(ymbzBuyTimes + 1) + goldPropTable.PropName,
           secBulletTable.BulletNum + LoadTables.GetInstance().GetValue<PropTable>(14).PropName);
        // The cancel action is null, so declining only closes the box.
        TipsBox.Instance.ShowTwoBtnTipsPanel(tips,
            LoadTables.GetInstance().GetValue<Game_StringTable>(20).msg,
            LoadTables.GetInstance().GetValue<Game_StringTable>(31).msg,
            LoadTables.GetInstance().GetValue<Game_StringTable>(32).msg,
            () => { ReqStore(secBulletTable); }, null);
    }
    #endregion

    /// <summary>
    /// Creates the form on first access and sets it to normal form mode once. Every later read
    /// returns the same object.
    /// </summary>
    public static FishingBattleUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FishingBattleUI();
                _instance.FormMode = UIFormMode.Normal;
            }
            return _instance;
        }
    }

    #region Unity Method
    /// <summary>
    /// One-time setup. Each GameObject.Find below must locate its named scene object, or reading
    /// .transform on the null result throws. The order matters: changeBackGround and contentPane
    /// must be assigned before ChangeFishingBg and the GetChild calls use them.
    /// </summary>
    protected override void OnInit()
    {
        // 加载子弹/特效/捕鱼音效父物体
        m_bulletParentTransform = GameObject.Find("BulletsParent").transform;
        m_TransBulletCapacity = GameObject.Find("EffectsParent").transform;
        fishSoundsParentTransform = GameObject.Find("FishSoundsParent").transform;

        bgFishing = GameObject.Find("BgFishing");
        bgFishing.SetActive(true);
        // Adds the background switcher only when it is missing, so repeated setup never stacks a
        // second component.
        if (bgFishing.GetComponent<ChangeBackGround>() == null)
        {
            bgFishing.AddComponent<ChangeBackGround>();
        }
        changeBackGround = bgFishing.GetComponent<ChangeBackGround>();
        changeBackGround.enabled = true;

        // Subtracts the camera's z from the bullet parent's z. This gives the parent's depth in
        // front of the camera.
        bulletParentTransformFinalZPos = m_bulletParentTransform.position.z - Camera.main.transform.position.z;

        // Every GetChild below reads from this pane, so it must be created first.
        contentPane = UIPackage.CreateObject("GameuiPackage", "game_ui").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        // Needs changeBackGround from above; it does nothing if no enter-room message is stored.
        ChangeFishingBg();
        PlayFishingBgMusic();
        initLoadBgPrefab();

        titleText = contentPane.GetChild("title").asTextField;
        titleText.visible = true;
        titleText.text = string.Empty;

        bg = contentPane.GetChild("bg");
        redbox = contentPane.GetChild("redbox").asCom;
        redbox.visible = false;

        boss_coming = contentPane.GetChild("boss_coming").asLoader;
        yuchao_coming = contentPane.GetChild("yuchao_coming").asLoader;
        boss_coming.touchable = false;
        yuchao_coming.touchable = false;

        #region Initial Skill Propgress
        m_bulletCapacity = contentPane.GetChild("bisha_Progressbar1");
        m_bulletCapacityBar = m_bulletCapacity.asCom.GetChild("bisha_jd").asProgress;
        // Each capacity widget has two icon loaders. The gray one sits under "gray_icon" and the
        // colored one inside the bar's own "icon" child.
        bullet_capacity_gray_icon = m_bulletCapacity.asCom.GetChild("gray_icon").asCom.GetChild("jn_icon").asLoader;
        bullet_capacity_icon = m_bulletCapacity.asCom.GetChild("bisha_jd").asCom.GetChild("icon").asCom.GetChild("jn_icon").asLoader;
        bullet_capacity_effect = m_bulletCapacity.asCom.GetChild("effect").asGraph;
        bullet_capacity_effect2 = m_bulletCapacity.asCom.GetChild("effect2").asGraph;

        m_skillCapacity = contentPane.GetChild("bisha_jindu");
        m_skillCapacityBar = m_skillCapacity.asCom.GetChild("bisha_jd").asProgress;
        skill_capacity_gray_icon = m_skillCapacity.asCom.GetChild("gray_icon").asCom.GetChild("jn_icon").asLoader;
        skill_capacity_icon = m_skillCapacity.asCom.GetChild("bisha_jd").asCom.GetChild("icon").asCom.GetChild("jn_icon").asLoader;
        skill_capacity_effect = m_skillCapacity.asCom.GetChild("effect").asGraph;
        skill_capacity_effect2 = m_skillCapacity.asCom.GetChild("effect2").asGraph;

        technologyIconList_left = contentPane.GetChild("jnIcon_bd_left").asList;
        technologyIconList_right = contentPane.GetChild("jnIcon_bd_right").asList;

        // Both side lists render through ReddotItemRenderer, which indexes skillIDsListForItem.
        // Any later numItems value must not exceed that list's count.
        technologyIconList_left.itemRenderer = ReddotItemRenderer;
        technologyIconList_right.itemRenderer = ReddotItemRenderer;

        // Set replaces any handler already bound to the event rather than adding a second one.
        technologyIconList_left.onClickItem.Set(onClickSkillItem);
        technologyIconList_right.onClickItem.Set(onClickSkillItem);

        technologyIconList_left.numItems = 0;
        technologyIconList_right.numItems = 0;

        skillTitle_left = contentPane.GetChild("pz_jn_left");
        skillTitle_right = contentPane.GetChild("pz_jn_right");
        skillTitle_left.visible = skillTitle_right.visible = false;
        #endregion

        #region 返回、更多、特殊技能（鱼塘、帮助）、倍率配置
        btnGroup = contentPane.GetChild("btn_group");
        btnReturn = contentPane.GetChild("return").asButton;
        btnMore = contentPane.GetChild("more").asButton;
        btnReturn_sec = contentPane.GetChild("more_return").asButton;
        btnMask = contentPane.GetChild("bt_mask").asCom;
        btnFish = btnMask.GetChild("bt_fish").asButton;
        btnHelp = btnMask.GetChild("bt_help").asButton;
        btnChat = btnMask.GetChild("bt_chat").asButton;
        btnMuzzle = btnMask.GetChild("bt_beilv").asButton;
        btnMuzzle_prop = contentPane.GetChild("beilv_prop").asCom;
        btnMuzzle_map = contentPane.GetChild("Location_map").asGraph;
        // Attaches a GunValueTopLimitCom to the multiplier prop widget's game object and hands it
        // that widget as its root.
        btnMuzzle_prop.displayObject.cachedTransform.gameObject.AddComponent<GunValueTopLimitCom>().root = btnMuzzle_prop;
        // The upgrade effect is created inside the map graph. The next call hides the graph and
        // turns the effect off, so the upgrade tip starts hidden.
        btnMuzzle_effect = UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_beilv", btnMuzzle_map, Vector3.zero, f.PREFAB_SCALE_IN_GGRAPH, Vector3.zero, false, true);
        HideMuzzleUpgradeTips(false);
        btnMuzzle_prop.onClick.Set(OnBtnMuzzle);
        // Runs the multiplier button handler once with no event context, before the same handler
        // is bound to the button's click.
        OnBtnBeilvClick(null);
        #endregion

        dark = contentPane.GetChild("black");
        dark_color = contentPane.GetChild("black_color");
        dark.visible = dark_color.visible = false;
        checkpoint = contentPane.GetChild("checkpoint").asCom;
        txt_checkpointNum = checkpoint.GetChild("Checkpoint").asTextField;
        tran_checkpoint = checkpoint.GetTransition("t0");
        waveTips = contentPane.GetChild("waveTips").asCom;
        tips_waveTips = waveTips.GetChild("tips").asTextField;
        tran_waveTips = waveTips.GetTransition("Tips");
        // The dark overlay, wave tip and checkpoint banner let touches through, so they never
        // block the buttons or the play area beneath.
        dark.touchable = waveTips.touchable = checkpoint.touchable = false;
        waveTips.visible = checkpoint.visible = false;

        tran_openChat = contentPane.GetTransition("openChat");
        tran_closeChat = contentPane.GetTransition("closeChat");

        headMenu = contentPane.GetChild("head_tips").asCom;
        headMenu.GetChild("bt_friend").onClick.Set(On_friend);
        headMenu.GetChild("bt_other").onClick.Set(On_other);

        #region 初始化炮台枪口等
        paoComponent[0] = contentPane.GetChild("pao_left").asCom;
        paoComponent[1] = contentPane.GetChild("pao_right").asCom;
        paoComponent[2] = contentPane.GetChild("pao_topleft").asCom;
        paoComponent[3] = contentPane.GetChild("pao_topright").asCom;
        paoKouComponents[0] = contentPane.GetChild("paokou_left").asCom;
        paoKouComponents[1] = contentPane.GetChild("paokou_right").asCom;
        paoKouComponents[2] = contentPane.GetChild("paokou_topleft").asCom;
        paoKouComponents[3] = contentPane.GetChild("paokou_topright").asCom;
        // The highlight graphs are named hl_graph1 to hl_graph4, so this loop counts from 1,
        // unlike the seat arrays.
        for (int i = 1; i <= 4; i++)
        {
            contentPane.GetChild("hl_graph" + i).touchable = false;
        }

        for (int i = 0; i < paoKouComponents.Length; i++)
        {
            paoKouComponents[i].touchable = false;
        }
        // Pairs each seat's cannon body with the muzzle component at the same index. It also
        // caches the name, gold, gun-value, plus/minus and barrel children into one FishCannon.
        for (int i = 0; i < paoComponent.Length; i++)
        {
            GComponent info = paoComponent[i].GetChild("info").asCom;
            GComponent paotai_all = paoComponent[i].GetChild("paotai").asCom;
            fishCannons[i] = new FishCannon
            {
                info = info,
                nameTextField = info.GetChild("name").asTextField,
                bulletOrGoldTextField = info.GetChild("gold_num").asTextField,
                bulletOrGold = info.GetChild("icon").asLoader,

                bottomGunValueTextField = paoKouComponents[i].GetChild("down").asTextField,
                topGunValueTextField = paoKouComponents[i].GetChild("up").asTextField,
                wing1 = paotai_all.GetChild("wing1"),
                wing2 = paotai_all.GetChild("wing2"),
                jia = paotai_all.GetChild("jia"),
                jian = paotai_all.GetChild("jian"),

                paotai_all = paotai_all,
                hulu = paotai_all.GetChild("pao").asCom.GetChild("pao"),
                huluParent = paotai_all.GetChild("pao").asCom,
                huluwaGraph = paoKouComponents[i].GetChild("canon_graph").asGraph,
                modelView = (ModelView)paoKouComponents[i].GetChild("model"),

                linhuGraph = paotai_all.GetChild("linhu_graph").asGraph,
                huluAnchorObj = paotai_all.GetChild("n22"),
                huluPointParentObj = paotai_all.GetChild("zd"),
                huluPointObj = paotai_all.GetChild("zd").asCom.GetChild("zd_point"),
                lampstand = paotai_all.GetChild("pt"),

            };
            // Gun-value texts and the barrel anchor points start hidden.
            fishCannons[i].bottomGunValueTextField.visible = false;
            fishCannons[i].topGunValueTextField.visible = false;
            fishCannons[i].huluPointObj.visible = false;
            fishCannons[i].huluAnchorObj.visible = false;
            fishCannons[i].linhuGraph.touchable = false;
            // All four cannons share these handlers, so each handler must work out which cannon
            // sent the event, as OnCannonRightClick does.
            fishCannons[i].jia.onClick.Set(OnIncreaseFireValue);
            fishCannons[i].jian.onClick.Set(OnMinusFireValue);
            fishCannons[i].paotai_all.onClick.Set(OnCannonRightClick);
        }
        #endregion

        #region Initial CannonEffect Dictionary PART
        // Uses the marker array's length (4) to create one transition queue per seat, keyed 0 to
        // 3.
        for (ushort i = 0; i < logicChairIDMarkerContainers.Length; i++)
        {
            uniqueChairID_LastModifyTimeStamp_cannonTransitionQueue.Add(i, new Queue<long>());
        }
        #endregion

        #region 场次（任务/闯关模式）
        rw = contentPane.GetChild("rw").asCom;
        rw_gk = contentPane.GetChild("rw_gk").asCom;
        endTask = contentPane.GetChild("rw_end").asGraph;
        ct = new ClassicalTask(rw);
        gt = new GateTarget(rw_gk);
        // Both task panels start hidden.
        rw_gk.visible = rw.visible = false;
        #endregion

        chatPanel = (ChatPanel)contentPane.GetChild("chat");
        chatPanel.touchable = false;

        #region 自动开火、技能面板初始化
        prop = contentPane.GetChild("prop").asCom;
        btn_ll = prop.GetChild("toLeft").asButton;
        btn_rr = prop.GetChild("toRight").asButton;
        skillList_prop = prop.GetChild("prop_icon").asList;
        skillList_prop.itemRenderer = PropItemRenderer;
        skillList_prop.onClickItem.Set(OnPropItemClick);
        btn_zd = prop.asCom.GetChild("zidong");
        autoFireGGraph = prop.GetChild("sketch_map").asGraph;
        // The right arrow starts hidden because the panel starts at its home position, moveTo.
        btn_rr.visible = false;

        // 可拖动距离取技能背景的宽度
        BATTLE_HUD_PROP_MOVE_DISTANCE = prop.GetChild("jn_bg").width;

        moveTo = prop.position.x;
        // The auto-fire effect plays inside its graph, but the graph stays hidden.
        // OnDoubleClickFire makes it visible only while auto-fire is on.
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_zidonggongji", autoFireGGraph, Vector3.zero, f.PREFAB_SCALE_IN_GGRAPH, Vector3.zero, false, true);

        autoFireGGraph.visible = false;
        prop_gk = contentPane.GetChild("prop_gk").asCom;
        btn_ll_gk = prop_gk.GetChild("toLeft").asButton;
        btn_rr_gk = prop_gk.GetChild("toRight").asButton;
        next_prop_gk = prop_gk.GetChild("prop_icon").asList;
        btn_rr_gk.visible = false;
        moveTo_gk = prop_gk.position.x;
        #endregion

        #region 技能能量
        m_bulletCapacity.visible = false;
        m_skillCapacity.visible = false;

        // Both capacity icons share one click handler.
        skill_capacity_icon.onClick.Set(SkillIconClicked);
        bullet_capacity_icon.onClick.Set(SkillIconClicked);
        #endregion

        #region 按钮事件
        btnReturn.onClick.Set(OnBtnReturn);
        btnMore.onClick.Set(OnBtnMore);
        btnReturn_sec.onClick.Set(OnBtnMoreReturn);
        btnFish.onClick.Set(OnBtnFish);
        btnHelp.onClick.Set(OnBtnHelp);
        btnMuzzle.onClick.Set(OnBtnBeilvClick);
        btnChat.onClick.Set(OnBtnChat);
        btn_ll.onClick.Set(OnLeftLeftBtnClick);
        btn_rr.onClick.Set(OnRightleftBtnClick);
        btn_ll_gk.onClick.Set(OnLeftLeftBtnClick_gk);
        btn_rr_gk.onClick.Set(OnRightleftBtnClick_gk);
        btn_zd.onClick.Set(OnDoubleClickFire);
        #endregion

        #region 排行榜
        go_MatchRank = contentPane.GetChild("bt_rank").asButton;
        this.MatchRank = contentPane.GetChild("match_rank").asCom;
        rankList = MatchRank.GetChild("ItemList").asList;
        MatchRank.touchable = false;
        go_MatchRank.visible = MatchRank.visible = false;
        go_MatchRank.onClick.Set(onMatchRankClick);
        rankList.itemRenderer = renderListItem;
        #endregion
        #region 平台巡航时间相关
        cutTime = contentPane.GetChild("CountDown").asCom;
        // Attaches a CooldownGrid to the countdown widget and hands it the "times" and "times2"
        // text fields.
        cutTime.displayObject.cachedTransform.gameObject.AddComponent<CooldownGrid>()
            .InitGObjects(null, cutTime.GetChild("times").asTextField, true, cutTime.GetChild("times2").asTextField, true);
        tips_cutTime = cutTime.GetChild("tips").asTextField;
        cutTime.visible = false;

        mountain_cd = contentPane.GetChild("mountain_cd").asCom;
        txt_cd = mountain_cd.GetChild("times").asTextField;
        txt_cd.text = "0";
        mountain_cd.visible = false;

        jfMc = contentPane.GetChild("jifen").asCom;
        jfNum = jfMc.GetChild("jf_num").asTextField;
        jfTime = jfMc.GetChild("times").asTextField;
        jfMc.GetChild("times2").visible = false;
        jfMc.visible = false;

        ReqStoreCount = contentPane.GetChild("leaf").asCom;
        jfNum_leaf = ReqStoreCount.GetChild("jf_num").asTextField;
        jfNum_leaf.text = "0";
        #endregion

        // Three empty containers, added last so they draw above everything loaded from the
        // package.
        CurViewport = new GComponent();
        CurViewport2 = new GComponent();
        CurViewport3 = new GComponent();
        contentPane.AddChild(CurViewport);
        contentPane.AddChild(CurViewport2);
        contentPane.AddChild(CurViewport3);

        // Clears any leftover children, then inserts the layer at index 0 of the UI root, behind
        // every other root child.
        layerBloodParent.RemoveChildren();
        GRoot.inst.AddChildAt(layerBloodParent, 0);

        btnGroup.visible = false;
        SetMenuVisible(false);
        // The auto-fire graph, its button and the right arrow are forced hidden again after the
        // setup above.
        autoFireGGraph.visible = btn_zd.visible = btn_rr.visible = false; // 不显示自动射击按钮
        contentPane.GetChild("btnJihuo2wa").onClick.Set(jihuo2wa);
        InitReddotInfo();
        InitFocusOnFishInfo();
        // Added, not Set, to the global stage touch event, so this handler joins any others
        // already listening.
        Stage.inst.onTouchBegin.Add(OnBubbleTouch);
        SubscribeEvent();
    }

    /// <summary> 显示/隐藏倍率升级提示 </summary>
    /// <param name="_isShow"></param>
    private void HideMuzzleUpgradeTips(bool _isShow)
    {
        // Only the graph follows the argument. The effect object is switched off whichever value
        // is passed.
        btnMuzzle_map.visible = _isShow;
        btnMuzzle_effect.SetActive(false);
    }

    /// <summary>
    /// Closes the player head menu when a touch lands on the 3D background rather than on UI.
    /// FairyGUI measures y from the top and Unity screen rays from the bottom, so y is flipped. For
    /// example, with a 1080-pixel screen, a touch at y 100 becomes 980. Only a hit whose
    /// grandparent is named "BgFishing" counts; objects nested at any other depth are ignored.
    /// </summary>
    private void OnBubbleTouch(EventContext ctx)
    {
        if (Stage.isTouchOnUI)
            return;
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(new Vector2(Stage.inst.touchPosition.x, Screen.height - Stage.inst.touchPosition.y));

        if (Physics.Raycast(ray, out hit))
        {
            Transform objectHit = hit.transform;
            if (objectHit.parent != null && objectHit.parent.parent != null && objectHit.parent.parent.name == "BgFishing")
            {
                headMenu.visible = false;
            }

        }
    }

    /// <summary> 点击其他玩家的炮台，打开该玩家的信息 </summary>
    private void OnCannonRightClick(EventContext context)
    {
        // Searches the four seats for the cannon that raised the click. The object cast makes this
        // a reference comparison, and the loop index is the logic chair ID.
        for (int i = 0; i < fishCannons.Length; i++)
        {
            if ((object)fishCannons[i].paotai_all == context.sender)
            {
                CannonProp cannonProp = FishingUtility.GetCannonPropOfLogicChairID((ushort)i);
                // Opens the other player's info only when that seat has a cannon and it belongs to
                // someone other than the logged-in user.
                if (cannonProp != null && MainUI.LoginMsg.dwUserID != cannonProp.userID)
                {
                    UIManager.Instance.ShowUIForms("OtherRoleMessag", new object[] { (int)cannonProp.userID });
                }
                break;
            }
        }
    }

    private void OnHttpTips(HttpConvert convert)
    {
        TipsBox.Instance.ShowTipsBox(convert.msg);
    }

    private void onClickSkillItem(EventContext context)
    {
        // The list passes the clicked item as the event data; its skill ID selects what the
        // description form shows.
        BattleSkillIconItem item = (BattleSkillIconItem)context.data;
        UIManager.Instance.ShowUIForms("SkillDescUI", new object[] { item.skillID });
    }

    /// <summary> 根据房间更换渔场背景 </summary>
    private void ChangeFishingBg()
    {
        // If no enter-room message is stored, the current background stays. Otherwise the room
        // group's config row supplies three pictures.
        MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM netMsg = Singleton<SingletonDictMgr<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>>.Instance.GetItem(1);
        if (netMsg != null)
        {
            FishConfigTable fishConfigTable = LoadTables.GetInstance().GetValue<FishConfigTable>(netMsg.GroupID);
            changeBackGround.ChangeBg(fishConfigTable.Pic1, fishConfigTable.Pic2, fishConfigTable.Pic3);
        }
    }

    /// <summary> 根据房间播放背景音乐 </summary>
    private void PlayFishingBgMusic()
    {
        MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM netMsg = Singleton<SingletonDictMgr<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>>.Instance.GetItem(1);
        if (netMsg != null)
        {
            FishConfigTable fishConfigTable = LoadTables.GetInstance().GetValue<FishConfigTable>(netMsg.GroupID);
            AudioManager.Instance.Play(fishConfigTable.BackgroundMusic, false);
        }
    }

    private void initLoadBgPrefab()
    {
        // Loads the prefab once and places it at a fixed world position; OnShown activates it each
        // time the form appears.
        m_shopPrefabShaoguan = LoadPrefabFactory.Load3DPrefab("Bowen");
        m_shopPrefabShaoguan.transform.position = new Vector3(0f, 200f, -156.2f);
    }

    private void ReddotItemRenderer(int index, GObject obj)
    {
        BattleSkillIconItem item = (BattleSkillIconItem)obj;
        // Each item gets its index, the skill ID at that index, the shared capacity flag, and
        // whether that ID is in skillMgr.addSkillIDs.
        item.SetItem(index, skillIDsListForItem[index], m_skillCapacityFlag, skillMgr.addSkillIDs.Contains(skillIDsListForItem[index]));
    }

    /// <summary>
    /// Sends a cannon level-up request when the player holds enough of the required prop. Nothing
    /// happens at or above the table's maximum gun value. Otherwise the row keyed by curHullNum
    /// gives the target level, prop ID and required count. For example, if curHullNum is 5 and row
    /// 5 needs 3 props, holding 3 sends the request and hides the tip, while holding 2 does
    /// nothing. Every level below the maximum needs a table row, or the indexer throws.
    /// </summary>
    private void OnBtnMuzzle(EventContext eventContext)
    {
        Dictionary<int, object> tableDict = LoadTables.GetInstance().GetDict<MuzzleTable>();

        if (curHullNum < MuzzleTable.GetMaxGunValue())
        {
            MuzzleTable next = (MuzzleTable)tableDict[curHullNum];

            if (curPropCount >= next.Num)
            {
                CMD_C_BOOM_LEVE boomLeve = new CMD_C_BOOM_LEVE();

                //增加炮倍的道具
                boomLeve.BoomLeveNow = curHullNum;
                boomLeve.BoomLeveUp = next.LevelUpTo;
                boomLeve.PropId = next.PropID;
                boomLeve.PropCount = next.Num;
                Network.FishNetwork.SendNetWorkMessage(boomLeve);
                HideMuzzleUpgradeTips(false);
            }
        }

    }

    /// <summary> 显示/隐藏更多菜单中的按钮 </summary>
    /// <param name="value"></param>
    private void HideSkillBtn(bool value)
    {
        // One flag drives all six buttons of the more menu together.
        btnMuzzle_prop.visible = btnMuzzle.visible = btnHelp.visible = btnFish.visible = btnReturn_sec.visible = btnMore.visible = value;
    }

    /// <summary>
    /// Toggles auto-fire. When it is not unlocked, the new-user case shows a one-time prompt and
    /// then still toggles. Any other user gets the get-way panel and returns without toggling. Once
    /// unlocked, a click simply flips the state. The auto-fire graph always mirrors the new state.
    /// If the player has no main skill with the FOLLOW effect (the lookup returns -1), the follow
    /// target is cleared.
    /// </summary>
    private void OnDoubleClickFire(EventContext e)
    {
        if (autofireOpen == false)
        {
            if (isNewUserClickAutoFire)
            {
                // The preference remembers only the last user ID that saw the prompt. A different
                // account on the same device sees it again; the same account does not.
                if (PlayerPrefs.GetString("NewUserClickAutoFire") != MainUI.LoginMsg.dwUserID.ToString())
                {
                    PlayerPrefs.SetString("NewUserClickAutoFire", MainUI.LoginMsg.dwUserID.ToString());
                    TipsBox.Instance.ShowTwoBtnTipsPanel(LoadTables.GetInstance().GetValue <Game_StringTable>(432).msg,string.Empty , LoadTables.GetInstance().GetValue <Game_StringTable>(31).msg, LoadTables.GetInstance().GetValue <Game_StringTable>(32).msg,null, null);
                }
            }
            else
            {
                UIUtility.Instance.OpenGetWayPanel(new List<int> { 44 }, 0, 142, string.Empty);
                return;
            }
        }
        FiredBullets.isAutoFire = !FiredBullets.isAutoFire;
        autoFireGGraph.visible = FiredBullets.isAutoFire;

        int speedSkillID = FishingUtility.GetMyMainSkillID(SkillEffect.FOLLOW);
        if (speedSkillID == -1)
        {
            FiredBullets.followFishProp = null;
        }
    }

    /// <summary>
    /// Finds the local player's seat from the first cannon property of the player's unique chair
    /// and converts it to a logic chair ID. It then returns the FiredBullets component on that
    /// cannon's barrel object. The property list must hold at least one entry. GetComponent returns
    /// null if the barrel has no such component.
    /// </summary>
    private FiredBullets GetMyFiredBullets()
    {
        ushort uniqueChairID = BulletCount.MyUniqueChairID;
        List<CannonProp> cannonProps = FishingUtility.GetCannonProps(uniqueChairID);
        FishCannon cannon = fishCannons[FishingUtility.GetLogicChairID(uniqueChairID, cannonProps[0].cannonID)];
        GameObject huLu = cannon.hulu.displayObject.cachedTransform.transform.gameObject;
        return huLu.GetComponent<FiredBullets>();
    }

    private void OnLeftLeftBtnClick(EventContext context)
    {
        // The flag stops a second tap from starting another tween while one runs. It is set here
        // and left for the completion callback. Example: with moveTo 100 and a slide distance of
        // 240, the panel moves to 340 in 0.3 s.
        if (isMoving == false)
        {
            isMoving = true;
            prop.TweenMoveX(moveTo + BATTLE_HUD_PROP_MOVE_DISTANCE, 0.3f).OnComplete(moveLeftCompleted);
        }
    }

    private void OnRightleftBtnClick(EventContext context)
    {
        if (isMoving == false)
        {
            isMoving = true;
            // Returns the panel to its recorded home x in 0.3 s.
            prop.TweenMoveX(moveTo, 0.3f).OnComplete(moveRightCompleted);
        }
    }

    private void OnLeftLeftBtnClick_gk(EventContext context)
    {
        // Same slide as the normal panel, for the gate prop panel. It has its own flag and home x
        // but uses the same slide distance.
        if (isMoving_gk == false)
        {
            isMoving_gk = true;
            prop_gk.TweenMoveX(moveTo_gk + BATTLE_HUD_PROP_MOVE_DISTANCE, 0.3f).OnComplete(moveLeftCompleted_gk);
        }
    }

    private void OnRightleftBtnClick_gk(EventContext context)
    {
        if (isMoving_gk == false)
        {
            isMoving_gk = true;
            prop_gk.TweenMoveX(moveTo_gk, 0.3f).OnComplete(moveRightCompleted_gk);
        }
    }

    /// <summary>
    /// Runs on every showing. It frees assets no longer referenced, forces a garbage collection and
    /// registers the month-card refresh for pay-type changes. It closes forms that can still be
    /// open from the lobby and requests the month-card list and the profit check over HTTP. Finally
    /// it resets the rank list and every cannon.
    /// </summary>
    protected override void OnShown()
    {
        base.OnShown();
        EntityManager.ResetMainCamera();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // Registered on each showing; nothing shown here removes the registration.
        Singleton<GameEventManager>.Instance.Register<PayTypeChange>(FreshMonthCardMonthlyCardList); //购买月卡
        UIManager.Instance.CloseOrReturnUIForms("ActivityPanel");
        // The pickers that led into the room close with it.
        UIManager.Instance.CloseOrReturnUIForms("MonsterMode");
        UIManager.Instance.CloseOrReturnUIForms(UIName.SelectBattery);
        UIManager.Instance.CloseOrReturnUIForms("HelpPanel");
        // The first request is tied to the logged-in user ID; the second takes no user argument
        // here.
        Singleton<HttpHelper>.Instance.requestUIDTime<List<MonthlyCardData>>("InterfaceQpApi/Activity/ActivityMonthlyCardList.aspx", ReciveMonthlyCardList, MainUI.LoginMsg.dwUserID.ToString());
        Singleton<HttpHelper>.Instance.CommonRequest<CheckUserProfit>("InterfaceQpApi/User/CheckUserProfit.aspx", ReciveCheckUserProfit);
        m_shopPrefabShaoguan.SetActive(true);
        autoFireGGraph.visible = false;
        bgFishing.SetActive(true);
        rankList.numItems = 0;
        ResetMatchRank();
        // All four seats start hidden with their barrels at rotation 0. Nothing in this method
        // makes them visible again.
        for (int i = 0; i < paoComponent.Length; i++)
        {
            UnityEngine.Debug.Log("set cannon false - OnShown " + i);
            paoComponent[i].visible = paoKouComponents[i].visible = false;
            fishCannons[i].hulu.rotation = 0;
        }

        isUIInit = true;
        // The flag is cleared before sending, so the client-ready and frame-info messages go out
        // once per finished logon, not on every showing.
        if (ProtoListener.isLogonFinish)
        {
            ProtoListener.isLogonFinish = false;
            Network.FishNetwork.SendNetWorkMessage(new MDM_GP_MATCH_SUB_GP_CLIENT_READY());
            Network.FishNetwork.SendNetWorkMessage(new MDM_GF_FRAME_SUB_GF_INFO());
        }

        chatPanel.clickCurChannel();
    }
    #endregion
}
