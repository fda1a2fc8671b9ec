/*
 * Shared members of the fishing battle screen. Many properties here give a second name to fields,
 * cannons or content-pane children, and the child lookups call GetChild on every read. The file
 * registers the battle's network handlers with GameEventManager, so the server's message order
 * drives them. The game status fills the cannons and prop bar, fish traces spawn pooled fish that
 * follow DOTween paths, and the cannon handlers keep per-logic-chair energy in sync with the local
 * energy bar. Room setup picks the gold or gate sub type, and the button handlers send requests
 * whose server replies do the actual changes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using Object = UnityEngine.Object;
using Prop;

/// <summary>
/// 捕鱼战斗界面：其他部分用到的成员
/// </summary>
public partial class FishingBattleUI : BaseUIForm
{
    #region 炮台
    /// <summary>炮台（按逻辑座位 0-3）</summary>
    private FishCannon[] modelGos { get { return fishCannons; } }
    /// <summary>炮台子弹数（按逻辑座位），玩家离开时隐藏</summary>
    private GObject[] bulletCount { get { return Array.ConvertAll(fishCannons, c => (GObject)c.bulletOrGoldTextField); } }
    /// <summary>
    /// Like bulletCount, each read builds a new array from fishCannons, here holding each cannon's
    /// bulletOrGold object rather than its text field.
    /// </summary>
    private GObject[] oriBulletCount { get { return Array.ConvertAll(fishCannons, c => (GObject)c.bulletOrGold); } }
    /// <summary>炮台特效（按炮筒）</summary>
    private Dictionary<GComponent, List<CannonEffectProp>> cannonEffectPropDict { get { return cannonComponentToExistingCannonEffects; } }
    private List<CannonProp> cannonPropMgr = new List<CannonProp>();
    private MySkillPropMgrChange skillPropMgr { get { return skillMgr; } }
    /// <summary>炮台能量低于它时闪烁提示</summary>
    private uint cannonEnergyPromptValue = 10;
    /// <summary>
    /// Energy per logic chair 0 to 3, written by ModifyBulletNumAccordingToPromptReach. The max
    /// array is filled by OnCannonMultipleChanged, and while a max is 0 that chair never moves the
    /// energy bar.
    /// </summary>
    private uint[] cannonEnergy = new uint[4];
    private uint[] cannonMaxEnergy = new uint[4];
    #endregion

    #region 子弹、特效的层
    /// <summary>子弹的父物体</summary>
    private Transform prefabStages { get { return m_bulletParentTransform; } }
    /// <summary>子弹所在平面到主相机的距离</summary>
    private float spawnPointZ { get { return bulletParentTransformFinalZPos; } }
    private Transform skillEffectParent { get { return m_TransBulletCapacity; } }
    private Vector3[] fourCorners = new Vector3[4];
    private BulletRes crtBulletRes;
    /// <summary>闯关道具剩余秒数</summary>
    private int gatePropTime;
    private List<MonthlyCardData> monthlyCards;
    private List<FishProp> fishBoxList = new List<FishProp>();
    private GComponent fguiEffectLayer1 { get { return CurViewport; } }
    private GComponent fguiEffectLayer2 { get { return CurViewport2; } }
    private GComponent fguiEffectLayer3 { get { return CurViewport3; } }
    #endregion

    #region 金币飘数（按逻辑座位）
    /// <summary>
    /// Reading either marker property first creates any missing markers, so both arrays are filled
    /// before use.
    /// </summary>
    private Transform[] chairMarkers { get { MakeChairMarkers(); return logicChairIDMarkerContainers; } }
    private TextMesh[] chairMarkerTexts { get { MakeChairMarkers(); return serverChairIDTextMeshes; } }
    private GameObject[] lastReceiveDatas = new GameObject[4];
    private List<GameObject> lastRDList = new List<GameObject>();
    private Dictionary<ushort, Queue<long>> sumReceiveDataDict { get { return uniqueChairID_LastModifyTimeStamp_cannonTransitionQueue; } }
    private bool[] isRepeatedReceivedList { get { return cannonTransitionQueueReadyUpdate; } }
    #endregion

    #region 房间
    private GoldSubType GoldRoomType { get { return goldSubType; } }
    /// <summary>闯关的玩法：进入房间前由选关的界面设置（常规关卡、王城副本）</summary>
    public GateSubType gateRoomType { get { return gateSubType; } set { gateSubType = value; } }
    /// <summary>正在退出房间</summary>
    private bool isExitingRoom;
    /// <summary>正在结算，不处理鱼的死亡</summary>
    private bool isSettling;
    private int crtScore;
    private long cachedScore;
    private int curLuckValue;
    private long summonBossAccumulatedMoney;
    private List<uint> summonBossFishIDs = new List<uint>();
    private uint dailyMatchLeafNum;
    private Queue<uint> aliveFishIDQue = new Queue<uint>();
    private bool initReInLogic;
    private bool isUIReEnableComplete;
    private bool isScoreInitPending = true;
    private bool isRepeatedPromptGiftGiven = true;
    private bool isOpenedGuide;
    private bool isOpenBossProcessBar;
    private bool isMoveRight;
    private bool is_ScoreTweenerFinish;
    private bool is_yuanbaoTweenerFinish;
    private int gateIntFlopCount;
    private int gateIntRaffleCount;
    private Component setBulletWidthTweener;
    private Component crtSetBulletWidthTweener;
    private GComponent crtSkillShowCom;
    private List<tagPlayerPropInfo> skillLeftNumList { get { return propInfoList; } }
    #endregion

    #region 闯关
    /// <summary>任务剩余秒数</summary>
    private int taskSecondsLeft;
    /// <summary>同一时间只显示一个鱼来袭提示</summary>
    private bool canShowIncomingFish = true;
    /// <summary>当前波次（从1起）</summary>
    private int curGateWave = 1;
    /// <summary>当前波次要击杀的数量</summary>
    private int curWaveNeedKill;
    /// <summary>出鱼计时（秒）和循环长度</summary>
    private int gateTimerCount;
    private int gateTimerLoopTime;
    /// <summary>时间轴id到出鱼时间点</summary>
    private Dictionary<int, int> timerAxisSpawnTimes = new Dictionary<int, int>();
    /// <summary>会召唤随机鱼阵的鱼uid到鱼阵id</summary>
    private Dictionary<uint, int> summonerCrowdArrayIDs = new Dictionary<uint, int>();
    private bool isRandomCrowdActive;
    /// <summary>客户端生成的鱼uid</summary>
    private static uint clientFishUid;
    /// <summary>闯关开场（第一波）时显示的层</summary>
    private GObject layerMsg { get { return contentPane.GetChild("layerMsg"); } }
    private int taskPropIndex;
    private long taskPropCount;
    #endregion

    #region 界面
    private GObject autoShootOn;
    private GObject autoShootOff;
    private bool isAutoShootPending;
    private GObject clearAllOn;
    private GObject clearAllOff;
    private bool isClearAllPending;
    private bool isAutoFireEnabled;
    private bool isAutoFireTogglePending;
    private GComponent controlPanel;
    private GObject cannonSeat;
    private bool isSeatPressed;
    private bool isSeatLeft;
    private bool isSeatShown;
    private GObject battlePower;
    private GList propList { get { return skillList_prop; } }
    // 子弹栏、能量条和闯关各层的部件，按名字从界面取
    private GObject btnShow { get { return prop.GetChild("btnShow"); } }
    private GObject btnHide { get { return prop.GetChild("btnHide"); } }
    private GObject btnMove { get { return prop.GetChild("btnMove"); } }
    private GComponent bulletPosList { get { return prop; } }
    private float bulletPosListYinXian { get { return moveTo; } }
    /// <summary>
    /// Each read calls GetChild again, so the result follows whatever the content pane holds at
    /// that moment.
    /// </summary>
    private GList bulletCountList { get { return contentPane.GetChild("bulletCountList").asList; } }
    private GList bulletCountList1 { get { return contentPane.GetChild("bulletCountList1").asList; } }
    private GObject jineng2 { get { return contentPane.GetChild("jineng2"); } }
    private GObject jineng3 { get { return contentPane.GetChild("jineng3"); } }
    private GObject rushFrenzyBg { get { return contentPane.GetChild("rushFrenzyBg"); } }
    private GObject rushFrenzyBgForAllRoom { get { return contentPane.GetChild("rushFrenzyBgForAllRoom"); } }
    private GGraph rushFrenzyFillBg { get { return contentPane.GetChild("rushFrenzyFillBg").asGraph; } }
    private GGraph rushFrenzyFillBgForAllRoom { get { return contentPane.GetChild("rushFrenzyFillBgForAllRoom").asGraph; } }
    private GGraph awardNumLayer { get { return contentPane.GetChild("awardNumLayer").asGraph; } }
    private GGraph awardNumLayer1 { get { return contentPane.GetChild("awardNumLayer1").asGraph; } }
    private GProgressBar progressBar { get { return contentPane.GetChild("progressBar").asProgress; } }
    private GProgressBar progressBarForAllRoom { get { return contentPane.GetChild("progressBarForAllRoom").asProgress; } }
    private GTextField awardLeafNumText { get { return jfNum_leaf; } }
    private GTextField summonBossMoneyText { get { return contentPane.GetChild("summonBossMoneyText").asTextField; } }
    private ClassicalTask challengeCountDown1 { get { return ct; } }
    private GateTarget challengeCountDown2 { get { return gt; } }
    private GameObject mirrorImgGroup;
    private GameObject animSetNextState;
    private GObject gatePageAwardPanel { get { return contentPane.GetChild("gatePageAwardPanel"); } }
    private GObject gateRewardLayer { get { return contentPane.GetChild("gateRewardLayer"); } }
    private GObject bossProcessBar { get { return contentPane.GetChild("bossProcessBar"); } }
    private GObject checkDataLayer { get { return contentPane.GetChild("checkDataLayer"); } }
    private GObject GateRewardNumLayer { get { return contentPane.GetChild("GateRewardNumLayer"); } }
    private GObject GateRewardNumLayer1 { get { return contentPane.GetChild("GateRewardNumLayer1"); } }
    private GObject GatePlayerNumLayer { get { return contentPane.GetChild("GatePlayerNumLayer"); } }
    private GObject gatePropTimer { get { return contentPane.GetChild("gatePropTimer"); } }
    private GObject gatePropTimerImg { get { return contentPane.GetChild("gatePropTimerImg"); } }
    private GObject gatePropIcon { get { return contentPane.GetChild("gatePropIcon"); } }
    private GObject userListLayer { get { return contentPane.GetChild("userListLayer"); } }
    private GObject actLayer { get { return contentPane.GetChild("actLayer"); } }
    private GObject gateWHlayer { get { return contentPane.GetChild("gateWHlayer"); } }
    private GObject gateKindLayer { get { return contentPane.GetChild("gateKindLayer"); } }
    private GObject gateWHlayerGroup { get { return contentPane.GetChild("gateWHlayerGroup"); } }
    #endregion

    #region 消息
    /// <summary>
    /// 注册战斗的消息
    /// </summary>
    private void RegisterBattleMessages()
    {
        // Handlers are added through the shared GameEventManager. The fish trace notice is
        // registered twice, to ReceiveFishTrace and to FireFish_Trace.
        GameEventManager em = Singleton<GameEventManager>.Instance;
        em.Register<MDM_GR_USER_SUB_GR_USER_COME>(ReceiveUserCome);
        em.Register<CMD_GR_UserStatus>(ReceiveUserComeOrMatching);
        em.Register<CMD_S_GameStatus>(ReceiveGameStatus);
        em.Register<CMD_S_GameConfig>(ReceiveGameConfig);
        em.Register<CMD_GF_UserGameOption>(ReceiveGameOption);
        em.Register<MDM_GF_GAME_SUB_S_FISH_TRACE_NTF>(ReceiveFishTrace);
        em.Register<MDM_GF_GAME_SUB_S_FISH_TRACE_NTF>(FireFish_Trace);
        em.Register<MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF>(FireFish_CrowdTrace);
        em.Register<MDM_GF_GAME_CMD_S_UserFire>(ReceiveUserFire);
        em.Register<CMD_S_BulletCatchFish>(ReceiveBulletCatchFish);
        em.Register<CMD_S_SkillCatchFish>(ReceiveSkillCatchFish);
        em.Register<CMD_S_UseSkill>(ReceiveUseSkill);
        em.Register<CMD_S_UserCannonCfg>(ReceiveUserCannonCfg);
        em.Register<CMD_S_ChangeGun>(ReceiveChangeGun);
        em.Register<CMD_S_BUY_BULLET>(ReceiveBuyBullet);
        em.Register<CMD_S_BUY_SKILL_PROP>(ReceiveBuySkillProp);
        em.Register<CMD_S_MONSTER_BULLETINFO_NTF>(ReceiveMonsterBulletInfoNtf);
        em.Register<CMD_S_GET_RELIEF>(GetReliefMsgHandler);
        em.Register<MDM_GF_GAME_SUB_S_PROP_DROP_NTF>(PropDropHandler);
        em.Register<CMD_S_GameTaskStart>(FireNewTask_ClassicalTask);
        em.Register<CMD_S_GameTaskCancel>(OnReceiveAbortFish);
        em.Register<CMD_S_GameTaskFinish>(OnReceiveTaskFinish);
        em.Register<CMD_S_GameTaskStatus>(OnReceiveTaskStatus);
        em.Register<CMD_S_GateProp>(OnReceiveGateProp);
        em.Register<CMD_S_UserGateInfos>(OnReceiveGateLayerResult);
        em.Register<MDM_GP_MATCH_SUB_GP_MATCH_ABORT_RESULT>(AbortFishHandler);
        em.Register<MDM_GF_GAME_SUB_S_SWITCH_SCENE>(ReceiveSwitchScene);
        em.Register<CMD_S_MATCH_QUICK_END_NTF>(ReceiveMatchEnd);
        em.Register<CMD_S_MATCH_QUICK_RANK_NTF>(ReceiveMatchQuickRank);
        em.Register<CMD_S_MATCH_DAILY_RANK_NTF>(ReceiveMatchDailyRank);
        em.Register<CDM_S_OfflineGateInfo>(ReceiveGateInfo);
    }

    /// <summary>
    /// 房间的闯关信息：七彩神峰要打的层（GateId 从1起），进入房间和继续挑战时在房间设置之前下发
    /// </summary>
    private void ReceiveGateInfo(CDM_S_OfflineGateInfo resData)
    {
        // GateId counts from 1 and qcsfLayer from 0, so GateId 3 stores layer 2. Other gate types
        // ignore the message.
        if (gateSubType == GateSubType.QCSF)
        {
            qcsfLayer = resData.GateId - 1;
        }
    }

    /// <summary>
    /// 比赛结束：显示排名
    /// </summary>
    private void ReceiveMatchEnd(CMD_S_MATCH_QUICK_END_NTF resData)
    {
        UIManager.Instance.ShowUIForms(UIName.EndMatchResultPanel, resData);
    }

    /// <summary>
    /// 切换场景：场上的鱼全部离场，切换的一秒内不开火
    /// </summary>
    private void ReceiveSwitchScene(MDM_GF_GAME_SUB_S_SWITCH_SCENE resData)
    {
        Debug.Log("switch scene, bk_index: " + resData.bk_index);
        // The flag stops FiredBullets.Update from sending fire messages until the one-shot timer
        // clears it one second later.
        FiredBullets.isSwitchingScene = true;
        // The loop walks a copy made by ToArray, so handlers that change the fish list do not
        // disturb the iteration.
        foreach (FishProp fishProp in SingletonListMgr<FishProp>.Instance.GetList().ToArray())
        {
            // These are the same two calls that run when a fish finishes its path, so a scene
            // switch treats every fish as having swum away.
            PreHandleFishDieOrMoveEnd(fishProp.fishGo.transform.parent.gameObject, Convert.ToUInt32(fishProp.ID));
            fishDieOrMoveTweenComplete(fishProp);
        }
        Timers.inst.Add(1f, 1, delegate (object param) { FiredBullets.isSwitchingScene = false; });
    }

    /// <summary>
    /// 用户进入：记下用户，自己的座位和桌子
    /// </summary>
    private void ReceiveUserCome(MDM_GR_USER_SUB_GR_USER_COME resData)
    {
        // Any earlier entry under this user id is removed first, so a repeated arrival replaces
        // the record instead of adding a second one.
        Singleton<SingletonListMgr<UserComeOrMatchProp>>.Instance.Remove(resData.UserInfoHead.UserID.ToString());
        Singleton<SingletonListMgr<UserComeOrMatchProp>>.Instance.Add(new UserComeOrMatchProp() { ID = resData.UserInfoHead.UserID.ToString(), userCome = resData });
        // Only the local user's arrival sets the chair and table ids that handlers such as
        // OnChangeGun and OnEquipSkillButtonSwitch compare against.
        if (resData.UserInfoHead.UserID == MainUI.LoginMsg.dwUserID)
        {
            BulletCount.MyUniqueChairID = resData.UserInfoHead.ChairID;
            BulletCount.MyTableID = resData.UserInfoHead.TableID;
        }
    }

    /// <summary>
    /// 游戏场景：每个座位的每个炮台
    /// </summary>
    private void ReceiveGameStatus(CMD_S_GameStatus resData)
    {
        gameStatus = resData;
        SurroundingWalls.Build(spawnPointZ);
        // gameStatusInfo holds every chair's cannons in one flat array. With 4 gun_value entries
        // and 8 status entries, each chair has 2 cannons, and chair 1's cannons sit at indexes 2
        // and 3.
        int cannonCount = resData.gameStatusInfo.Length / resData.gun_value.Length;
        for (ushort uChairID = 0; uChairID < resData.gun_value.Length; uChairID++)
        {
            for (int i = 0; i < cannonCount; i++)
            {
                RefreshGameStatusData(uChairID, uChairID * cannonCount + i, i);
            }
        }
        // The prop bar data is rebuilt from the status, and setting numItems makes the list render
        // that many items.
        propInfoList.Clear();
        propInfoList.AddRange(resData.propInfo);
        propList.numItems = propInfoList.Count;
    }

    /// <summary>
    /// 鱼的轨迹：在轨迹起点放鱼，沿轨迹游动，游完离场
    /// </summary>
    private void ReceiveFishTrace(MDM_GF_GAME_SUB_S_FISH_TRACE_NTF resData)
    {
        FishTable fishTable = LoadTables.GetInstance().GetValue<FishTable>((int)resData.fish_kind_id);
        TraceTable traceTable = LoadTables.GetInstance().GetValue<TraceTable>((int)resData.trace_id);
        if (ProtoListener.FISH_PARENT == null)
        {
            ProtoListener.FISH_PARENT = new GameObject("FishParent").transform;
        }
        // Fish containers are pooled per 3D resource id. A queued container is reused with its
        // model; otherwise a new container is built around a model loaded by FishResPropTable's
        // resName.
        if (!ProtoListener.cacheCrowds.ContainsKey(fishTable.resource3DID))
        {
            ProtoListener.cacheCrowds.Add(fishTable.resource3DID, new Queue<GameObject>());
        }
        GameObject fishContainer;
        if (ProtoListener.cacheCrowds[fishTable.resource3DID].Count > 0)
        {
            fishContainer = ProtoListener.cacheCrowds[fishTable.resource3DID].Dequeue();
        }
        else
        {
            fishContainer = new GameObject("fish_" + fishTable.resource3DID);
            GameObject model = LoadPrefabFactory.Load3DPrefab(LoadTables.GetInstance().GetValue<FishResPropTable>(fishTable.resource3DID).resName);
            model.transform.SetParent(fishContainer.transform);
            // CheckRendering is added only to newly built models. Reused models keep theirs, and
            // it is read back below and pointed at the new FishProp.
            model.AddComponent<CheckRendering>();
        }
        fishContainer.transform.SetParent(ProtoListener.FISH_PARENT);
        fishContainer.transform.position = traceTable.pointOfBirth;
        fishContainer.SetActive(true);
        // The model is the container's first child. The container moves along the path, while the
        // model is reset to unit scale.
        GameObject fishGo = fishContainer.transform.GetChild(0).gameObject;
        fishGo.transform.localScale = Vector3.one;
        FishProp fishProp = new FishProp()
        {
            ID = resData.fish_uid.ToString(),
            fishKindID = resData.fish_kind_id,
            curBlood = resData.Blood,
            maxBlood = resData.Blood,
            fishGo = fishGo,
            fishBoxColliders = fishGo.GetComponentsInChildren<BoxCollider>(),
            checkRendering = fishGo.GetComponent<CheckRendering>(),
        };
        fishProp.checkRendering.fishProp = fishProp;
        SingletonListMgr<FishProp>.Instance.Add(fishProp);
        ProtoListener.FishAliveForeverLog("fish trace fish_uid: " + resData.fish_uid + " ,fish_kind_id: " + resData.fish_kind_id + " ,trace_id: " + resData.trace_id + " ," + fishTable.name);
        // The tween is stored per container. DOPath moves the container through the trace's points
        // over traceTable.duration seconds on a Catmull-Rom curve at linear speed, turning it to
        // look along the path.
        ProtoListener.fishTweenersDict[fishContainer] = fishContainer.transform.DOPath(traceTable.pathes.ToArray(), traceTable.duration, PathType.CatmullRom, PathMode.Full3D, 10).SetLookAt(0.001f, f.FISH_LOOK_AT).SetEase(Ease.Linear)
            .OnComplete(delegate ()
            {
                // At the path's end the fish leaves through the same two steps a scene switch
                // uses.
                PreHandleFishDieOrMoveEnd(fishContainer, resData.fish_uid);
                fishDieOrMoveTweenComplete(fishProp);
            });
    }
    #endregion

    #region 炮台
    /// <summary>
    /// 每个逻辑座位一个飘金币数的文字，第一次用到时建，不用时放在屏幕外
    /// </summary>
    private void MakeChairMarkers()
    {
        // Only empty slots get a marker, so repeated calls from the getters create each marker
        // once. New markers start at HIDE_POS.
        for (int i = 0; i < logicChairIDMarkerContainers.Length; i++)
        {
            if (logicChairIDMarkerContainers[i] == null)
            {
                GameObject marker = new GameObject("chair_marker_" + i);
                marker.transform.position = HIDE_POS;
                serverChairIDTextMeshes[i] = marker.AddComponent<TextMesh>();
                logicChairIDMarkerContainers[i] = marker.transform;
            }
        }
    }

    private void Destroy(Object obj)
    {
        Object.Destroy(obj);
    }

    /// <summary>
    /// 座位上炮台的全部设置：炮台属性、开火、炮倍和能量
    /// </summary>
    private void OnCannonMultipleChanged(ushort uChairID, int selfIndex, uint cannonID, int gunValue, long bodyMoney, uint initialEnergy, uint maxEnergy, int initiativeSkillId, tagPlayerFairyInfo fairyInfo, AmuletInfo userAmulet)
    {
        // The cannon prop is set before firing and gun changes are applied. The max energy is
        // stored before ModifyBulletNumAccordingToPromptReach runs, because that call moves the
        // bar only when the max is above 0.
        CannonProp cannonProp = FishingUtility.GetCannonProp(uChairID, cannonID);
        cannonProp.SetCannopProp(uChairID, cannonID, gunValue, initiativeSkillId, fairyInfo, userAmulet);
        cannonProp.selfIndex = selfIndex;
        CannonStartFire(uChairID, cannonID, bodyMoney, 0, selfIndex);
        OnChangeGun(uChairID, cannonID, gunValue);
        cannonMaxEnergy[FishingUtility.GetLogicChairID(uChairID, cannonID)] = maxEnergy;
        ModifyBulletNumAccordingToPromptReach(uChairID, initialEnergy, 0);
    }

    /// <summary>
    /// 炮台装备的技能：记到炮台的技能管理
    /// </summary>
    private void OnEquipSkillButtonSwitch(ushort uChairID, uint cannonID, int[] equipmentIDs, int fairyID, AmuletInfo userAmulet)
    {
        // The config is indexed by chair, then by cannon id minus 1, so cannon ids start at 1. The
        // string found there keys the skill manager list.
        string id = Main.uChairIdCannonIdConfig[uChairID][cannonID - 1];
        SkillPropMgr skillProp = Singleton<SingletonListMgr<SkillPropMgr>>.Instance.GetItem(id);
        if (skillProp == null)
        {
            skillProp = new SkillPropMgr() { ID = id };
            Singleton<SingletonListMgr<SkillPropMgr>>.Instance.Add(skillProp);
        }
        // The list is cleared and refilled, so it holds at most the cannon's initiative skill, and
        // a skill id of 0 adds nothing.
        skillProp.skillIDs.Clear();
        CannonProp cannonProp = FishingUtility.GetCannonProp(uChairID, cannonID);
        if (cannonProp != null && cannonProp.InitiativeSkillId != 0)
        {
            skillProp.skillIDs.Add(cannonProp.InitiativeSkillId);
        }
        // For the local chair the battle's own skill manager copies the list and cannon id, which
        // SkillIconClicked, OnPropItemClick and SetBulletRes then use.
        if (uChairID == BulletCount.MyUniqueChairID)
        {
            skillPropMgr.cannonID = cannonID;
            skillPropMgr.skillIDs.Clear();
            skillPropMgr.skillIDs.AddRange(skillProp.skillIDs);
        }
    }

    /// <summary>
    /// 炮倍变化
    /// </summary>
    private void OnChangeGun(ushort uChairID, uint cannonID, int gunValue)
    {
        OnCannonMultipleChanged(uChairID, cannonID, gunValue);
        // Only a change on the local chair updates curGunValue, the value ChangeFireValue steps
        // from.
        if (uChairID == BulletCount.MyUniqueChairID)
        {
            curGunValue = gunValue;
        }
    }

    /// <summary>
    /// 用户的炮台配置回来后，按配置的第一个炮台换炮
    /// </summary>
    private void RequestHandlerToChangeCannon()
    {
        // Reads the shared cannon config. With no cannons listed curHullNum keeps its value;
        // otherwise it takes the first id.
        CMD_S_UserCannonCfg cfg = Singleton<CMD_S_UserCannonCfg>.Instance;
        if (cfg.CannonCount > 0)
        {
            curHullNum = cfg.CannonIDs[0];
        }
    }

    /// <summary>
    /// 记下炮台能量，能量条按能量显示
    /// </summary>
    private void ModifyBulletNumAccordingToPromptReach(ushort uniqueChairID, uint energy, uint addEnergy)
    {
        // Every cannon of the chair gets the same energy plus addEnergy, e.g. 40 with 5 added
        // stores 45 in each of its logic chair slots.
        List<CannonProp> cannonProps = FishingUtility.GetCannonProps(uniqueChairID);
        for (int i = 0; i < cannonProps.Count; i++)
        {
            ushort logicChairID = FishingUtility.GetLogicChairID(uniqueChairID, cannonProps[i].cannonID);
            cannonEnergy[logicChairID] = energy + addEnergy;
            // Only the local chair moves the bar, and only after a max energy has been stored for
            // that slot.
            if (uniqueChairID == BulletCount.MyUniqueChairID && cannonMaxEnergy[logicChairID] > 0)
            {
                m_bulletCapacityBar.max = cannonMaxEnergy[logicChairID];
                m_bulletCapacityBar.value = cannonEnergy[logicChairID];
            }
        }
    }

    private void AddCannonEnergy(ushort uniqueChairID, uint addEnergy, int type)
    {
        List<CannonProp> cannonProps = FishingUtility.GetCannonProps(uniqueChairID);
        if (cannonProps.Count > 0)
        {
            // The first cannon's stored energy is the base, so each of the chair's cannons ends at
            // that value plus addEnergy. A chair with no cannons is left alone.
            ModifyBulletNumAccordingToPromptReach(uniqueChairID, cannonEnergy[FishingUtility.GetLogicChairID(uniqueChairID, cannonProps[0].cannonID)], addEnergy);
        }
    }

    /// <summary>
    /// 能量不足的提示：能量条闪一下
    /// </summary>
    private void FlashPrompt()
    {
        m_bulletCapacity.visible = true;
        bullet_capacity_effect.visible = true;
        // A one-shot 0.5 s timer hides the effect again, while the capacity bar stays visible.
        Timers.inst.Add(0.5f, 1, delegate (object param) { bullet_capacity_effect.visible = false; });
    }

    /// <summary>
    /// 炮台播放动画，播完回到下一个动画
    /// </summary>
    private void SwitchCannonAni(ushort uniqueChairID, string aniName, bool isLoop, uint cannonID, string nextAniName)
    {
        SetCannonUrl(uniqueChairID, aniName, isLoop, cannonID, nextAniName);
    }

    private void SetCannonUrl(ushort uniqueChairID, string aniName, bool isLoop, uint cannonID, string nextAniName)
    {
        // The cannon slot is found from the logic chair id of this chair and cannon id.
        FishCannon cannon = modelGos[FishingUtility.GetLogicChairID(uniqueChairID, cannonID)];
        if (cannon.modelView != null && !string.IsNullOrEmpty(aniName))
        {
            // 炮台的模型按炮台id加载（同一个炮台不重复加载），再播动画
            cannon.modelView.LoadModel((int)cannonID, null, null, default(Vector3), default(Vector3), false, null, true);
            cannon.modelView.playAnim(aniName);
        }
        // The state switch runs even when the model view or the animation name is missing.
        SwitchCannonAniState(uniqueChairID, aniName, isLoop, cannonID, nextAniName);
    }

    /// <summary>
    /// 普攻特效0.5秒后关掉
    /// </summary>
    private void SwitchPuGong(object param)
    {
        // Turns off the attack effect on every cannon slot, not only the one that fired. The
        // object parameter matches the Timers callback.
        for (int i = 0; i < modelGos.Length; i++)
        {
            if (modelGos[i].pugongGo != null)
            {
                modelGos[i].pugongGo.SetActive(false);
            }
        }
    }

    private void OnFinishedTweening(ushort logicID)
    {
        // This logic chair's ready flag is cleared before the tween callback runs.
        cannonTransitionQueueReadyUpdate[logicID] = false;
        CannonProp cannonProp = FishingUtility.GetCannonPropOfLogicChairID(logicID);
        if (cannonProp != null)
        {
            CreateMetalTweenCallback(cannonProp.uniqueChairID, cannonProp.cannonID);
        }
    }

    private void OnIncreaseFireValue(EventContext context)
    {
        ChangeFireValue(1);
    }

    private void OnMinusFireValue(EventContext context)
    {
        ChangeFireValue(-1);
    }

    /// <summary>
    /// 加减炮倍，在房间的炮倍范围内：请求服务器换炮倍，回来的炮台变化通知（CMD_S_ChangeGun）再改炮倍
    /// </summary>
    private void ChangeFireValue(int step)
    {
        // The room's entry record is read under key 1. Without it, group 0's limit row is used.
        MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM enterRoom = Singleton<SingletonDictMgr<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>>.Instance.GetItem(1);
        CannonLimitTable limit = LoadTables.GetInstance().GetValue<CannonLimitTable>(enterRoom != null ? enterRoom.GroupID : 0);
        // The value is clamped to the range max(Min,1) to max(Max,1). With Min 10 and Max 100,
        // stepping +1 from 100 stays at 100 and nothing is sent, while stepping -1 from 50 gives
        // 49 and a request goes out.
        int gunValue = Math.Min(Math.Max(curGunValue + step, Math.Max(limit.Min, 1)), Math.Max(limit.Max, 1));
        if (gunValue != curGunValue)
        {
            Network.FishNetwork.SendNetWorkMessage(new CMD_C_BOOM_LEVE() { BoomLeveNow = curGunValue, BoomLeveUp = gunValue });
        }
    }
    #endregion

    #region 鱼
    /// <summary>
    /// 鱼死亡：飘分，鱼死亡动画后离场
    /// </summary>
    private void KillHandlerGold(tagFishUidKind fishKind, bool isMe, int skillID)
    {
        FishProp fishProp = SingletonListMgr<FishProp>.Instance.GetItem(fishKind.fish_uid.ToString());
        // The score floats only for the local user's catches with a positive score on a fish still
        // in the list. The result handling below runs in every case.
        if (fishProp != null && isMe && fishKind.fish_score > 0)
        {
            // The fish's world position is converted with FishingUtility.GetFGuiScreenPos, the
            // same conversion FguiComFollow uses.
            UIManager.Instance.ShowUIForms(new AddNum(), AddNumType.common, fishKind.fish_score, (Vector2)FishingUtility.GetFGuiScreenPos(GetCrtGameObjectAccurateValue(fishProp.fishGo)));
        }
        RelativeFishResultData(fishKind, false, skillID);
    }

    /// <summary>
    /// 金币场的特殊鱼：普通死亡特效之外的金币效果
    /// </summary>
    private void ShowSpFishGold(tagFishUidKind fishKind, ushort uniqueChairID, uint cannonID)
    {
        ShowNomalDeathEffect(fishKind, uniqueChairID, cannonID);
    }

    /// <summary>
    /// 飘血
    /// </summary>
    private void ShowBloodChaCom(int val, int efType, Vector3 worldPos)
    {
        ShowEffectText(val, efType, worldPos);
    }

    /// <summary>
    /// 鱼模型的中心位置
    /// </summary>
    private Vector3 GetCrtGameObjectAccurateValue(GameObject fishGo)
    {
        return fishGo.transform.position;
    }

    /// <summary>
    /// 已经开局（座位和炮台都已就绪）
    /// </summary>
    private bool IsLvStart()
    {
        // gameStatus is set by ReceiveGameStatus, so this stays false until that message has
        // arrived.
        return isUIInit && gameStatus != null;
    }

    private PoolableFguiObjData GetFeaturedMetalInfo(string resID, GComponent parent, Vector3 fguiPos, Vector3 scale)
    {
        PoolableFguiObjData data = SpawnFGuiObj(resID, parent, fguiPos, Vector3.zero);
        data.go.transform.localScale = scale;
        return data;
    }

    /// <summary>
    /// 道具飞向自己的炮台
    /// </summary>
    private void FlyPropIcon(uint propID, uint propCount, Vector2 fromPos, ushort uChairID, uint cannonID)
    {
        FireFish_Tempo(propID, propCount, fromPos, uChairID, cannonID);
    }

    /// <summary>
    /// 自己拾取的道具加到道具栏
    /// </summary>
    private void PickUpBoxAdded(uint propID, uint propCount)
    {
        // The matching slot gets the picked count added in place. A prop not already on the bar is
        // ignored, since no slot is created.
        for (int i = 0; i < skillLeftNumList.Count; i++)
        {
            if (skillLeftNumList[i].PropID == propID)
            {
                skillLeftNumList[i] = new tagPlayerPropInfo() { PropID = propID, PropCount = skillLeftNumList[i].PropCount + propCount };
                (propList.GetChildAt(i) as BattlePropItem).propCountTextField.text = skillLeftNumList[i].PropCount.ToString();
                return;
            }
        }
    }

    private void AddPropToBar(int index, int propID, int propCount, bool isAdd)
    {
        PickUpBoxAdded((uint)propID, (uint)propCount);
    }

    private void PropItemRenderer(int index, GObject obj)
    {
        (obj as BattlePropItem).SetItem(index, skillLeftNumList[index].PropID, skillLeftNumList[index].PropCount);
    }

    /// <summary>
    /// 点道具栏的道具：冷却好了就请求用道具的技能（PropSkillTable），剩下的数量由服务器回（CMD_S_BUY_SKILL_PROP）
    /// </summary>
    private void OnPropItemClick(EventContext context)
    {
        BattlePropItem item = (BattlePropItem)context.data;
        // Clicks are ignored while the item's cooldown grid blocks them.
        if (!item.cooldownGrid.isCanClick)
        {
            return;
        }
        // The prop id comes from the item's position in the bar, which matches skillLeftNumList
        // because the bar renders from it. PropSkillTable then maps that prop to the skill id that
        // is sent.
        int propID = (int)skillLeftNumList[propList.GetChildIndex(item)].PropID;
        Network.FishNetwork.SendNetWorkMessage(new CMD_C_UseSkill() { cannonId = (int)skillPropMgr.cannonID, SkillId = LoadTables.GetInstance().GetValue<PropSkillTable>(propID).skillID });
    }
    #endregion

    #region 房间
    /// <summary>
    /// 金币场：按房间组定金币场类型
    /// </summary>
    private void RefreshGold()
    {
        MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM enterRoom = Singleton<SingletonDictMgr<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>>.Instance.GetItem(1);
        if (enterRoom == null)
        {
            return;
        }
        // The groups are checked in order: HDCY first, then LYDB, and a group in neither becomes
        // YMBZ. Without an entry record the type is left as it was.
        if (MainUI.hdcyGroupIDs.Contains(enterRoom.GroupID))
        {
            goldSubType = GoldSubType.HDCY;
        }
        else if (MainUI.lydbGroupIDs.Contains(enterRoom.GroupID))
        {
            goldSubType = GoldSubType.LYDB;
        }
        else
        {
            goldSubType = GoldSubType.YMBZ;
        }
        CheckToggleBulletWH();
    }

    /// <summary>
    /// 闯关：任务目标和波次
    /// </summary>
    private void RefreshGate()
    {
        // Every call resets the wave to 1 and kills to 0. Only QCSF also resets its timer and
        // recounts the waves.
        curGateWave = 1;
        gateFishKilled = 0;
        if (gateSubType == GateSubType.QCSF)
        {
            // 这一层从第一波重新出鱼；波数是这一层的组在时间轴里的最大波次
            gateTimerCount = 0;
            timerAxisSpawnTimes.Clear();
            gt.SetData(commonGateTableID);
            waveCount = 0;
            // waveCount ends as the largest wave among this group's rows, e.g. rows with waves 1,
            // 3 and 2 give 3. With no matching rows it stays 0.
            foreach (object row in LoadTables.GetInstance().GetDict<TimerAxis_QcsfTable>().Values)
            {
                TimerAxis_QcsfTable dt = (TimerAxis_QcsfTable)row;
                if (dt.groupid == GetQcsfGroupID())
                {
                    waveCount = Math.Max(waveCount, dt.wave);
                }
            }
        }
        CheckToggleBulletWH();
        CheckLayerState();
    }

    /// <summary>
    /// 七彩神峰一层打完（星级0为输）：留在房间里，赢了显示这一层、用时（秒）和奖励，输了显示奖励；
    /// 奖励是结算的奖励列表，结算道具（rewardPropId，0为没有）另列
    /// </summary>
    private void ShowQcsfLayerResult(CMD_S_UserGateInfos a)
    {
        List<peakReward> rewards = new List<peakReward>();
        // Every reward entry is copied, and the same list feeds both the win screen and the loss
        // screen.
        for (int i = 0; i < a.rewardInfos.Length; i++)
        {
            rewards.Add(new peakReward { rewardPropId = a.rewardInfos[i].propId, rewardPropNum = a.rewardInfos[i].Num });
        }
        rw_gk.visible = false;
        if (a.starlevel == 0)
        {
            UIManager.Instance.ShowUIForms("MountainCheckoutFail", rewards);
            return;
        }
        List<peakReward> bonus = new List<peakReward>();
        if (a.rewardPropId != 0)
        {
            bonus.Add(new peakReward { rewardPropId = a.rewardPropId, rewardPropNum = a.rewardPropNum });
        }
        // timeMsec is in milliseconds and integer division drops the remainder, so 65,900 shows as
        // 65 seconds.
        UIManager.Instance.ShowUIForms("MountainCheckoutSucess", qcsfLayer, a.timeMsec / 1000, rewards, bonus);
    }

    private void SetBulletRes()
    {
        // Uses the cannon id last recorded in the skill manager by OnEquipSkillButtonSwitch.
        crtBulletRes = FishingUtility.GetBulletResIDs(BulletCount.MyUniqueChairID, skillPropMgr.cannonID);
    }

    private void SetBulletWidth()
    {
        BulletCountLayer().visible = true;
    }

    /// <summary>
    /// 能量条
    /// </summary>
    private void SetJProgress()
    {
        RushFrenzyBg().visible = true;
        RushFrenzyProgressBar().value = 0;
    }

    private void SetLayerBottomVisible(bool visible)
    {
        prop.visible = prop_gk.visible = visible;
    }

    private void StopMoveWH()
    {
        isMoveRight = false;
        btnMove.visible = true;
    }

    private void ResetPageTimerByPeriod()
    {
        Timers.inst.Remove(TimeUp_Task);
    }

    /// <summary>
    /// 闯关道具的倒计时，每秒一次，到0时隐藏
    /// </summary>
    private void CountGatePropTime(object param)
    {
        // The timer removes itself when the count reaches 0, and a value already at or below 0
        // hides everything on the next tick.
        gatePropTime--;
        if (gatePropTime <= 0)
        {
            Timers.inst.Remove(CountGatePropTime);
            gatePropTimer.visible = gatePropTimerImg.visible = gatePropIcon.visible = false;
        }
    }

    /// <summary>
    /// 收起鱼来袭的提示
    /// </summary>
    private void RemoveCommon(object param)
    {
        // Clearing the block lets the next incoming-fish warning show.
        redbox.visible = false;
        canShowIncomingFish = true;
    }

    private void PlayBGLoopMusic()
    {
        PlayFishingBgMusic();
    }

    private void ResumeBGM()
    {
        PlayFishingBgMusic();
    }

    private void PlayChapterTitle()
    {
        CheckLayerState();
    }

    private void PlayBlinkStarAnimation()
    {
        bullet_capacity_effect2.visible = true;
    }

    private void UserGetBenefitsInfoCallback(HttpConvert hc)
    {
        HttpUserGetBenefitsInfoHandler(hc);
    }

    private static void ReqStore(MallSecBuyBulletTable secBulletTable)
    {
        // buyTimes is sent as one more than the purchases made so far.
        Network.FishNetwork.SendNetWorkMessage(new CMD_C_BUY_BULLET() { groupID = secBulletTable.GroupID, buyTimes = ymbzBuyTimes + 1 });
    }
    #endregion

    #region 按钮
    /// <summary>
    /// 返回：比赛中先显示本场成绩（退出或继续），否则通知服务器退出房间，没有游戏连接时直接关闭
    /// </summary>
    private void OnBtnReturn()
    {
        // In match genres the return button only opens the panel, so no abort is sent from here.
        if (FishingUtility.GetGameGenre() == GameGenre.QUICKMATCH || FishingUtility.GetGameGenre() == GameGenre.DAILYMATCH)
        {
            UIManager.Instance.ShowUIForms(UIName.ExitMatchResultPanel, GetMatchCalculate());
            return;
        }
        // Outside matches the abort goes to the server, and its reply is handled by
        // AbortFishHandler. Only without a game link does the screen close at once.
        if (Network.FishNetwork != null)
        {
            Network.FishNetwork.SendNetWorkMessage(new MDM_GP_MATCH_SUB_GP_MATCH_ABORT());
        }
        else
        {
            UIManager.Instance.CloseOrReturnUIForms("FishingBattleUI");
        }
    }

    private void OnBtnMore()
    {
        // Toggles from the stored open flag rather than from the mask's visibility.
        SetMenuVisible(!m_isMaskOpen);
    }

    private void OnBtnMoreReturn()
    {
        SetMenuVisible(false);
    }

    /// <summary>
    /// 显示/隐藏更多菜单
    /// </summary>
    private void SetMenuVisible(bool isShow)
    {
        m_isMaskOpen = isShow;
        btnMask.visible = isShow;
    }

    /// <summary>
    /// 鱼种列表：这个房间组出现的鱼
    /// </summary>
    private void OnBtnFish()
    {
        MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM enterRoom = Singleton<SingletonDictMgr<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>>.Instance.GetItem(1);
        if (enterRoom != null)
        {
            // The list opens with the title text and the room group id, and nothing happens
            // without an entry record.
            UIManager.Instance.ShowUIForms("FishList", titleText.text, (int)enterRoom.GroupID);
        }
    }

    private void OnBtnHelp()
    {
        UIManager.Instance.ShowUIForms(nameof(HelpGameUI));
    }

    private void OnBtnChat()
    {
        openOrCloseChatPanel();
    }

    /// <summary>
    /// 打开/关闭聊天
    /// </summary>
    public void openOrCloseChatPanel()
    {
        // The flag flips first and picks the open or close transition. touchable follows it, so a
        // closed panel takes no input.
        m_isChatOpen = !m_isChatOpen;
        (m_isChatOpen ? tran_openChat : tran_closeChat).Play();
        chatPanel.touchable = m_isChatOpen;
    }

    /// <summary>
    /// 显示/隐藏炮倍升级（context 为 null 时隐藏）
    /// </summary>
    private void OnBtnBeilvClick(EventContext context)
    {
        // Passing null always hides it; otherwise each click toggles it.
        btnMuzzle_prop.visible = context != null && !btnMuzzle_prop.visible;
    }

    private void On_friend()
    {
        OnPublicAddFriendButtonClick();
    }

    private void On_other()
    {
        OnPublicViewProfileButtonClick();
    }

    /// <summary>
    /// 点技能图标：能量满时使用自己炮台的主动技能
    /// </summary>
    private void SkillIconClicked()
    {
        // Sends only when a skill is listed and the bar is full (value at least max, e.g. 100 of
        // 100). It sends the first listed skill with the recorded cannon id.
        if (skillPropMgr.skillIDs.Count == 0 || m_bulletCapacityBar.value < m_bulletCapacityBar.max)
        {
            return;
        }
        Network.FishNetwork.SendNetWorkMessage(new CMD_C_UseSkill() { cannonId = (int)skillPropMgr.cannonID, SkillId = skillPropMgr.skillIDs[0] });
    }

    private void jihuo2wa()
    {
        contentPane.GetChild("groupJihuo2wa").visible = true;
    }

    private void moveLeftCompleted()
    {
        isMoving = false;
        btn_ll.visible = false;
        btn_rr.visible = true;
    }

    private void moveRightCompleted()
    {
        isMoving = false;
        btn_ll.visible = true;
        btn_rr.visible = false;
    }

    private void moveLeftCompleted_gk()
    {
        isMoving_gk = false;
        btn_ll_gk.visible = false;
        btn_rr_gk.visible = true;
    }

    private void moveRightCompleted_gk()
    {
        isMoving_gk = false;
        btn_ll_gk.visible = true;
        btn_rr_gk.visible = false;
    }

    /// <summary>
    /// 打开/关闭排行榜
    /// </summary>
    private void onMatchRankClick()
    {
        isRankOpen = !isRankOpen;
        MatchRank.visible = isRankOpen;
        // A closed rank or missing data leaves the list empty. renderListItem indexes
        // quickRankInfos, so numItems must not exceed its count.
        rankList.numItems = isRankOpen && quickRankInfos != null ? quickRankInfos.Count : 0;
    }

    private void renderListItem(int index, GObject obj)
    {
        GComponent item = obj.asCom;
        item.GetChild("rank").text = quickRankInfos[index].rank.ToString();
        item.GetChild("name").text = quickRankInfos[index].NickName;
        item.GetChild("score").text = quickRankInfos[index].score.ToString();
    }

    /// <summary>
    /// 技能图标列表从空开始
    /// </summary>
    private void InitReddotInfo()
    {
        skillIDsListForItem.Clear();
        technologyIconList_left.numItems = technologyIconList_right.numItems = 0;
    }

    /// <summary>
    /// 集火的鱼从空开始
    /// </summary>
    private void InitFocusOnFishInfo()
    {
        fishNames.Clear();
        platformFishNames.Clear();
        // Clearing followFishProp makes FiredBullets aim at the touch point again.
        FiredBullets.followFishProp = null;
    }

    private void ReciveMonthlyCardList(HttpConvert hc)
    {
        // Only a zero code replaces the stored list; any other code keeps the old one.
        if (hc.code == 0)
        {
            monthlyCards = (List<MonthlyCardData>)hc.data;
        }
    }

    /// <summary>
    /// 买了月卡：重新取月卡列表
    /// </summary>
    private void FreshMonthCardMonthlyCardList(PayTypeChange change)
    {
        // Any PayTypeChange fetches the list again for the logged-in user, and the reply goes to
        // ReciveMonthlyCardList.
        Singleton<HttpHelper>.Instance.requestUIDTime<List<MonthlyCardData>>("InterfaceQpApi/Activity/ActivityMonthlyCardList.aspx", ReciveMonthlyCardList, MainUI.LoginMsg.dwUserID.ToString());
    }

    private void ReciveCheckUserProfit(HttpConvert hc)
    {
        // Only a non-zero code shows tips; success does nothing.
        if (hc.code != 0)
        {
            OnHttpTips(hc);
        }
    }

    private void SetControlPanelOpen(bool isOpen, int type)
    {
        controlPanel.visible = isOpen;
    }

    private void SetCannonSeatVisible(bool isShow)
    {
        cannonSeat.visible = isShow;
    }

    private void HideCannonSeat()
    {
        cannonSeat.visible = false;
    }

    private void HideLayerMsg()
    {
        layerMsg.visible = false;
    }

    private void HideCheckpoint()
    {
        checkpoint.visible = false;
    }

    private void HideWaveTips()
    {
        waveTips.visible = false;
    }

    private void OnControlPanelOpened()
    {
        controlPanel.touchable = true;
    }
    #endregion
}
