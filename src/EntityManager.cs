/*
 * Stages a two-sided battle scene and plays it out. ChangeSceneToPvp loads the "pvpBattle" scene
 * additively and sets up the camera. It then builds the battle data in one of two ways: from guide
 * tables and scene markers, or from data given earlier through SetPvpBattleData. Next,
 * LoadRealSceneData turns each role point into a BattleEntity with a pooled model and attaches
 * that role's AttackAction. After two seconds the battle starts, either as one coroutine per
 * entity or stepped on every FixedUpdate while START is set. Update ticks the entity state
 * machines and shows the result form once every entity reports battleEnd. Many static fields
 * (START, TICK, CTEND, result numbers) are shared with other battle code, and SetPvpBattleData
 * must run before LoadRealSceneData, because InitPvpData fills the user ids and role lists that
 * the later steps read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

using PvpFight35;
using QyEffect = PvpFight35.QyEffect;

using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EntityManager : MonoBehaviour
{
    #region param
    /// <summary>
    /// When true, GenBattleElem neither resets nor sums the side blood totals, SetBattleActionData
    /// skips PreLoadSkillData, and CheckPvpEnd never shows the result form.
    /// </summary>
    public static bool ISPVP = false;
    /// <summary>
    /// When set, equipment comes from battlePosDataTable instead of battleInputData, and
    /// PvpEndBattle takes the lose path with the guide form. ChangeSceneToBack clears it.
    /// </summary>
    public static bool isPvpGuide = false;

    //闯关模式
    public int pvpModel = 7;

    //闯关关卡
    public List<int> pvpArrayWaL = new List<int>();
    /// <summary>
    /// Role ids of each side in rolePointInfo order, rebuilt by InitPvpData. SetBattleActionData
    /// reads indices 0 to pvpNumL-1 and 0 to pvpNumR-1, so the counts must match these lists.
    /// </summary>
    public List<int> pvpArrayWaR = new List<int>();

    //闯关交战队伍数量
    public int pvpNumL = 7;
    /// <summary>
    /// The initial 7 only lasts until InitPvpData resets both counts to 0 and counts the role
    /// points of each side.
    /// </summary>
    public int pvpNumR = 7;

    //用户ID
    public int pvpUserIdL = -1;
    /// <summary>
    /// -1 means unassigned. InitPvpData takes the first user id it sees as the left side and the
    /// first different one as the right side.
    /// </summary>
    public int pvpUserIdR = -1;

    //用户名
    public string pvpUserNameL = "***";
    public string pvpUserNameR = "***";

    //等级
    public int pvpStrongWaL;
    public int pvpStrongWaR = 1;

    //阵法等级_血量
    public long pvpMaxBloodL;
    /// <summary>
    /// Left-side sums of hp and max hp. They are seeded from roleBlood in GenBattleElem and
    /// recomputed from live entities in freshTotalBlood.
    /// </summary>
    public long pvpValBloodL;

    public long pvpMaxBloodR;
    /// <summary>
    /// Right-side counterparts of pvpMaxBloodL and pvpValBloodL.
    /// </summary>
    public long pvpValBloodR;

    /// <summary>
    /// Counts frame steps. It rises by one each FixedUpdate while START is true and is reset to 0
    /// by StartFramePvpBattle and restorePosition.
    /// </summary>
    public static int TICK;
    /// <summary>
    /// Gates FrameIntervalBattle. StartFramePvpBattle sets it, while StartNormalPvpBattle and
    /// restorePosition clear it so that coroutine playback is not stepped a second time.
    /// </summary>
    public static bool START;

    //血量比分
    public FairyGUI.GProgressBar gLeftProgress;
    public FairyGUI.GProgressBar gRightProgress;

    /// <summary>
    /// Set in Start. LoadEntityObject reads CannonMaterialsDic through it, so Start must have run
    /// before any model is loaded.
    /// </summary>
    public static UIUtility Util;

    //战斗倒计时
    public float pvpCoutDownTime = 30;

    /// <summary>
    /// 死亡瓦娃名单
    /// </summary>
    public List<int> pvpListLoseUser = new List<int>();


    /// <summary>
    /// Parent for spawned effects. It is created once by creatFriGroup, and ClearBattleData
    /// destroys its children between battles.
    /// </summary>
    public GameObject effectNode;

    /// <summary>
    /// Forces the result form: CheckPvpEnd shows it at once, without waiting for every entity to
    /// end or for the two-second delay.
    /// </summary>
    public static bool CTEND = false;
    /// <summary>
    /// Seconds counted after all entities have ended. CheckPvpEnd shows the result once this passes
    /// 2.
    /// </summary>
    public static float delayShowEnd = 0f;

    /// <summary>
    /// Per-side entities keyed by roleId, for the left and right user. A roleId that repeats within
    /// one side makes the Add in GenBattleElem throw.
    /// </summary>
    public Dictionary<int, BattleEntity> battleEntityFriList = new Dictionary<int, BattleEntity>();
    public Dictionary<int, BattleEntity> battleEntityDriList = new Dictionary<int, BattleEntity>();

    /// <summary>
    /// Loaded models cached by roleId across battles, so GenBattleElem can reactivate them instead
    /// of loading again. ClearBattleData destroys and empties both caches.
    /// </summary>
    private Dictionary<int, outEntity> objFriList = new Dictionary<int, outEntity>();
    private Dictionary<int, outEntity> objEnyList = new Dictionary<int, outEntity>();

    /// <summary>
    /// Both sides in load order. It drives the state machine updates, the frame steps, the
    /// coroutine starts and the end check.
    /// </summary>
    private List<BattleEntity> battleEntityList = new List<BattleEntity>();
    /// <summary>
    /// Maps a userId to its side dictionary, giving getEntity a lookup by user and role in two
    /// steps.
    /// </summary>
    private Dictionary<int, Dictionary<int, BattleEntity>> battleEntityDictList = new Dictionary<int, Dictionary<int, BattleEntity>>();

    /// <summary>
    /// Filled only inside GetMulute response callbacks, one record per response with code 0.
    /// </summary>
    private List<muluteData> listMulute = new List<muluteData>();

    public static int HistoryRanking;
    public static int NewRanking;
    public static int RewardIntegral;
    public static int JoinPoints;
    public static int FinalPoints;
    public static bool Success;
    public static GiftData giftData;

    /// <summary>
    /// Parents for the left and right models. DontDestroyOnLoad keeps them alive across the
    /// additive scene loads and unloads.
    /// </summary>
    private GameObject battleFried;
    private GameObject battleDried;
    // 战斗是否准备完毕
    private bool mapPrepare = false;
    // 战斗结束
    private bool showPvpEnd = false;

    /// <summary>
    /// Source of the equipment ids used by getEquipLagic. While it is null, every role gets an
    /// empty equipment array and therefore model variant 1.
    /// </summary>
    public static FightInput battleInputData;

    /// <summary>
    /// 战斗数据相关
    /// </summary>
    public roleInfo attackPositiion;
    /// <summary>
    /// When null, SetBattleActionData attaches no actions.
    /// </summary>
    public AttackScene attectSceneData;
    public int seedRandom;

    /// <summary>
    /// 静帧相关
    /// </summary>
    public static int SecdTick;
    public static int MaxTick;

    #endregion

    #region 引导相关
    /// <summary>
    /// Marker positions read by GetShamBattlePos from Pos1..Pos6 and Cube1..Cube21. Guide tables
    /// index them with posId - 1.
    /// </summary>
    public battlePos[] battlePosList = new battlePos[6];
    public battlePos[] battleHitList = new battlePos[21];

    /// <summary>
    /// Guide battle data, built by SetShamPos and then by SetShamBattle, and passed to
    /// SetPvpBattleData by ChangeSceneToPvp.
    /// </summary>
    public FightResult resultShamData;
    #endregion

    public static bool BuyBlood = false;
    #region editor数据相关
    public static bool isStoryCam = false;
    public static BattleEntity storyEntity;
    private static EntityManager Instance;
    /// <summary>
    /// Fetches the component from the object returned by ChannelAbstractFactory.GetHlwMainGo on
    /// first use and caches it. All static helpers route through this property.
    /// </summary>
    public static EntityManager Inst
    {
        get
        {
            if (Instance == null)
            {
                Instance = ChannelAbstractFactory.GetHlwMainGo().GetComponent<EntityManager>();
                return Instance;
            }
            else
            {
                return Instance;
            }
        }
    }

    /// <summary>
    /// 0 selects the biwu ground, music and result forms. Any value above 0 selects the leitai
    /// ground, and 8 has its own gvg result forms.
    /// </summary>
    public int pvpType;
    /// <summary>
    /// Orthographic size applied on entering the battle scene. SetStoryCam also reads it as the
    /// start value of its zoom tween.
    /// </summary>
    public float orthoSize = 14f;
    private FightResult edior_resultData;
    /// <summary>
    /// Written in FixedUpdate, where Time.deltaTime is the fixed step. For example, a step of 0.02
    /// gives frameRate 50 and frameTime 20 ms.
    /// </summary>
    public static int frameRate = 0;

    public static int frameTime = 0;

    /// <summary>
    /// 技能执行时间
    /// </summary>
    public static int PvPdelayTime = 0;
    /// <summary>
    /// Skill timing values shared with the skill code, set by CreateSceneEditor and setDelayTime.
    /// </summary>
    public static int PvPShotTime = 0;
    public static int PvPAckedTime = 0;
    /// <summary>
    /// Grows to at least 2 seconds in Update. castSkillEditor only restarts playback once it is 2
    /// or more, then resets it.
    /// </summary>
    private float currenttime = 0;
    #endregion
    // Use this for initialization
    void Start()
    {
        // Caches the UI utility used for material and animator lookups in LoadEntityObject.
        Util = UIUtility.Instance;
    }

    #region Outside
    /// <summary>
    /// 提供初始化战斗物件 但未开始战斗
    /// </summary>
    public void LoadRealSceneData()
    {

        // creatFriGroup must run first because GenBattleElem parents models under its roots.
        // Clearing dictShamAction here makes the next guide build create fresh actions rather than
        // reuse ones tied to the old resultShamData.
        creatFriGroup();
        //初始化战斗物体
        battleEntityFriList.Clear();
        battleEntityDriList.Clear();

        battleEntityList.Clear();
        battleEntityDictList.Clear();
        dictShamAction.Clear();
        // GenBattleElem must create the entities before SetBattleActionData looks them up by user
        // and role.
        GenBattleElem();
        SetBattleActionData();

        // Lets Update tick the entity state machines from now until ClearBattleData.
        mapPrepare = true;
    }

    public void StartPvpGuide()
    {
        // Only opens the loading form; the scene switch happens elsewhere.
        UIManager.Instance.ShowUIForms("leitai_loading");
    }

    /// <summary>
    /// Focuses the camera on one entity: it moves in, zooms to size 9 with motion blur for 0.5 s,
    /// shakes if killData sets ShakeTime, and returns after 3 s. ShakeTime and ShakeDelay are
    /// millisecond strings: ShakeDelay "500" with ShakeTime "300" shakes from 1.5 s for 0.3 s.
    /// </summary>
    public void SetStoryCam(BattleEntity entity, killData d)
    {

        if (entity != null)
        {
            storyEntity = entity;
            isStoryCam = true;
            float ptmp = entity.gameObject.transform.localPosition.x;
            float ptmpz = entity.gameObject.transform.localPosition.z;

            GameObject battleGo = ChannelAbstractFactory.GetHlwMainGo();
            MotionBlurEffect blur = battleGo.GetComponent<MotionBlurEffect>();
            blur.enabled = true;

            // The camera keeps its fixed height and follows the entity on x with an offset and on
            // z directly.
            Camera.main.transform.DOMove(new Vector3(35.3f + ptmp - 1.5f, 29.9f, ptmpz), 0.5f);


            // The tween starts from the orthoSize field and writes only the camera, so the field
            // itself stays unchanged.
            DOTween.To(() => orthoSize, (float value) => { Camera.main.orthographicSize = value; }, 9.0f, 0.5f);
            SetDelay(0.5f, delegate { GameObject battleGo2 = ChannelAbstractFactory.GetHlwMainGo(); MotionBlurEffect blur2 = battleGo2.GetComponent<MotionBlurEffect>(); blur2.enabled = false; });

            if (d.ShakeTime != null)
            {
                float shakedelay = 0;
                if (d.ShakeDelay != null)
                    shakedelay += float.Parse(d.ShakeDelay) / 1000f;
                // The shake waits one second plus the optional delay so that it begins after the
                // zoom-in has settled.
                SetDelay(1f + shakedelay, delegate { SetShakeCamera(float.Parse(d.ShakeTime) / 1000f, 0.5f); });
            }
            // After three seconds SetNormalCam tweens back and clears storyEntity and isStoryCam.
            SetDelay(3f, delegate { SetNormalCam(); });


        }

    }

    public void SetNormalCam()
    {
        // The position is restored only while the battle scene is active, but the size tween back
        // to 14 runs in every case.
        if (SceneManager.GetActiveScene().name == "pvpBattle")
        {
            Camera.main.transform.DOMove(new Vector3(35.3f, 29.9f, 0f), 0.5f);
        }

        DOTween.To(() => Camera.main.orthographicSize, (float value) => { Camera.main.orthographicSize = value; }, 14f, 0.5f);
        SetDelay(0.5f, delegate { storyEntity = null; isStoryCam = false; });
    }
    public void ChangeSceneToPvp(bool Istanding = false)
    {
        // The callback runs only after the additive load completes, so the scene objects searched
        // for by name below exist by then.
        StartCoroutine(LoadSceneAsyn("pvpBattle", delegate ()
        {
            Scene pvpScene = SceneManager.GetSceneByName("pvpBattle");
            // Makes the loaded scene active, which is the name SetNormalCam checks before moving
            // the camera.
            SceneManager.SetActiveScene(pvpScene);
            Camera.main.transform.position = new Vector3(35.3f, 29.9f, 0f);
            Camera.main.transform.eulerAngles = new Vector3(40f, -90f, 0f);
            Camera.main.orthographic = true;
            Camera.main.orthographicSize = orthoSize;
            Camera.main.nearClipPlane = 4.2f;
            Camera.main.farClipPlane = 2000f;
            Camera.main.depth = 1;
            Time.timeScale = 1;


            // The guide path builds its data from the scene markers, which exist only after the
            // load, and then plays with coroutines. The other path uses data already set through
            // SetPvpBattleData and plays frame by frame.
            if (Istanding == true)
            {
                GetShamBattlePos();
                SetShamPos();

                SetShamBattle();
                SetPvpBattleData(resultShamData.roleInfo, resultShamData.AttackScene, resultShamData.RandSeed);
                LoadRealSceneData();
                SetDelay(2f, StartNormalPvpBattle);

            }
            else
            {

                LoadRealSceneData();
                SetDelay(2f, StartFramePvpBattle);
            }
            UIManager.Instance.CloseOrReturnUIForms("leitai_loading");
            UIManager.Instance.ShowUIForms("gameui_pvp");

            //相机切换
            GameObject stageCam = GameObject.Find("Stage Camera"); //pvp舞台相机
            // Toggles the stage camera off and on right after the scene change.
            stageCam.SetActive(false);
            stageCam.SetActive(true);

            //地面区分
            GameObject gLeitai = GameObject.Find("SceneGround_leitai"); //闯关地面
            GameObject gBiwu = GameObject.Find("SceneGround_biwu"); //比武地面
            // Exactly one ground is shown: leitai when pvpType is above 0, biwu when it is 0.
            gLeitai.SetActive(pvpType > 0);
            gBiwu.SetActive(pvpType == 0);

            // Widens the ground with the screen: width 1136 gives x scale 6.6, and width 2436
            // gives 6.6 + 1300/1300 = 7.6.
            gLeitai.transform.localScale = new Vector3(6.6f + (Screen.width - 1136f) / 1300f, 1f, 3.6f);
            gBiwu.transform.localScale = new Vector3(6.6f + (Screen.width - 1136f) / 1300f, 1f, 3.6f);
            // Runs after the entities exist, so the bars start from the real hp sums.
            freshTotalBlood();


            AudioManager.Instance.Play(pvpType == 0 ? "biwuBgm" : "leitaiBgm", false);
        }));
    }

    /// <summary>
    /// Unloads the battle scene, then frees the pooled models and effects and restores the main
    /// camera, UI, music and guide flag.
    /// </summary>
    public void ChangeSceneToBack()
    {
        StartCoroutine(UnLoadSceneAsyn("pvpBattle", delegate ()
        {
            ClearBattleData();
            ResetMainCamera();
            Time.timeScale = 1;
            UIManager.Instance.CloseOrReturnUIForms("gameui_pvp");
            AudioManager.Instance.Play("MainInterface", false);

            GameObject stageCam = GameObject.Find("Stage Camera");
            stageCam.SetActive(false);
            stageCam.SetActive(true);

            isPvpGuide = false;

        }));
    }


    /// <summary>
    /// Sets the main camera back to the perspective setup used outside battle.
    /// </summary>
    public static void ResetMainCamera()
    {
        Camera.main.transform.position = new Vector3(0, 0, -1000);
        Camera.main.transform.eulerAngles = new Vector3(0, 0, 0);
        Camera.main.orthographic = false;
        Camera.main.fieldOfView = 4.3f;
        Camera.main.nearClipPlane = 22;
        Camera.main.farClipPlane = 2000f;
        Camera.main.depth = -1f;
    }

    /// <summary>
    /// Polls the additive load once per frame and invokes cb only after isDone; a null cb is
    /// allowed.
    /// </summary>
    IEnumerator LoadSceneAsyn(string name, Action cb)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
        while (!async.isDone)
        {
            print("progress:" + async.progress);

            yield return null;
        }
        if (cb != null)
            cb();
    }

    IEnumerator UnLoadSceneAsyn(string name, Action cb)
    {
        // Looks the scene up by name, then waits for the unload to finish before invoking cb.
        Scene pvpScene = SceneManager.GetSceneByName(name);


        AsyncOperation async = SceneManager.UnloadSceneAsync(pvpScene);
        while (!async.isDone)
        {

            yield return null;
        }
        if (cb != null)
            cb();
    }

    /// <summary>
    /// Stores the battle input and derives the sides at once through InitPvpData. It must precede
    /// LoadRealSceneData.
    /// </summary>
    public void SetPvpBattleData(roleInfo rplData, AttackScene attackData, int randSeed)
    {

        attackPositiion = rplData;
        attectSceneData = attackData;
        seedRandom = randSeed;
        InitPvpData();
    }

    /// <summary>
    /// For every role on both sides, finds its entity and the action whose first skill names that
    /// role as attacker. Roles without an action are skipped, and skill data is preloaded only
    /// outside ISPVP.
    /// </summary>
    public void SetBattleActionData()
    {
        if (attectSceneData != null)
        {
            for (int i = 0; i < pvpNumL; i++)
            {
                BattleEntity tmpentity = getEntityFromId(pvpUserIdL, pvpArrayWaL[i]);
                AttackAction ack = GetAttackActionFromId(pvpUserIdL, pvpArrayWaL[i]);
                if (ack != null)
                {
                    tmpentity.SetActtectAction(ack);
                    if (!ISPVP)
                    {
                        tmpentity.PreLoadSkillData();
                    }
                }
            }
            for (int i = 0; i < pvpNumR; i++)
            {
                BattleEntity tmpentity = getEntityFromId(pvpUserIdR, pvpArrayWaR[i]);
                AttackAction ack = GetAttackActionFromId(pvpUserIdR, pvpArrayWaR[i]);
                if (ack != null)
                {
                    tmpentity.SetActtectAction(ack);
                    if (!ISPVP)
                    {
                        tmpentity.PreLoadSkillData();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Linear search matching userId and roleId on skillInfos[0].aRoleInfo, so each action needs at
    /// least one skill. The first match wins and null means none.
    /// </summary>
    private AttackAction GetAttackActionFromId(int userId, int roleId)
    {
        for (int i = 0; i < attectSceneData.attackAction.Count; i++)
        {
            rolePoint tmppoint = attectSceneData.attackAction[i].skillInfos[0].aRoleInfo;
            if (tmppoint.userId == userId && tmppoint.roleId == roleId)
            {
                return attectSceneData.attackAction[i];
            }
        }

        return null;
    }

    #endregion

    #region PvpData

    /// <summary>
    /// Two passes over the role points: the first fixes the side ids, the second collects roles.
    /// Users [5,5,9,5,9,3] give left 5 with 3 roles and right 9 with 2 roles, and user 3 is
    /// ignored.
    /// </summary>
    private void InitPvpData()
    {
        pvpArrayWaL.Clear();
        pvpArrayWaR.Clear();
        battleEntityDictList.Clear();
        //初始化战斗物体
        battleEntityFriList.Clear();
        battleEntityDriList.Clear();
        battleEntityList.Clear();
        pvpUserIdL = -1;
        pvpUserIdR = -1;

        pvpNumL = 0;
        pvpNumR = 0;

        for (int i = 0; i < attackPositiion.rolePointInfo.Count; i++)
        {
            rolePoint tmppoint = attackPositiion.rolePointInfo[i];
            if (pvpUserIdL == -1)
            {
                pvpUserIdL = tmppoint.userId;
            }
            else if (pvpUserIdR == -1 && tmppoint.userId != pvpUserIdL)
            {
                pvpUserIdR = tmppoint.userId;
            }
        }

        for (int i = 0; i < attackPositiion.rolePointInfo.Count; i++)
        {
            rolePoint tmppoint = attackPositiion.rolePointInfo[i];
            if (tmppoint.userId == pvpUserIdL)
            {
                pvpArrayWaL.Add(tmppoint.roleId);
                pvpNumL++;
            }
            if (tmppoint.userId == pvpUserIdR)
            {
                pvpArrayWaR.Add(tmppoint.roleId);
                pvpNumR++;
            }
        }
        // Clears old records before requesting new ones. getMulute returns null for a role until
        // its response has been recorded.
        listMulute.Clear();
        GetMulute(pvpUserIdL, pvpArrayWaL);
        GetMulute(pvpUserIdR, pvpArrayWaR);
    }
    //根据用户id和瓦娃id去获取他的符箓配置
    private void GetMulute(int userid, List<int> pvpArryWa)
    {
        // One request per role. luwaid is copied per iteration so each callback records its own
        // role rather than whatever i holds later.
        for (int i = 0; i < pvpArryWa.Count; i++)
        {
            var paramNameArray = CgInfo.GetParamList("uid", "userBatteryId");
            var paramValueArray = CgInfo.GetParamList(userid.ToString(), pvpArryWa[i].ToString());
            int luwaid = pvpArryWa[i];
            Singleton<HttpHelper>.Instance.RequestSameCommond<TalismanData>("InterfaceQpApi/Magic/MagicDetail.aspx",
             delegate (HttpConvert cvt)
             {
                 // Responses with a code other than 0 leave no record, so getMulute returns null
                 // for that role.
                 if (cvt.code == 0)
                 {
                     TalismanData reDate = (TalismanData)cvt.data;

                     muluteData data = new muluteData();
                     data.userId = userid;
                     data.roleId = luwaid;
                     data.quality = reDate.Quality;
                     data.amuletId = reDate.AmuletID;
                     data.YuanSoulId = reDate.YuanSoulId;
                     //记录符箓加成信息
                     listMulute.Add(data);
                 }
             }, paramNameArray, paramValueArray);
        }
    }

    /// <summary>
    /// Uses the first record matching user and role. It returns the spirit table EffectID only when
    /// YuanSoulId is non-zero, and null in every other case.
    /// </summary>
    public string getMulute(int userid, int roleid)
    {
        for (int i = 0; i < listMulute.Count; i++)
        {
            if (listMulute[i].userId == userid && listMulute[i].roleId == roleid)
            {
                if (listMulute[i].YuanSoulId != 0)
                    return LoadTables.GetInstance().GetValue<SpiritListTable>(listMulute[i].YuanSoulId).EffectID;
                return null;
            }
        }
        return null;
    }

    /// <summary>
    /// Picks the model variant from the first equipment id whose integer quotient by 1000000 is 1.
    /// That id's hundreds digit becomes the index, and any digit above 4 falls back to 0. 1000325
    /// gives 3, so prefab "Mx_dawa_004". No matching id gives "Mx_dawa_001".
    /// </summary>
    public outEntity LoadEntityObject(int roleid, int userid, int[] equalIndex)
    {
        var tmpIndex = 0;
        for (int i = 0; i < equalIndex.Length; i++)
        {
            if (equalIndex[i] / 1000000 == 1)
            {
                tmpIndex = equalIndex[i] % 1000 / 100;
                if (tmpIndex < 0 || tmpIndex > 4)
                {
                    tmpIndex = 0;
                }
                break;
            }
        }
        GameObject obj = LoadPrefabFactory.Load3DPrefab("Mx_dawa_00" + (tmpIndex + 1));

        string fried = "dawa_00" + (tmpIndex + 1) + "/Huluwa";
        string dried = "dawa_00" + (tmpIndex + 1);

        // The body node gets its material and the inner root gets a new Animator. Both come from
        // CannonMaterialsDic[roleid][tmpIndex], which must contain that role and variant.
        GameObject objfried = obj.transform.Find(fried).gameObject;
        objfried.GetComponent<Renderer>().material = Resources.Load<Material>("Materials/" + Util.CannonMaterialsDic[roleid][tmpIndex].MaterialBall);


        GameObject objdried = obj.transform.Find(dried).gameObject;
        var animator = objdried.AddComponent<Animator>();

        animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animation/" + Util.CannonMaterialsDic[roleid][tmpIndex].Controller);

        return new outEntity
        {
            obj = obj,
            animator = animator,
            objBody = objfried
        };

    }

    /// <summary>
    /// Finds the first user with a matching id and returns that user's equipment ids for the role.
    /// If the user has no such role, the break makes it return an empty array.
    /// </summary>
    private int[] getEquipLagic(int userid, int roleid)
    {
        List<int> reList = new List<int>();

        if (battleInputData == null)
        {
            return reList.ToArray();
        }

        for (int i = 0; i < battleInputData.Users.Count; i++)
        {
            if (battleInputData.Users[i].UserId == userid)
            {
                for (int j = 0; j < battleInputData.Users[i].Roles.Count; j++)
                {
                    if (battleInputData.Users[i].Roles[j].RoleId == roleid)
                    {
                        for (int w = 0; w < battleInputData.Users[i].Roles[j].Equipments.Length; w++)
                        {
                            reList.Add(battleInputData.Users[i].Roles[j].Equipments[w].ID);
                        }
                        return reList.ToArray();
                    }
                }
                break;
            }
        }
        return reList.ToArray();
    }
    /// <summary>
    /// Each root is created once and kept. The Unity null test also recreates a root if it has been
    /// destroyed.
    /// </summary>
    private void creatFriGroup()
    {
        if (!battleFried)
        {
            battleFried = new GameObject("battleFried");
            DontDestroyOnLoad(battleFried);
        }

        if (!battleDried)
        {
            battleDried = new GameObject("battleDried");
            DontDestroyOnLoad(battleDried);
        }
        if (!effectNode)
        {
            effectNode = new GameObject("effectNode");
            DontDestroyOnLoad(effectNode);
        }
    }


    /// <summary>
    /// Per role point: reuse or load the model, strip old EffectBody components, then create a
    /// BattleEntity that is positioned, parented and registered for its side. Left totals add up
    /// from zero outside ISPVP, e.g. blood 40 and 60 give max and value 100.
    /// </summary>
    private void GenBattleElem()
    {
        if (!ISPVP)
        {
            pvpMaxBloodL = 0;
            pvpValBloodL = 0;

            pvpMaxBloodR = 0;
            pvpValBloodR = 0;
        }


        for (int i = 0; i < attackPositiion.rolePointInfo.Count; i++)
        {
            rolePoint tmppoint = attackPositiion.rolePointInfo[i];
            if (tmppoint.userId == pvpUserIdL)
            {
                outEntity entityInfo = new outEntity();
                GameObject obj;
                Animator animator;
                GameObject objbody;
                if (!objFriList.ContainsKey(tmppoint.roleId))
                {
                    int[] equiplogic;
                    if (isPvpGuide) //战斗教程
                    {
                        // Guide roles take their equipment from battlePosDataTable, type 0
                        // selecting the equip column.
                        equiplogic = GetEquipLagic(tmppoint.roleId, 0).ToArray();
                    }
                    else
                    {
                        equiplogic = getEquipLagic(tmppoint.userId, tmppoint.roleId);
                    }

                    entityInfo = LoadEntityObject(tmppoint.roleId, tmppoint.userId, equiplogic);

                    obj = entityInfo.obj;
                    animator = entityInfo.animator;
                    objbody = entityInfo.objBody;

                    obj.AddComponent<EfShadow>();

                    // Cached by roleId alone, so one model per role id serves that side in later
                    // battles.
                    objFriList.Add(tmppoint.roleId, entityInfo);
                }
                else
                {
                    obj = objFriList[tmppoint.roleId].obj;
                    animator = objFriList[tmppoint.roleId].animator;
                    objbody = objFriList[tmppoint.roleId].objBody;
                    obj.SetActive(true);
                }
                // Removes EffectBody components on the root object only, not on its children, so
                // effects from an earlier battle do not carry over.
                RestEntityEffectScorpit(obj);

                obj.name = string.Format("userId_{0}_wa_{1}", tmppoint.userId, tmppoint.roleId);
                // Resets the first child's scale, since a reused model may return with a changed
                // one.
                obj.transform.GetChild(0).localScale = Vector3.one;

                BattleEntity entity = new BattleEntity(tmppoint.userId, tmppoint.roleId, obj, tmppoint.roleBlood, tmppoint.bloodLimit, animator, objbody);
                // Roles that start with no blood stay hidden but are still registered.
                entity.gameObject.SetActive(tmppoint.roleBlood > 0);
                // rolePoint yRole feeds the z axis, because the battlefield lies in the x-z plane.
                entity.gameObject.transform.localPosition = new Vector3((float)tmppoint.xRole, 0f, (float)tmppoint.yRole);
                entity.gBloodCom.visible = true;
                entity.SetBlood(tmppoint.roleBlood, tmppoint.bloodLimit);
                // Only the world blood bar is used for battle entities; the UI bar reference is
                // cleared.
                entity.gUIBloodCom = null;

                obj.transform.SetParent(battleFried.transform, false);
                entity.camp = Camp.Friend;
                // Add throws if the same roleId appears twice on one side.
                battleEntityFriList.Add(tmppoint.roleId, entity);
                battleEntityList.Add(entity);

                if (!ISPVP)
                {
                    pvpMaxBloodL += tmppoint.roleBlood;
                    pvpValBloodL += tmppoint.roleBlood;
                }
            }
            if (tmppoint.userId == pvpUserIdR)
            {
                outEntity entityInfo = new outEntity();
                GameObject obj;
                Animator animator;
                GameObject objbody;
                if (!objEnyList.ContainsKey(tmppoint.roleId))
                {
                    int[] equiplogic;
                    if (isPvpGuide) //战斗教程
                    {
                        equiplogic = GetEquipLagic(tmppoint.roleId, 0).ToArray();
                    }
                    else
                    {
                        equiplogic = getEquipLagic(tmppoint.userId, tmppoint.roleId);
                    }
                    entityInfo = LoadEntityObject(tmppoint.roleId, tmppoint.userId, equiplogic);

                    obj = entityInfo.obj;
                    animator = entityInfo.animator;
                    objbody = entityInfo.objBody;

                    obj.AddComponent<EfShadow>();

                    objEnyList.Add(tmppoint.roleId, entityInfo);
                }
                else
                {
                    obj = objEnyList[tmppoint.roleId].obj;
                    animator = objEnyList[tmppoint.roleId].animator;
                    objbody = objEnyList[tmppoint.roleId].objBody;
                    obj.SetActive(true);
                }

                RestEntityEffectScorpit(obj);
                obj.name = string.Format("userId_{0}_wa_{1}", tmppoint.userId, tmppoint.roleId);
                obj.transform.GetChild(0).localScale = Vector3.one;

                BattleEntity entity = new BattleEntity(tmppoint.userId, tmppoint.roleId, obj, tmppoint.roleBlood, tmppoint.bloodLimit, animator, objbody);
                entity.gameObject.SetActive(tmppoint.roleBlood > 0);
                entity.gameObject.transform.localPosition = new Vector3((float)tmppoint.xRole, 0f, (float)tmppoint.yRole);
                entity.gBloodCom.visible = true;
                entity.SetBlood(tmppoint.roleBlood, tmppoint.bloodLimit);
                entity.gUIBloodCom = null;

                obj.transform.SetParent(battleDried.transform, false);
                // Right-side models are turned 180 degrees to face the left side.
                obj.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                entity.camp = Camp.Elemy;
                battleEntityDriList.Add(tmppoint.roleId, entity);
                battleEntityList.Add(entity);

                if (!ISPVP)
                {
                    pvpMaxBloodR += tmppoint.roleBlood;
                    pvpValBloodR += tmppoint.roleBlood;
                }
            }
        }
        // Both Adds need a map that is empty for these keys, which InitPvpData and
        // LoadRealSceneData ensure by clearing it first.
        battleEntityDictList.Add(pvpUserIdL, battleEntityFriList);
        battleEntityDictList.Add(pvpUserIdR, battleEntityDriList);
    }
    /// <summary>
    /// Destroy on a component takes effect at the end of the frame, so the components are still
    /// attached for the rest of this frame.
    /// </summary>
    private void RestEntityEffectScorpit(GameObject root)
    {
        List<EffectBody> m_atomEffectList = new List<EffectBody>();
        foreach (var item in root.GetComponents<EffectBody>())
        {
            m_atomEffectList.Add(item);
        }
        for (int i = 0; i < m_atomEffectList.Count; i++)
        {
            Destroy(m_atomEffectList[i]);
        }
    }
    #endregion
    /// <summary>
    /// 此接口为真实表现使用
    /// </summary>
    public void StartNormalPvpBattle()
    {
        // Each entity runs its own PvpBattle coroutine, and START stays false so
        // FrameIntervalBattle does not step it as well.
        START = false;
        CTEND = false;
        showPvpEnd = false;


        delayShowEnd = 0;
        delayShowEnd = 0f;
        for (int i = 0; i < battleEntityList.Count; i++)
        {
            battleEntityList[i].battleEnd = false;
            StartCoroutine(battleEntityList[i].PvpBattle());
        }

        PvpSkillUI.Instance.btnReturn.visible = true;
        showPvpEnd = false;
    }
    /// <summary>
    /// 此接口为逐帧 每帧调用直至战斗结束
    /// </summary>
    public void StartFramePvpBattle()
    {
        // Resets each entity and takes the first step right away. Setting START last lets
        // FixedUpdate continue stepping and counting TICK from 0.
        CTEND = false;
        showPvpEnd = false;
        TICK = 0;
        delayShowEnd = 0f;
        for (int i = 0; i < battleEntityList.Count; i++)
        {
            battleEntityList[i].battleEnd = false;
            battleEntityList[i].RestPvpRestore();
            battleEntityList[i].PvpReshBattle();
        }
        PvpSkillUI.Instance.btnReturn.visible = true;
        START = true;
    }



    /// <summary>
    /// An empty list counts as not ended, so CheckPvpEnd cannot fire before any entity exists.
    /// Otherwise every entity must report battleEnd.
    /// </summary>
    public bool BattleIsEnd()
    {
        if (battleEntityList.Count == 0)
        {
            return false;
        };

        for (int i = 0; i < battleEntityList.Count; i++)
        {
            if (!battleEntityList[i].battleEnd)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Called from Update while mapPrepare is true, once per frame for each entity.
    /// </summary>
    public void UpdateMachine()
    {
        for (int i = 0; i < battleEntityList.Count; i++)
        {
            battleEntityList[i].stateMachine.Update();
        }

    }
    /// <summary>
    /// Models are destroyed three seconds later, while blood components are disposed and effects
    /// destroyed at once. battleEntityList itself is only emptied by the next InitPvpData or
    /// LoadRealSceneData.
    /// </summary>
    public void ClearBattleData()
    {
        foreach (var item in objFriList)
        {
            GameObject.Destroy(item.Value.obj, 3f);
        }
        foreach (var item in objEnyList)
        {
            GameObject.Destroy(item.Value.obj, 3f);
        }
        objFriList.Clear();
        objEnyList.Clear();

        for (int i = 0; i < battleEntityList.Count; i++)
        {
            battleEntityList[i].gBloodCom.Dispose();
            battleEntityList[i].gBloodCom = null;
        }

        for (int i = 0; i < effectNode.transform.childCount; i++)
        {
            Destroy(effectNode.transform.GetChild(i).gameObject);
        }

        CTEND = false;
        // Stops Update from ticking state machines of entities whose blood components were just
        // disposed.
        mapPrepare = false;
    }

    /// <summary>
    /// Puts every entity back to its starting position, hp and visibility from the role points, and
    /// stops frame stepping.
    /// </summary>
    public void restorePosition()
    {
        for (int i = 0; i < attackPositiion.rolePointInfo.Count; i++)
        {
            rolePoint tmppoint = attackPositiion.rolePointInfo[i];

            BattleEntity entity = getEntityFromId(tmppoint.userId, tmppoint.roleId);
            entity.gameObject.SetActive(true);
            entity.gameObject.transform.localPosition = new Vector3((float)tmppoint.xRole, 0f, (float)tmppoint.yRole);
            entity.hp = tmppoint.roleBlood;
            entity.maxhp = tmppoint.bloodLimit;
            entity.gBloodCom.visible = true;
            entity.SetBlood(tmppoint.roleBlood, tmppoint.bloodLimit);
        }
        TICK = 0;
        START = false;
    }

    /// <summary>
    /// Static access to the current instance's lookup.
    /// </summary>
    public static BattleEntity getEntityFromId(int userid, int roleid)
    {
        return Inst.getEntity(userid, roleid);
    }
    private BattleEntity getEntity(int userid, int roleid)
    {
        // Returns null when either the user or the role is unknown.
        if (battleEntityDictList.ContainsKey(userid) && battleEntityDictList[userid].ContainsKey(roleid))
        {
            return battleEntityDictList[userid][roleid];
        }
        return null;
    }

    /// <summary>
    /// Lets code outside a MonoBehaviour run coroutines on this component.
    /// </summary>
    public static Coroutine StartCorou(IEnumerator cb)
    {
        return Inst.StartCoroutine(cb);
    }

    public static void refreshHeadBlood()
    {
        Inst.freshTotalBlood();
    }

    /// <summary>
    /// Rebuilds both totals from live entity hp and maxhp. Left hp 30/100 plus 50/80 gives value 80
    /// and max 180. Bars that are not assigned are skipped.
    /// </summary>
    public void freshTotalBlood()
    {
        pvpValBloodL = 0;
        pvpMaxBloodL = 0;

        pvpValBloodR = 0;
        pvpMaxBloodR = 0;

        foreach (var kvp in battleEntityFriList)
        {
            pvpValBloodL += kvp.Value.hp;
            pvpMaxBloodL += kvp.Value.maxhp;
        }

        foreach (var kvp in battleEntityDriList)
        {
            pvpValBloodR += kvp.Value.hp;
            pvpMaxBloodR += kvp.Value.maxhp;
        }
        if (gLeftProgress != null)
        {
            gLeftProgress.max = pvpMaxBloodL;
            gLeftProgress.value = pvpValBloodL;
        }
        if (gRightProgress != null)
        {
            gRightProgress.max = pvpMaxBloodR;
            gRightProgress.value = pvpValBloodR;
        }
    }



    /// <summary>
    /// setPre runs immediately. a runs after delay seconds of scaled time, on a coroutine owned by
    /// Inst.
    /// </summary>
    public static void SetDelay(float delay, Action a, Action setPre = null)
    {
        if (setPre != null)
            setPre();
        Inst.StartCoroutine(inDelay(delay, a));
    }

    static IEnumerator inDelay(float d, Action a)
    {
        yield return new WaitForSeconds(d);
        if (a != null)
            a();
    }

    /// <summary>
    /// The shake starts from the camera's local position at the moment of this call.
    /// </summary>
    public void SetShakeCamera(float duration, float range = 0.5f)
    {

        GetValue<Vector3> posGetterDelegate = () => { return Camera.main.transform.localPosition; };
        StartCoroutine(DoShakeCamera(posGetterDelegate, duration, range));
    }
    public delegate T GetValue<out T>();

    /// <summary>
    /// Each frame offsets every axis randomly within range around the start point until duration
    /// has elapsed, then snaps back to it. Any camera move made during the shake is overwritten
    /// every frame.
    /// </summary>
    IEnumerator DoShakeCamera(GetValue<Vector3> posGetterDelegate,
                                         float duration, float range = 0.5f)
    {
        System.Random random = new System.Random();
        float deltaTime = duration;
        Vector3 origin = posGetterDelegate();
        while (deltaTime > 0)
        {
            // NextDouble is in [0,1), so each offset lies in (-range, range]: 0.25 with range 0.5
            // gives 0.25.
            float deltaX = range - (float)random.NextDouble() * 2f * range;
            float deltaY = range - (float)random.NextDouble() * 2f * range;
            float deltaZ = range - (float)random.NextDouble() * 2f * range;
            Vector3 newPos = origin + new Vector3(deltaX, deltaY, deltaZ);
            Camera.main.transform.localPosition = newPos;
            deltaTime -= Time.deltaTime;
            yield return null;
        }
        Camera.main.transform.localPosition = origin;
    }

    /// <summary>
    /// Chooses the result form from Success and pvpType. Rank change is History - New on a win and
    /// New - History on a loss: history 56, new 41 gives 15.
    /// </summary>
    void PvpEndBattle()
    {
        bool success = Success;
        if (isPvpGuide) //战斗教程
        {
            success = false;
        }


        if (success)
        {
            if (pvpType == 0)
            {
                UIManager.Instance.ShowUIForms("End_seccess_biwu", new SuccessMatchData
                {
                    rankNum = NewRanking,
                    upRandNum = HistoryRanking - NewRanking
                });
            }
            else if (pvpType == 8)
            {
                UIManager.Instance.ShowUIForms("End_gvg_seccess", NewRanking, RewardIntegral, JoinPoints, FinalPoints, 2780);
            }
            else
            {
                UIManager.Instance.ShowUIForms("End_seccess", new SuccessData
                {
                    tatalPointNum = RewardIntegral,
                    conRewardNum = JoinPoints,
                    endRewardNum = FinalPoints,
                    rankNum = NewRanking,
                    upRandNum = HistoryRanking - NewRanking,
                });
                PvpSound.Inst.PlayEffect("pvpSuccessful");
            }
            PvpSound.Inst.PlayEffect("pvpSuccessful");


        }
        else
        {
            // The guide forces this branch and fills fixed result numbers before showing its own
            // form.
            if (isPvpGuide) //战斗教程
            {
                RewardIntegral = 5136842;
                NewRanking = 241;
                HistoryRanking = 56;
                UIManager.Instance.ShowUIForms("End_lose_guide");
            }
            else if (pvpType == 0)
            {
                UIManager.Instance.ShowUIForms("End_lose_biwu", new LoseMatchData
                {
                    rankNum = NewRanking,
                    upRandNum = NewRanking - HistoryRanking
                });
            }
            else if (pvpType == 8)
            {
                UIManager.Instance.ShowUIForms("End_gvg_lose", NewRanking, RewardIntegral, 850);
            }
            else
            {
                UIManager.Instance.ShowUIForms("End_lose", new LoseData
                {
                    tatalPointNum = RewardIntegral,
                    rankNum = NewRanking,
                    upRandNum = NewRanking - HistoryRanking,
                });

            }
            PvpSound.Inst.PlayEffect("pvpLose");
        }

        // Blocks CheckPvpEnd from showing the result again until a start method clears it.
        showPvpEnd = true;
    }

    void FixedUpdate()
    {
        // Frame stats are refreshed before stepping the battle on each fixed step.
        frameRate = (int)(1.0f / Time.deltaTime);
        frameTime = (int)Math.Ceiling(Time.deltaTime * 1000);
        FrameIntervalBattle();
    }

    /// <summary>
    /// Order each frame: the editor timer, the state machines once the map is ready, then the end
    /// check.
    /// </summary>
    void Update()
    {
        if (currenttime < 2f)
        {
            currenttime += Time.deltaTime;
        }

        if (mapPrepare)
        {
            UpdateMachine();
        }

        CheckPvpEnd();
    }

    /// <summary>
    /// Steps every entity once per fixed step while START is set, and counts the step in TICK.
    /// </summary>
    void FrameIntervalBattle()
    {
        if (START)
        {
            for (int i = 0; i < battleEntityList.Count; i++)
            {

                battleEntityList[i].PvpReshBattle();
            }
            TICK += 1;
        }

    }

    /// <summary>
    /// Outside ISPVP, waits until every entity has ended and then more than 2 further seconds, or
    /// shows the result at once when CTEND is set.
    /// </summary>
    void CheckPvpEnd()
    {
        if (!showPvpEnd)
        {
            if (!ISPVP)
            {
                if (BattleIsEnd() || CTEND)
                {
                    delayShowEnd += Time.deltaTime;
                    if (delayShowEnd > 2f || CTEND)
                    {
                        PvpEndBattle();
                        showPvpEnd = true;
                    }
                }
            }
        }
    }
    #region 战斗教程

    /// <summary>
    /// 战斗教程
    /// </summary>
    public void GetShamBattlePos()
    {
        // Reads world x and z of the named guide markers. The z value is stored as yPos to match
        // how yRole is applied.
        Transform tmpTra = GameObject.Find("battleGuidePos").transform;
        for (int i = 0; i < 6; i++)
        {
            battlePosList[i].xPos = tmpTra.Find("Pos" + (i + 1)).position.x;
            battlePosList[i].yPos = tmpTra.Find("Pos" + (i + 1)).position.z;
        }
        for (int i = 0; i < 21; i++)
        {
            battleHitList[i].xPos = tmpTra.Find("Cube" + (i + 1)).position.x;
            battleHitList[i].yPos = tmpTra.Find("Cube" + (i + 1)).position.z;
        }

    }
    /// <summary>
    /// Builds six guide role points from battlePosDataTable rows 1 to 6, each placed at the marker
    /// its posId names. The seed is fixed so the guide replays the same way.
    /// </summary>
    public void SetShamPos()
    {
        resultShamData = new FightResult();
        resultShamData.RandSeed = 23661322;
        resultShamData.roleInfo = new roleInfo();
        resultShamData.roleInfo.rolePointInfo = new List<rolePoint>();
        resultShamData.roleInfo.rolePointInfo.Clear();
        for (int i = 0; i < battlePosList.Length; i++)
        {
            battlePosDataTable tmpdata = LoadTables.GetInstance().GetValue<battlePosDataTable>(i + 1);
            rolePoint tmpPoint = new rolePoint
            {
                userId = tmpdata.userId,
                roleId = tmpdata.roleId,
                roleBlood = tmpdata.roleBlood,
                bloodLimit = tmpdata.bloodLimit,
                xRole = battlePosList[tmpdata.posId - 1].xPos,
                yRole = battlePosList[tmpdata.posId - 1].yPos,
            };
            resultShamData.roleInfo.rolePointInfo.Add(tmpPoint);
        }
    }
    /// <summary>
    /// Scans rows 1 to 6 for the first row with this role and a positive equip. It returns equip
    /// for type 0 and soul for type 1, and an empty list when no row qualifies.
    /// </summary>
    public List<int> GetEquipLagic(int roleId, int type = 0)
    {
        List<int> tmpReLi = new List<int>();
        tmpReLi.Clear();
        for (int i = 0; i < 6; i++)
        {
            battlePosDataTable tmpdata = LoadTables.GetInstance().GetValue<battlePosDataTable>(i + 1);
            if (tmpdata.roleId == roleId && tmpdata.equip > 0)
            {
                if (type == 0) tmpReLi.Add(tmpdata.equip);
                if (type == 1) tmpReLi.Add(tmpdata.soul);
                break;
            }
        }

        return tmpReLi;
    }

    /// <summary>
    /// Each battleHitDataTable row becomes one skill appended to its attacker's action, in the
    /// dictionary's enumeration order. Up to three target slots are used, each only when its
    /// pVuserId is above 0.
    /// </summary>
    public void SetShamBattle()
    {

        resultShamData.AttackScene = new AttackScene();
        resultShamData.AttackScene.attackAction = new List<AttackAction>();

        Dictionary<int, object> dictHit = LoadTables.GetInstance().GetDict<battleHitDataTable>();
        foreach (var itr in dictHit)
        {
            battleHitDataTable tmpData = (battleHitDataTable)itr.Value;
            //根据userid和roleid 取AttackAction
            AttackAction tmpAttackData = GetActtackData(tmpData.userId, tmpData.roleId);
            List<impactPoint> tmpImpactPoint = new List<impactPoint>();
            //塞入impactPoint
            if (tmpData.pVuserId1 > 0)
            {
                tmpImpactPoint.Add(new impactPoint
                {
                    userId = tmpData.pVuserId1,
                    roleId = tmpData.pVroleId1,
                    criticalType = (CriticalType)tmpData.hitType1,
                    hpChange = tmpData.hpChange1,
                    isMainRole = tmpData.isMainRole1 == 1
                });
            }
            if (tmpData.pVuserId2 > 0)
            {

                tmpImpactPoint.Add(new impactPoint
                {
                    userId = tmpData.pVuserId2,
                    roleId = tmpData.pVroleId2,
                    criticalType = (CriticalType)tmpData.hitType2,
                    hpChange = tmpData.hpChange2,
                    isMainRole = tmpData.isMainRole2 == 1
                });
            }
            if (tmpData.pVuserId3 > 0)
            {

                tmpImpactPoint.Add(new impactPoint
                {
                    userId = tmpData.pVuserId3,
                    roleId = tmpData.pVroleId3,
                    criticalType = (CriticalType)tmpData.hitType3,
                    hpChange = tmpData.hpChange3,
                    isMainRole = tmpData.isMainRole3 == 1
                });
            }
            //最后 生成一个SkillInfo实例
            SkillInfo tmpSkillInfo = new SkillInfo(0)
            {
                aRoleInfo = new rolePoint
                {
                    userId = tmpData.userId,
                    roleId = tmpData.roleId,
                    xRole = battleHitList[tmpData.posId - 1].xPos,
                    yRole = battleHitList[tmpData.posId - 1].yPos,
                    skillId = tmpData.killId
                },
                bRoleInfo = tmpImpactPoint,
                eInfo = null
            };
            // Attacker position comes from battleHitList[posId - 1], so GetShamBattlePos must have
            // filled it first.
            tmpAttackData.skillInfos.Add(tmpSkillInfo);
        }
    }
    //根据userid和roleid 取AttackAction
    public Dictionary<actionData, AttackAction> dictShamAction = new Dictionary<actionData, AttackAction>();
    /// <summary>
    /// Compares key fields directly rather than relying on actionData equality. A new action is
    /// added both to the guide scene and to the cache, so later rows for the same role append to
    /// it.
    /// </summary>
    public AttackAction GetActtackData(int userid, int roleid)
    {

        foreach (var itr in dictShamAction)
        {
            if (itr.Key.userId == userid && itr.Key.roleId == roleid)
            {
                return itr.Value;
            }
        }
        AttackAction tmpAction = new AttackAction();
        tmpAction.skillInfos = new List<SkillInfo>();
        actionData tmpKey = new actionData { userId = userid, roleId = roleid };
        resultShamData.AttackScene.attackAction.Add(tmpAction);
        dictShamAction.Add(tmpKey, tmpAction);
        return tmpAction;
    }


    #endregion

    #region editor
    /// <summary>
    /// Builds a duel of two roles at z -11 and 11 with 100 blood each. Every skill id above 0 adds
    /// one action hitting the other role for -25 and leaving the attacker at 75. The scene is
    /// loaded but not started; castSkillEditor starts it.
    /// </summary>
    public void CreateSceneEditor(int _wawaIdA, int _wawaIdB, int _skillIdA, int _skillIdB, int[] _soulEfA, int[] _soulEfB, int _delayTime, int _shotTime, int _ackTime)
    {

        edior_resultData = new FightResult();
        edior_resultData.RandSeed = 2365148;
        PvPdelayTime = _delayTime;
        PvPShotTime = _shotTime;
        PvPAckedTime = _ackTime;
        edior_resultData.roleInfo = new roleInfo();
        edior_resultData.roleInfo.rolePointInfo = new List<rolePoint>();
        rolePoint tmpPointa = new rolePoint
        {
            userId = 1,
            roleId = _wawaIdA,
            roleBlood = 100,
            bloodLimit = 100,
            xRole = 0.0f,
            yRole = -11
        };
        edior_resultData.roleInfo.rolePointInfo.Add(tmpPointa);
        rolePoint tmpPointb = new rolePoint
        {
            userId = 2,
            roleId = _wawaIdB,
            roleBlood = 100,
            bloodLimit = 100,
            xRole = 0.0f,
            yRole = 11
        };
        edior_resultData.roleInfo.rolePointInfo.Add(tmpPointb);

        edior_resultData.AttackScene = new AttackScene();
        edior_resultData.AttackScene.attackAction = new List<AttackAction>();

        AttackAction tmpActiona = new AttackAction();
        tmpActiona.skillInfos = new List<SkillInfo>();
        List<impactPoint> tmpImpactPointa = new List<impactPoint>();
        if (_skillIdA > 0)
        {

            List<QyEffect.EffectData> tmpSakeEffect;


            tmpSakeEffect = new List<QyEffect.EffectData>();
            // Reads the first element, so each soul effect array must be non-empty. The effect is
            // attached only when that element is above 0.
            if (_soulEfA[0] > 0)
                tmpSakeEffect.Add(QyEffect.EffectData.FromValues(_soulEfA));

            tmpImpactPointa.Add(new impactPoint
            {
                userId = 2,
                roleId = _wawaIdB,
                xRole = 0.0f,
                yRole = 11,
                criticalType = CriticalType.None,
                hpChange = -25,
                isMainRole = true,
                effects = tmpSakeEffect
            });
            List<effectPoint> einfoa = new List<effectPoint>();

            SkillInfo tmpSkillInfoa = new SkillInfo(tickNum: 1)
            {
                aRoleInfo = new rolePoint
                {
                    userId = 1,
                    roleId = _wawaIdA,
                    xRole = 0.0f,
                    yRole = -11,
                    roleBlood = 75,
                    skillId = _skillIdA,
                    bloodLimit = 100
                },
                bRoleInfo = tmpImpactPointa,
                eInfo = einfoa
            };

            tmpActiona.skillInfos.Add(tmpSkillInfoa);
            edior_resultData.AttackScene.attackAction.Add(tmpActiona);
        }
        if (_skillIdB > 0)
        {
            AttackAction tmpActionb = new AttackAction();
            tmpActionb.skillInfos = new List<SkillInfo>();
            List<impactPoint> tmpImpactPointb = new List<impactPoint>();
            List<QyEffect.EffectData> tmpSakeEffect2 = new List<QyEffect.EffectData>();
            if (_soulEfB[0] > 0)
                tmpSakeEffect2.Add(QyEffect.EffectData.FromValues(_soulEfB));
            tmpImpactPointb.Add(new impactPoint
            {
                userId = 1,
                roleId = _wawaIdA,
                xRole = 0.0f,
                yRole = -11,
                criticalType = CriticalType.CritcalStrike,
                hpChange = -25,
                isMainRole = true,
                effects = tmpSakeEffect2
            });
            List<effectPoint> einfob = new List<effectPoint>();

            SkillInfo tmpSkillInfob = new SkillInfo(tickNum: 1)
            {
                aRoleInfo = new rolePoint
                {
                    userId = 2,
                    roleId = _wawaIdB,
                    xRole = 0.0f,
                    yRole = 11,
                    roleBlood = 75,
                    skillId = _skillIdB,
                    bloodLimit = 100
                },
                bRoleInfo = tmpImpactPointb,
                eInfo = einfob
            };
            tmpActionb.skillInfos.Add(tmpSkillInfob);
            edior_resultData.AttackScene.attackAction.Add(tmpActionb);
        }

        SetPvpBattleData(edior_resultData.roleInfo, edior_resultData.AttackScene, edior_resultData.RandSeed);
        LoadRealSceneData();

    }

    /// <summary>
    /// 此接口为editorTool逐帧测试使用
    /// </summary>
    public void castSkillEditor()
    {
        // Restarts playback only once two seconds have passed since the last restart, and resets
        // the timer.
        if (currenttime >= 2f)
        {
            StartFramePvpBattle();
            currenttime = 0;
        }
    }

    /// <summary>
    /// Updates the shared skill timings without rebuilding the scene.
    /// </summary>
    public void setDelayTime(int _delayTime, int _shotTime, int _ackTime)
    {
        PvPdelayTime = _delayTime;
        PvPShotTime = _shotTime;
        PvPAckedTime = _ackTime;
    }
    #endregion
}

/// <summary>
/// Handles for one loaded model: the prefab root, the Animator added to its inner node, and the
/// body node that carries the material.
/// </summary>
public class outEntity
{
    public GameObject obj;
    public Animator animator;
    public GameObject objBody;

}

#region 战斗相关
/// <summary>
/// 瓦娃符箓记录结构
/// </summary>
public class muluteData
{
    /// <summary>
    /// One record per successful detail response, matched on userId plus roleId. getMulute reads
    /// only YuanSoulId.
    /// </summary>
    public int userId;
    public int roleId;
    public int quality;
    public int amuletId;
    public int YuanSoulId;
}
#endregion
