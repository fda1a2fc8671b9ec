/*
 * Runs the local cannon's firing. While the screen is held off the UI, or auto-fire is on, and no
 * scene switch is running, Update sends one fire message per FIRE_INTERVAL. Each shot aims at the
 * touch point, or at the followed fish if one is set. Fire only sends a request, and the bullets
 * come from the server's reply. The static fields are shared by every instance, so the flags and
 * the bullet id counter apply to all cannons.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 自己的炮台开火：按住屏幕（或自动开火）时每隔一段时间向瞄准点发一次开火消息，
/// 子弹由服务器的开火回包生成
/// </summary>
public class FiredBullets : MonoBehaviour
{
    /// <summary>开火的最小间隔（秒）</summary>
    public const float FIRE_INTERVAL = 0.3f;
    /// <summary>追踪的鱼，子弹朝它发射</summary>
    public static FishProp followFishProp;
    public static bool isAutoFire;
    /// <summary>切换场景时不开火</summary>
    public static bool isSwitchingScene;
    public static GComponent effectLayer;
    /// <summary>
    /// A shared counter: each bullet takes the next value, so ids keep rising across shots and
    /// instances.
    /// </summary>
    private static int bulletID;

    public Vector3 cannonWorldPos;
    public ushort uChairID;
    public uint cannonID;
    public int cannonSelfIndex;
    private bool isTouch;
    private float fireTime;

    void OnEnable()
    {
        Stage.inst.onTouchBegin.Add(OnTouchBegin);
        Stage.inst.onTouchEnd.Add(OnTouchEnd);
    }

    void OnDisable()
    {
        isTouch = false;
        Stage.inst.onTouchBegin.Remove(OnTouchBegin);
        Stage.inst.onTouchEnd.Remove(OnTouchEnd);
    }

    void OnTouchBegin(EventContext context)
    {
        // 点在界面上的不算开火
        isTouch = !Stage.isTouchOnUI;
    }

    void OnTouchEnd(EventContext context)
    {
        isTouch = false;
    }

    void Update()
    {
        if ((isTouch || isAutoFire) && !isSwitchingScene && Time.time >= fireTime)
        {
            // The next allowed time is set before firing, so holding the screen fires at most once
            // per 0.3 s, e.g. at 0.0, then no earlier than 0.3.
            fireTime = Time.time + FIRE_INTERVAL;
            // FairyGUI的触摸点y从上往下，Unity屏幕坐标y从下往上
            Vector2 screenPos = new Vector2(Stage.inst.touchPosition.x, Screen.height - Stage.inst.touchPosition.y);
            if (followFishProp != null)
            {
                screenPos = Camera.main.WorldToScreenPoint(followFishProp.fishGo.transform.position);
            }
            Fire(screenPos);
        }
    }

    /// <summary>
    /// 向屏幕点开火：有分裂技能时一次三颗子弹
    /// </summary>
    public void Fire(Vector2 screenPos)
    {
        // With the split skill one message carries three ids, e.g. with the counter at 5 it sends
        // 6, 7 and 8.
        int bulletNum = FishingUtility.GetMyMainSkillID(SkillEffect.SPLIT) != -1 ? 3 : 1;
        int[] bulletIDs = new int[bulletNum];
        for (int i = 0; i < bulletNum; i++)
        {
            bulletIDs[i] = ++bulletID;
        }
        Network.FishNetwork.SendNetWorkMessage(new MDM_GF_GAME_CMD_C_UserFire()
        {
            point = new SPoint() { x = (short)Util.GetStandardScreenXPos(screenPos.x), y = (short)Util.GetStandardScreenYPos(screenPos.y) },
            cannonId = (int)cannonID,
            bullet_idNum = bulletNum,
            bullet_idArry = bulletIDs,
        });
    }
}
