/*
 * Runs the new player guide's fishing battle. Showing the form resets the bullet counters, builds
 * the walls and spawns the guide fish, which tween in from the left. It then opens TriggerGuideUI
 * and leaves a callback that opens the GuideDialogueUI step with the same ID. ExeGuideDialogue
 * either moves on to the next step or refills the bullets for the next fish. ShowHulu must run
 * before ShowHulu2, because both cannons take their model from GuideFiredBullets.cannonID.
 * UserFire spawns unpooled bullets from those cannons and keeps them in bulletList.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 新手引导的捕鱼战斗：引导鱼、两门引导炮台和引导子弹（引导子弹不进对象池，由客户端自己销毁）
/// </summary>
public class GuideFishingBattleUI : BaseUIForm
{
    private static GuideFishingBattleUI _instance;
    /// <summary>
    /// The form is created with new on first access, and every caller then shares it.
    /// </summary>
    public static GuideFishingBattleUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GuideFishingBattleUI();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 引导子弹的预制
    /// </summary>
    public const string GUIDE_BULLET = "guide_bullet";

    /// <summary>
    /// 引导鱼的 uid 到鱼种类 ID（种类是 TriggerGuideTable 里由它的死亡触发的那一步的 fishKindID）。
    /// uid 0 是渔场服务器不发的（它的鱼从 1 编起），引导鱼死的动画播完前进了渔场也不会混
    /// </summary>
    public static Dictionary<uint, int> GUIDE_FISHUID_KINDID_CONFIG = new Dictionary<uint, int>() { { 0, 1 } };

    /// <summary>
    /// 引导鱼从屏幕左边游进来，停在 GUIDE_FISH_END；游完（fishMoveEnd）才能开炮
    /// </summary>
    private static readonly Vector3 GUIDE_FISH_START = new Vector3(-12, 2, 100);
    /// <summary>
    /// The fish moves 12 units right at fixed y and z, taking GUIDE_FISH_MOVE_TIME (2 seconds), so
    /// 6 units per second.
    /// </summary>
    private static readonly Vector3 GUIDE_FISH_END = new Vector3(0, 2, 100);
    private const float GUIDE_FISH_MOVE_TIME = 2f;

    /// <summary>
    /// 飞着的引导子弹
    /// </summary>
    public static List<GameObject> bulletList = new List<GameObject>();

    /// <summary>
    /// 两门引导炮台的动画与世界坐标，按炮台序号（从 0 起）
    /// </summary>
    public Animator[] hlwAnimators = new Animator[2];
    /// <summary>
    /// Both arrays are filled by AddHulu. UserFire reads cannonWorldPos as each bullet's start
    /// point, at index guideCannonID - 1.
    /// </summary>
    public Vector3[] cannonWorldPos = new Vector3[2];

    /// <summary>
    /// UserFire increments this before use, so the first guide bullet gets 1 and the next gets 2.
    /// </summary>
    private int guideBulletID;

    /// <summary>
    /// 一条引导鱼要打的子弹数
    /// </summary>
    public const int GUIDE_FISH_BULLETS = 5;

    private GTextField goldText;
    /// <summary>
    /// Gold only grows through AddGold; showing the form writes the current total but does not
    /// reset it.
    /// </summary>
    private int gold;

    /// <summary>
    /// OnInit caches goldText, and it has to run before OnFormShown, which writes to goldText.
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("GuidePackage", "guide_battle").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        goldText = contentPane.GetChild("gold").asTextField;
    }

    /// <summary>
    /// 打开时引导鱼游进来，接着当前引导进度（TriggerGuideTable 的 ID）往下引导；这一步的引导说完，
    /// 同一进度的引导对话（GuideDialogueTable）摆出引导炮台
    /// </summary>
    protected override void OnFormShown()
    {
        base.OnFormShown();
        goldText.text = gold.ToString();
        // These reset the counters so that the first guide fish gets GUIDE_FISH_BULLETS (5) shots.
        TriggerGuideUI.maxBulletCount = GUIDE_FISH_BULLETS;
        TriggerGuideUI.bulletCount = 0;
        // 前一个界面（葫芦培养）的引导框不留在战斗上，引导鱼的框由这一步的引导对话再放
        GuideDialogueUI.ClearGuideLayer();
        // 引导子弹从引导炮台（z 0 的平面）飞出，墙建在这个平面上（按离相机的距离）
        SurroundingWalls.Build(-Camera.main.transform.position.z);
        // The fish exist before the guide step opens, so the step can refer to them.
        AddGuideFish();
        // The lambda captures a copy of the progress taken now. ExeGuideDialogue later changes
        // FishingUtility.guideProgress, and the callback must still open this step's dialogue.
        int guideDialogueID = FishingUtility.guideProgress;
        // The callback is set before TriggerGuideUI opens, so it is in place when that step ends.
        TriggerGuideUI.prexGuideEnd = () => UIManager.Instance.ShowUIForms("GuideDialogueUI", guideDialogueID);
        UIManager.Instance.ShowUIForms("TriggerGuideUI", FishingUtility.guideProgress);
    }

    /// <summary>
    /// GUIDE_FISHUID_KINDID_CONFIG 的每条引导鱼：放到鱼的层下，游到停的位置后才能开炮；引导炮瞄准的就是它们
    /// </summary>
    private void AddGuideFish()
    {
        // The parent is created here if it is missing, so the guide works even before any
        // fishing-room fish have been placed.
        if (ProtoListener.FISH_PARENT == null)
        {
            ProtoListener.FISH_PARENT = new GameObject("FishParent").transform;
        }
        // The list is cleared so that showing the form again does not add the target kinds twice.
        GuideFiredBullets.guideTargetFishKindIDs.Clear();
        foreach (KeyValuePair<uint, int> pair in GUIDE_FISHUID_KINDID_CONFIG)
        {
            FishTable fishTable = LoadTables.GetInstance().GetValue<FishTable>(pair.Value);
            // An empty queue is added the first time a resource ID appears, so the key exists for
            // later lookups by that ID.
            if (!ProtoListener.cacheCrowds.ContainsKey(fishTable.resource3DID))
            {
                ProtoListener.cacheCrowds.Add(fishTable.resource3DID, new Queue<GameObject>());
            }
            // The tween moves this container, which leaves fishGo's own local transform alone.
            GameObject fishContainer = new GameObject("fish_" + fishTable.resource3DID);
            GameObject fishGo = LoadPrefabFactory.Load3DPrefab(LoadTables.GetInstance().GetValue<FishResPropTable>(fishTable.resource3DID).resName);
            fishGo.transform.SetParent(fishContainer.transform);
            fishGo.AddComponent<CheckRendering>();
            fishContainer.transform.SetParent(ProtoListener.FISH_PARENT);
            fishContainer.transform.position = GUIDE_FISH_START;
            // ID holds the uid as a string; GetAllScreenFishUids turns it back with
            // Convert.ToUInt32. Both blood values start at PVEBlood, so the fish starts at full
            // health.
            FishProp fishProp = new FishProp()
            {
                ID = pair.Key.ToString(),
                fishKindID = (uint)pair.Value,
                curBlood = fishTable.PVEBlood,
                maxBlood = fishTable.PVEBlood,
                fishGo = fishGo,
                fishBoxColliders = fishGo.GetComponentsInChildren<BoxCollider>(),
                checkRendering = fishGo.GetComponent<CheckRendering>(),
            };
            // This back-link lets the CheckRendering component reach the FishProp it belongs to.
            fishProp.checkRendering.fishProp = fishProp;
            SingletonListMgr<FishProp>.Instance.Add(fishProp);
            GuideFiredBullets.guideTargetFishKindIDs.Add((uint)pair.Value);
            // fishMoveEnd turns true when the tween completes, and firing waits for it. With the
            // default single entry {0, 1}, uid 0 of kind 1 arrives after 2 seconds.
            fishContainer.transform.DOMove(GUIDE_FISH_END, GUIDE_FISH_MOVE_TIME).OnComplete(() => GuideFiredBullets.fishMoveEnd = true);
        }
    }

    /// <summary>
    /// 引导步骤 triggerGuideID 交给战斗：教的技能、下一条引导鱼；由鱼的死亡触发的步骤接着走下一步
    /// （那条鱼已打完，子弹数不再给，引导炮不再开火），那一步的引导说完是同一 ID 的引导对话
    /// </summary>
    public override void ExeGuideDialogue(int triggerGuideID)
    {
        base.ExeGuideDialogue(triggerGuideID);
        TriggerGuideTable table = LoadTables.GetInstance().GetValue<TriggerGuideTable>(triggerGuideID);
        // A step whose skillID is 0 keeps the skill that was set earlier.
        if (table.skillID != 0)
        {
            GuideFiredBullets.skillID = table.skillID;
        }
        // A step triggered by a fish's death, which has a next step, advances guideProgress. It
        // then chains TriggerGuideUI for nextID, followed by the dialogue with that ID. The early
        // return skips the bullet refill.
        if (table.fishKindID != 0 && table.nextID != 0)
        {
            FishingUtility.guideProgress = table.nextID;
            int guideDialogueID = table.nextID;
            TriggerGuideUI.prexGuideEnd = () => UIManager.Instance.ShowUIForms("GuideDialogueUI", guideDialogueID);
            UIManager.Instance.ShowUIForms("TriggerGuideUI", table.nextID);
            return;
        }
        // Every other step gives the next fish a fresh set of GUIDE_FISH_BULLETS shots.
        TriggerGuideUI.maxBulletCount = GUIDE_FISH_BULLETS;
        TriggerGuideUI.bulletCount = 0;
    }

    /// <summary>
    /// 第一门引导炮台换成葫芦 huluID，之后的引导子弹都用它
    /// </summary>
    public void ShowHulu(int huluID)
    {
        // cannonID is set before AddHulu, which reads it for the model. Bullets and animations
        // fired later use it too.
        GuideFiredBullets.cannonID = huluID;
        AddHulu(0);
    }

    /// <summary>
    /// 第二门引导炮台（与第一门同一个葫芦）
    /// </summary>
    public void ShowHulu2()
    {
        AddHulu(1);
    }

    private void AddHulu(int index)
    {
        // The model is the cannonFightMod of the current cannonID, shown in the graph "hulu1" for
        // index 0 or "hulu2" for index 1.
        GameObject hulu = UIUtility.Instance.ShowModel(LoadTables.GetInstance().GetValue<CannonResTable>(GuideFiredBullets.cannonID).cannonFightMod,
            contentPane.GetChild("hulu" + (index + 1)).asGraph, Vector3.zero, f.PREFAB_SCALE_IN_GGRAPH, Vector3.zero);
        hlwAnimators[index] = hulu.GetComponent<Animator>();
        cannonWorldPos[index] = hulu.transform.position;
        // The cannon ID counts from 1, to match UserFire's guideCannonID - 1 lookup.
        hulu.AddComponent<GuideFiredBullets>().GuideCannonID = (ushort)(index + 1);
    }

    /// <summary>
    /// 引导中得到的金币
    /// </summary>
    public void AddGold(int count)
    {
        gold += count;
        goldText.text = gold.ToString();
    }

    /// <summary>
    /// 播放第 index 门炮台的动作；nextAniName 不空时播完切到它
    /// </summary>
    public void PlayHlwState2(int index, string aniName, bool isLoop, uint cannonID, string nextAniName)
    {
        Animator ani = hlwAnimators[index];
        // A cannon that has not been placed yet has no Animator, so the call does nothing.
        if (ani == null)
        {
            return;
        }
        ani.Play(aniName);
        if (!string.IsNullOrEmpty(nextAniName))
        {
            DetectHlwStateAniPlayEnd detect = ani.gameObject.GetComponent<DetectHlwStateAniPlayEnd>();
            // The existing component is reused, so repeated shots do not stack more of them on the
            // cannon.
            if (detect == null)
            {
                detect = ani.gameObject.AddComponent<DetectHlwStateAniPlayEnd>();
            }
            detect.ani = ani;
            detect.cannonID = cannonID;
            detect.curState = aniName;
            detect.nextState = nextAniName;
            detect.canChangeHlwDaijiState = true;
            detect.unityAction = (animator, state) => animator.Play(state);
        }
    }

    /// <summary>
    /// 第 guideCannonID 门炮台（从 1 起）向 point（标准屏幕坐标）发射一颗引导子弹
    /// </summary>
    public void UserFire(SPoint point, ushort guideCannonID)
    {
        // guideCannonID 1 maps to index 0.
        Vector3 from = cannonWorldPos[guideCannonID - 1];
        // x and y are scaled from the standard size to the real screen. For example, with
        // STANDARD_WIDTH at 1280 and a 1920-wide screen, x 640 becomes 960. The z value is the
        // camera-to-cannon distance, so the target lies in the cannon's plane.
        Vector3 to = Camera.main.ScreenToWorldPoint(new Vector3(point.x * Screen.width / Util.STANDARD_WIDTH, point.y * Screen.height / Util.STANDARD_HEIGHT, from.z - Camera.main.transform.position.z));
        Vector3 dir = (to - from).normalized;
        // For dir (0, 1), atan2 gives 90 and the z rotation becomes 0. The -90 turns the bullet's
        // local up axis toward dir.
        float rot = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        GameObject bullet = LoadPrefabFactory.Load2DEffectPrefab(GUIDE_BULLET, from, Quaternion.Euler(new Vector3(0, 0, rot - 90)));
        DetectTrigger detectTrigger = DetectTrigger.AddComponent(bullet, ++guideBulletID);
        detectTrigger.uniqueChairID = BulletCount.MyUniqueChairID;
        detectTrigger.cannonID = (uint)GuideFiredBullets.cannonID;
        detectTrigger.bulletID = guideBulletID;
        // floorWall is the wall built by SurroundingWalls.Build when the form is shown.
        detectTrigger.beforeFloorOrCeil = SurroundingWalls.floorWall;
        // A force of 1000 is applied along the unit direction, with z at 0 so the bullet stays in
        // the plane.
        bullet.GetComponent<Rigidbody>().AddForce(10000 * 0.1f * dir.x, 10000 * 0.1f * dir.y, 0);
        // Guide bullets are not pooled; bulletList keeps track of those in flight.
        bulletList.Add(bullet);
        // The cannon plays CMActPugong once, then switches to CMActDaiji when that clip ends.
        PlayHlwState2(guideCannonID - 1, LoadTables.GetInstance().GetValue<CannonResTable>(GuideFiredBullets.cannonID).CMActPugong, false, (uint)GuideFiredBullets.cannonID, LoadTables.GetInstance().GetValue<CannonResTable>(GuideFiredBullets.cannonID).CMActDaiji);
    }
}
