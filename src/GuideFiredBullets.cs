/*
 * Fires the player's cannon during the guided fishing stage. OnEnable hooks Stage touch events; a
 * touch that raycasts onto a fish or the fishing background sets isTouch, and a touch end clears
 * it. Update fires at most every 0.2s while touched and while the shared static gates and the
 * bullet limit allow. Each shot clears the guide overlay and sends the aim point to
 * GuideFishingBattleUI.UserFire. Other guide code sets the static fields, for example
 * GuideDialogueUI sets skillID.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

//新手-发射子弹
public class GuideFiredBullets : MonoBehaviour
{
    public static uint maxSwingFishKindID;
    //单一控制
    public static bool fishMoveEnd = false;
    public static bool canFire = false;
    /// <summary>
    /// When exactly one kind is listed, Update aims at the first fish in the list instead of the
    /// touch point.
    /// </summary>
    public static List<uint> guideTargetFishKindIDs = new List<uint>() { };
    public static int cannonID = 1;
    public static int skillID = 10101;
    public ushort GuideCannonID;
    public Vector3 cannonWorldPos;
    private Vector2 center;
    private bool isTouch;
    private float fireTime;
    public DetectHlwStateAniPlayEnd DetectHlwStateAniPlayEnd { get; internal set; }
    void Start()
    {
        center = transform.localPosition + new Vector3(Screen.width / 2, Screen.height / 2, 0);
    }
    void OnEnable()
    {
        Debug.Log("add GuideFiredBullets OnTouchBegin");
        Stage.inst.onTouchBegin.Add(OnTouchBegin);
        Stage.inst.onTouchEnd.Add(OnTouchEnd);
    }
    /// <summary>
    /// Resets fishMoveEnd and runs OnTouchEnd so a touch held while the component is disabled
    /// cannot keep firing after it is enabled again.
    /// </summary>
    void OnDisable()
    {
        Debug.Log("remove GuideFiredBullets OnTouchBegin");
        fishMoveEnd = false;
        OnTouchEnd(null);
        Stage.inst.onTouchBegin.Remove(OnTouchBegin);
        Stage.inst.onTouchEnd.Remove(OnTouchEnd);
    }
    /// <summary>
    /// Does nothing until fishMoveEnd is set; touches on UI only log their target and never start
    /// firing.
    /// </summary>
    void OnTouchBegin(EventContext context)
    {
        if (!fishMoveEnd)
            return;

        if (!Stage.isTouchOnUI)
        {
            RaycastHit hit;
            // The y value is flipped because Stage touch positions start at the top, while
            // ScreenPointToRay expects a bottom-left origin.
            Ray ray = Camera.main.ScreenPointToRay(new Vector2(Stage.inst.touchPosition.x, Screen.height - Stage.inst.touchPosition.y));
            if (Physics.Raycast(ray, out hit))
            {
                Transform collisionParent = hit.transform;
                // Counts as a firing touch when the hit is under FISH_PARENT or its grandparent is
                // named BgFishing; the two state flags are set opposite to each other.
                isTouch = collisionParent.IsChildOf(ProtoListener.FISH_PARENT) || (collisionParent.parent != null && collisionParent.parent.parent != null && collisionParent.parent.parent.name == "BgFishing");

                if (DetectHlwStateAniPlayEnd != null)
                {
                    DetectHlwStateAniPlayEnd.canChangeHlwDaijiState = !isTouch;
                    DetectHlwStateAniPlayEnd.isCanFireForState = isTouch;
                }
            }
        }
        else
        {
            Debug.Log("---Stage.inst.touchTarget: " + Stage.inst.touchTarget);
            Debug.Log("   Stage.inst.touchTarget.gameObject.name: " + Stage.inst.touchTarget.gameObject.name);
            if (Stage.inst.touchTarget.cachedTransform.parent != null)
            {
                Debug.Log("   cachedTransform.parent: " + Stage.inst.touchTarget.cachedTransform.parent.name);
            }
        }
    }
    void OnTouchEnd(EventContext context)
    {
        isTouch = false;
        if (DetectHlwStateAniPlayEnd != null)
            DetectHlwStateAniPlayEnd.canChangeHlwDaijiState = true;
    }
    private void Update()
    {
        // Fires only while every gate holds; e.g. a shot at time 3.0 sets fireTime to 3.2, so the
        // next shot comes no earlier than that.
        if (isTouch && TriggerGuideUI.bulletCount < TriggerGuideUI.maxBulletCount && canFire && fishMoveEnd && Time.time >= fireTime)
        {
            fireTime = Time.time + 0.2f;

            SPoint serverPos;
            // The mouse position is converted to standard screen coordinates and then truncated to
            // short for the server point.
            Vector2 pos = new Vector2(Util.GetStandardScreenXPos(Input.mousePosition.x), Util.GetStandardScreenYPos(Input.mousePosition.y));
            serverPos = new SPoint() { x = (short)pos.x, y = (short)pos.y };

            if (guideTargetFishKindIDs.Count == 1)
            {
                List<FishProp> target = Singleton<SingletonListMgr<FishProp>>.Instance.GetList();
                Vector3 scPos = Camera.main.WorldToScreenPoint(target[0].fishGo.transform.position);
                serverPos = new SPoint() { x = (short)Util.GetStandardScreenXPos(scPos.x), y = (short)Util.GetStandardScreenYPos(scPos.y) };
            }

            GuideDialogueUI.ClearGuideLayer();
            GuideFishingBattleUI.Instance.UserFire(serverPos, GuideCannonID);
        }
    }
}
//新手-发射子弹 end
