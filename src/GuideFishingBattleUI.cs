using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 新手引导的捕鱼战斗：引导鱼、两门引导炮台和引导子弹（引导子弹不进对象池，由客户端自己销毁）
/// </summary>
public class GuideFishingBattleUI : BaseUIForm
{
    private static GuideFishingBattleUI _instance;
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
    /// 引导鱼的 uid 到鱼种类 ID
    /// </summary>
    public static Dictionary<uint, int> GUIDE_FISHUID_KINDID_CONFIG = new Dictionary<uint, int>();

    /// <summary>
    /// 飞着的引导子弹
    /// </summary>
    public static List<GameObject> bulletList = new List<GameObject>();

    /// <summary>
    /// 两门引导炮台的动画与世界坐标，按炮台序号（从 0 起）
    /// </summary>
    public Animator[] hlwAnimators = new Animator[2];
    public Vector3[] cannonWorldPos = new Vector3[2];

    private int guideBulletID;

    /// <summary>
    /// 一条引导鱼要打的子弹数
    /// </summary>
    public const int GUIDE_FISH_BULLETS = 5;

    private GTextField goldText;
    private int gold;

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("GuidePackage", "guide_battle").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        goldText = contentPane.GetChild("gold").asTextField;
    }

    /// <summary>
    /// 打开时接着当前引导进度（TriggerGuideTable 的 ID）往下引导
    /// </summary>
    protected override void dm()
    {
        base.dm();
        goldText.text = gold.ToString();
        TriggerGuideUI.maxBulletCount = GUIDE_FISH_BULLETS;
        TriggerGuideUI.bulletCount = 0;
        UIManager.Instance.ShowUIForms("TriggerGuideUI", FishingUtility.guideProgress);
    }

    /// <summary>
    /// 引导步骤 triggerGuideID 交给战斗：教的技能、下一条引导鱼；由鱼的死亡触发的步骤接着走下一步
    /// </summary>
    public override void ExeGuideDialogue(int triggerGuideID)
    {
        base.ExeGuideDialogue(triggerGuideID);
        TriggerGuideTable table = LoadTables.GetInstance().GetValue<TriggerGuideTable>(triggerGuideID);
        if (table.skillID != 0)
        {
            GuideFiredBullets.skillID = table.skillID;
        }
        TriggerGuideUI.maxBulletCount = GUIDE_FISH_BULLETS;
        TriggerGuideUI.bulletCount = 0;
        if (table.fishKindID != 0 && table.nextID != 0)
        {
            FishingUtility.guideProgress = table.nextID;
            UIManager.Instance.ShowUIForms("TriggerGuideUI", table.nextID);
        }
    }

    /// <summary>
    /// 第一门引导炮台换成葫芦 huluID，之后的引导子弹都用它
    /// </summary>
    public void ShowHulu(int huluID)
    {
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
        GameObject hulu = UIUtility.Instance.ShowModel(LoadTables.GetInstance().GetValue<CannonResTable>(GuideFiredBullets.cannonID).cannonFightMod,
            contentPane.GetChild("hulu" + (index + 1)).asGraph, Vector3.zero, f.PREFAB_SCALE_IN_GGRAPH, Vector3.zero);
        hlwAnimators[index] = hulu.GetComponent<Animator>();
        cannonWorldPos[index] = hulu.transform.position;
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
        if (ani == null)
        {
            return;
        }
        ani.Play(aniName);
        if (!string.IsNullOrEmpty(nextAniName))
        {
            DetectHlwStateAniPlayEnd detect = ani.gameObject.GetComponent<DetectHlwStateAniPlayEnd>();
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
        Vector3 from = cannonWorldPos[guideCannonID - 1];
        Vector3 to = Camera.main.ScreenToWorldPoint(new Vector3(point.x * Screen.width / Util.STANDARD_WIDTH, point.y * Screen.height / Util.STANDARD_HEIGHT, from.z));
        Vector3 dir = (to - from).normalized;
        float rot = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        GameObject bullet = LoadPrefabFactory.Load2DEffectPrefab(GUIDE_BULLET, from, Quaternion.Euler(new Vector3(0, 0, rot - 90)));
        DetectTrigger detectTrigger = DetectTrigger.AddComponent(bullet, ++guideBulletID);
        detectTrigger.uniqueChairID = BulletCount.MyUniqueChairID;
        detectTrigger.cannonID = (uint)GuideFiredBullets.cannonID;
        detectTrigger.bulletID = guideBulletID;
        detectTrigger.beforeFloorOrCeil = SurroundingWalls.floorWall;
        bullet.GetComponent<Rigidbody>().AddForce(10000 * 0.1f * dir.x, 10000 * 0.1f * dir.y, 0);
        bulletList.Add(bullet);
        PlayHlwState2(guideCannonID - 1, LoadTables.GetInstance().GetValue<CannonResTable>(GuideFiredBullets.cannonID).CMActPugong, false, (uint)GuideFiredBullets.cannonID, LoadTables.GetInstance().GetValue<CannonResTable>(GuideFiredBullets.cannonID).CMActDaiji);
    }
}
