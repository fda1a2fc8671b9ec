/*
 * Drives a pooled bullet that bounces off the four SurroundingWalls and each frame tests its
 * rectangle against the fish in FishingUtility.allScreenFishProps. Once guideProgress is 999 or
 * more, a hit goes through ProcessBulletCatchFish. That spawns the net effect, pools the bullet,
 * updates the owner's BulletCount and, for the local player's bullet, sends the catch message.
 * Before that, hits take the guide path, which destroys the bullet and lowers the fish's blood
 * locally; CheckFishDead then plays the death and advances the guide. A null beforeFloorOrCeil
 * marks an idle bullet and disables both the wall bounces and the hit tests.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prop;

public class DetectTrigger : MonoBehaviour {
    /// <summary>
    /// Compared with BulletCount.MyUniqueChairID to tell the local player's bullets from other
    /// seats' bullets.
    /// </summary>
    public ushort uniqueChairID;
    public uint cannonID;
    public int bulletID;
    /// <summary>
    /// Holds the floor or ceiling collider bounced off last. Null means the bullet is inactive;
    /// Despawn sets it to null.
    /// </summary>
    public GameObject beforeFloorOrCeil;

    private GameObject beforeLeftOrRight;
    /// <summary>
    /// Maps each GameObject to one DetectTrigger, so a pooled bullet reuses its component instead
    /// of gaining another.
    /// </summary>
    private static Dictionary<GameObject, DetectTrigger> dict = new Dictionary<GameObject, DetectTrigger>();

    /// <summary>
    /// Maps bullet id to bullet object; AddComponent keeps each object under at most one id.
    /// </summary>
    public static Dictionary<int, GameObject> bulletDict = new Dictionary<int, GameObject>();

    #region 便于算法，把2d问题简化

    //子弹碰撞上下
    //四个顶点
    Vector3[] bulletPoints = new Vector3[4];
    // 中点算法.相邻顶点之间的点
    Vector3[] bulletPoints2 = new Vector3[5]; // len + 1


    private Rigidbody m_rigidbody;

    Vector3 cameraPos;
    RectTransform m_rectTransform;

    /// <summary>
    /// Cleared by any hit and by a wall bounce of the local player's bullet. Under the follow
    /// skill, a bullet with this still set passes through fish other than the followed one.
    /// </summary>
    public bool isFollowing;
    #endregion 便于算法，把2d问题简化

    /// <summary>
    /// An object pooled under id 5 and reissued as id 9 loses its 5 entry before 9 is mapped to it.
    /// The loop breaks right after Remove because changing a Dictionary while enumerating it makes
    /// the next MoveNext throw.
    /// </summary>
    public static DetectTrigger AddComponent(GameObject go, int bulletID) {
        if (!dict.ContainsKey(go))
            dict.Add(go, go.AddComponent<DetectTrigger>());

        // key 也要重新添加
        foreach (var item in bulletDict) {
            if (item.Value == go) {
                bulletDict.Remove(item.Key);
                break;
            }
        }
        bulletDict[bulletID] = go;
        return dict[go];
    }

    void Awake() {
        m_rigidbody = gameObject.GetComponent<Rigidbody>();
        m_rectTransform = gameObject.GetComponent<RectTransform>();
        // Read once here; only the debug ray helper uses it.
        cameraPos = Camera.main.transform.position; // 这样少调用，效率高一点
    }

    void OnTriggerEnter(Collider other) {
        if (beforeFloorOrCeil == null) {
            return;
        }
        //处理子弹上下碰撞, 子弹击中地板或者天板才能反弹
        if (other.gameObject == SurroundingWalls.ceilWall || other.gameObject == SurroundingWalls.floorWall) {
            // Ignoring the collider bounced off last stops a second reflection while the bullet
            // still overlaps it, which would turn it back into the wall.
            if (other.gameObject == beforeFloorOrCeil) return;
            beforeFloorOrCeil = other.gameObject;
            // A vertical bounce flips y velocity and mirrors the angle, so z = 30 becomes 150.
            Reflect(1, -1, 180 - transform.rotation.eulerAngles.z);
        }

        //处理子弹左右碰撞
        if (other.gameObject == SurroundingWalls.leftWall || other.gameObject == SurroundingWalls.rightWall) {
            if (other.gameObject == beforeLeftOrRight) return;
            beforeLeftOrRight = other.gameObject;
            // A side bounce flips x velocity and negates the angle, so z = 30 becomes -30.
            Reflect(-1, 1, -transform.rotation.eulerAngles.z);
        }
    }

    void Reflect(int factorX, int factorY, float val) {
        // The new vector has no z argument, so z velocity becomes 0.
        m_rigidbody.velocity = new Vector3(factorX * m_rigidbody.velocity.x, factorY * m_rigidbody.velocity.y); // 碰到边框x反弹，y不变
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, val));
        if (uniqueChairID == BulletCount.MyUniqueChairID) {
            isFollowing = false;// 子弹碰到墙后停止追踪
        }
    }

    void Update() {
        CheckCollider();
    }

#region 碰撞检测

    void CheckCollider() {
        // Idle or recycled bullets skip the hit scan.
        if (beforeFloorOrCeil == null) {
            return;
        }
        m_rectTransform.GetWorldCorners(bulletPoints);
        CheckOtherBulletPoints();
        {
            // Only fish currently on screen are candidates. The first fish hit ends the scan, so a
            // bullet strikes at most one fish per frame.
            for (int i = 0; i < FishingUtility.allScreenFishProps.Count; i++) {
                FishProp fishProp = FishingUtility.allScreenFishProps[i];
                if (!fishProp.isAlive) {
                    continue;
                }

                if (FishingUtility.IsHitFish(fishProp.fishBoxColliders, bulletPoints) ||
                    FishingUtility.IsHitFish(fishProp.fishBoxColliders, bulletPoints2))
                {
                    if (FishingUtility.guideProgress >= 999) // 999,表示通关
                    {
                        if (uniqueChairID == BulletCount.MyUniqueChairID) {
                            var skillPropMgr2 = Singleton<SingletonListMgr<SkillPropMgr>>.Instance.GetItem(Main.uChairIdCannonIdConfig[uniqueChairID][cannonID - 1]);
                            if (skillPropMgr2 != null) {
                                int followSkillID = FishingUtility.GetSkillID(skillPropMgr2.skillIDs.ToArray(), SkillEffect.FOLLOW);
                                // With the follow skill and a target set, the bullet hits the
                                // followed fish, or any fish once it stops following. A bullet
                                // that is still following and touches another fish breaks out
                                // without a hit and flies on.
                                if (followSkillID != -1 && FiredBullets.followFishProp != null) {
                                    // 子弹碰撞到被追踪的怪物，正常生成。
                                    // 如果是其他怪物，则子弹不管
                                    if (fishProp == FiredBullets.followFishProp || !isFollowing) {
                                        ProcessBulletCatchFish(fishProp);
                                        break;
                                    } else {
                                        break; // 不直接销毁子弹
                                    }
                                }
                            }
                        }
                        // Reached by other seats' bullets, and by local bullets when there is no
                        // skill manager, no follow skill or no target. The branches above break
                        // after processing, so no fish is handled twice.
                        ProcessBulletCatchFish(fishProp);
                    } else {
                        uint fishUID = Convert.ToUInt32(fishProp.ID);
                        // Guide fish are looked up by uid in a fixed table; a uid that is not in
                        // it makes the indexer throw KeyNotFoundException.
                        int fishKindID = GuideFishingBattleUI.GUIDE_FISHUID_KINDID_CONFIG[fishUID];

                        // Unity defers Destroy to the end of the frame, so the counting below
                        // still runs for this bullet.
                        PlayBulletNormalHitState(fishProp);
                        // The hit counts only when a single target kind is listed or when this
                        // fish is not one of the target kinds.
                        if (GuideFiredBullets.guideTargetFishKindIDs.Count == 1 || !GuideFiredBullets.guideTargetFishKindIDs.Contains((uint)fishKindID)) {
                            TriggerGuideUI.bulletCount++;
                            Debug.Log("TriggerGuideUI.bulletCount, bulletID: " + TriggerGuideUI.bulletCount + " , " + bulletID);
                            // Each counted hit takes ceil(maxBlood / maxBulletCount). With 100
                            // blood and 3 bullets that is 34 per hit, giving 66, 32 and -2; the
                            // third hit triggers CheckFishDead, which sets blood to 0.
                            fishProp.RefreshBlood(fishProp.curBlood - (int)Math.Ceiling(((float)fishProp.maxBlood) / TriggerGuideUI.maxBulletCount), fishProp.maxBlood);
                            CheckFishDead(fishProp, fishKindID);
                        }
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 中点算法
    /// </summary>
    void CheckOtherBulletPoints() {
        //中点算法
        for (int i = 0; i < bulletPoints.Length; i++) {
            Vector3 b = bulletPoints[i];
            Vector3 a;
            if (i < bulletPoints.Length - 1) {
                a = bulletPoints[i + 1];
            } else {
                a = bulletPoints[0];
            }
            var c = new Vector3((a.x + b.x) / 2, (a.y + b.y) / 2, (a.z + b.z) / 2);
            bulletPoints2[i] = c;
        }
        // Index 4 is the midpoint of the diagonal from corner 0 to corner 2. Corners (0,0), (0,2),
        // (4,2), (4,0) give edge midpoints (0,1), (2,2), (4,1), (2,0) and centre (2,1).
        var a1 = bulletPoints[0];
        var b1 = bulletPoints[2];
        var c1 = new Vector3((a1.x + b1.x) / 2, (a1.y + b1.y) / 2, (a1.z + b1.z) / 2);
        bulletPoints2[bulletPoints.Length] = c1;
    }
#endregion 碰撞检测

    // 子弹打到领航怪死亡的处理
    public static void CheckFishDead(FishProp fishProp, int fishKindID) {
        // Acts only when the hit count reaches a positive maxBulletCount; a zero max means no
        // guide kill is pending.
        if (TriggerGuideUI.bulletCount >= TriggerGuideUI.maxBulletCount && TriggerGuideUI.maxBulletCount > 0)
        {
            // 子弹销毁
            for (int i = GuideFishingBattleUI.bulletList.Count - 1; i >= 0; i--) {
                UnityEngine.Object.Destroy(GuideFishingBattleUI.bulletList[i]); // 客户端单独行为，不受服务器控制
                GuideFishingBattleUI.bulletList[i] = null;
                GuideFishingBattleUI.bulletList.RemoveAt(i); // 防止字典出现空值
            }
            // Both counters are reset here, so the death sequence cannot run again until
            // maxBulletCount is made positive again.
            TriggerGuideUI.maxBulletCount = 0;
            TriggerGuideUI.bulletCount = 0;

            // 停止发射子弹
            GuideFiredBullets.canFire = false;
            FishingUtility.ClearBullets();

            // 过渡一次
            GuideFishingBattleUI.Instance.PlayHlwState2(0, LoadTables.GetInstance().GetValue<CannonResTable>((int)GuideFiredBullets.cannonID).CMActDaiji, false, 1u, string.Empty);
            GuideFishingBattleUI.Instance.PlayHlwState2(1, LoadTables.GetInstance().GetValue<CannonResTable>((int)GuideFiredBullets.cannonID).CMActDaiji, false, 2u, string.Empty);
            fishProp.RefreshBlood(0, fishProp.maxBlood);
                                                     // 怪物死亡动画播放
            FishTable fishTable = LoadTables.GetInstance().GetValue<FishTable>(fishKindID);
            string deathState = LoadTables.GetInstance().GetValue<FishResPropTable>(fishTable.resource3DID).DeathState;
            AudioManager.Instance.PlayEffect(fishTable.diedMusic, true);
            if (deathState != null) {
                // The component is reused if present. It keeps the first state it was started
                // with, so a fish that was detected before replays that earlier state.
                if (fishProp.fishGo.GetComponent<DetectFishStateAniPlayEnd>() == null) {
                    fishProp.fishGo.AddComponent<DetectFishStateAniPlayEnd>();
                }
                DetectFishStateAniPlayEnd detectFishStateAniPlayEnd =
                    fishProp.fishGo.GetComponent<DetectFishStateAniPlayEnd>();
                detectFishStateAniPlayEnd.fishProp = fishProp;
                // The burst waits for the death animation to end, but the guide UI step below is
                // shown at once.
                detectFishStateAniPlayEnd.unityAction = FishBurstMethod;
                detectFishStateAniPlayEnd.StartDetect(deathState);

                TriggerGuideTable triggerGuideTable = TriggerGuideTable.FindFishDie(fishProp.fishKindID);
                // Once this ID is 999 or more, CheckCollider switches to the normal hit path.
                FishingUtility.guideProgress = triggerGuideTable.ID;
                UIManager.Instance.ShowUIForms("TriggerGuideUI", triggerGuideTable.ID);
            } else {
                FishBurstMethod(fishProp); // 没有死亡动画，直接爆炸
            }
            return;
        }
    }


    // 处理怪物碰撞子弹逻辑
    void ProcessBulletCatchFish(FishProp fishProp) {
        isFollowing = false;// 碰撞到怪物停止追踪

        PlayQiaojiaoBomb();
        // Despawn disables and pools the bullet, but the rest of this method still runs on the
        // same component.
        Despawn();

        // cannonID is 1-based here: cannon 1 reads entry 0 of the seat's config.
        var bulletCount = Singleton<SingletonListMgr<BulletCount>>.Instance.GetItem(Main.uChairIdCannonIdConfig[uniqueChairID][cannonID - 1]);
        if (bulletCount != null && bulletCount.bullets.ContainsKey(bulletID)) {
            bulletCount.bullets.Remove(bulletID);
        }

        // Other seats' bullets also trigger the hit reaction, passing false for the local-fire
        // flag.
        PlayHitStateAni(fishProp, uniqueChairID == BulletCount.MyUniqueChairID);
        if (uniqueChairID == BulletCount.MyUniqueChairID) {
            // Only the local player's shot lowers the bullet count and reports the catch.
            Singleton<SingletonListMgr<BulletCount>>.Instance.GetItem(Main.uChairIdCannonIdConfig[uniqueChairID][cannonID - 1]).count--;

            // 捕获怪物
            AddFishHitArea(fishProp);
        }
    }

    // 回收子弹
    public void Despawn() {
        // Nulling both idles OnTriggerEnter and CheckCollider, and lets a reused bullet bounce off
        // any wall on its first contact.
        beforeFloorOrCeil = null;
        beforeLeftOrRight = null;
        m_rigidbody.velocity = Vector3.zero;
        this.gameObject.SetActive(false);
        PrefabPoolingSystem.Despawn(this.gameObject);
    }

    // 子弹打到新手导航怪
    void PlayBulletNormalHitState(FishProp fishProp) {
        // 打中震动受击效果
        LoadPrefabFactory.Load2DEffectPrefab(LoadTables.GetInstance().GetValue<CannonResTable>((int)GuideFiredBullets.cannonID).fishNet, transform.position, Quaternion.identity);

        PlayHitStateAni(fishProp, true);
        UnityEngine.Object.Destroy(gameObject);
    }

    /// <summary>
    /// 播放被击中动画
    /// </summary>
    /// <param name="fishProp"></param>
    // 怪物惊吓状态处理
    public static void PlayHitStateAni(FishProp fishProp, bool isMyStraightFire) {
        FishTable fishTable = LoadTables.GetInstance().GetValue<FishTable>((int)fishProp.fishKindID);
        string hitState = LoadTables.GetInstance().GetValue<FishResPropTable>(fishTable.resource3DID).HitState;
        // Kinds without a HitState and dead fish get no hit reaction.
        if (hitState != null && fishProp.isAlive) {
            PlayFishState playFishState = fishProp.fishGo.GetComponent<PlayFishState>();
            if (playFishState == null) {
                fishProp.fishGo.AddComponent<PlayFishState>();
            }
            fishProp.fishGo.GetComponent<PlayFishState>().Play(hitState, isMyStraightFire);
        }
    }

    static void FishBurstMethod(FishProp fishProp) {
        // The parent of the fish model is what the death handling receives, so the model must have
        // a parent.
        var parentGo = fishProp.fishGo.transform.parent.gameObject;
        FishingBattleUI.PreHandleFishDieOrMoveEnd(parentGo, Convert.ToUInt32(fishProp.ID));
        FishingBattleUI.fishDieOrMoveTweenComplete(fishProp);

        FishingUtility.ClearBullets();
    }

    /// <summary>
    /// 2D加成检测区
    /// </summary>
    /// <param name="dieFishProp"></param>
    void AddFishHitArea(FishProp dieFishProp) {
        int hitAreaSkillID = FishingUtility.GetMyMainSkillID(SkillEffect.ADD_HIT_AREA);
        // Without the ADD_HIT_AREA skill the range is 1.0, which is passed as both size arguments
        // to GetHitFishes.
        float hitAreaRange = hitAreaSkillID != -1 ? LoadTables.GetInstance().GetValue<SkillTable>(hitAreaSkillID).range : 1.0f;
        List<FishProp> hitFishes = FishingUtility.GetHitFishes(this.gameObject.transform.position, hitAreaRange * 1f, hitAreaRange * 1f);
        // The struck fish is added if the area search missed it and it is still alive, so one
        // message covers every fish caught.
        if (!hitFishes.Contains(dieFishProp) && dieFishProp.isAlive) {
            hitFishes.Add(dieFishProp);
        }
        // Nothing is sent if the struck fish is already dead and no other fish are in range.
        if (hitFishes.Count > 0) {
            // 发送打到怪物消息
            FishingUtility.SendBulletCatchFishProto(hitFishes, cannonID, bulletID);
        }
    }
    /// <summary>
    /// 播放子弹击中的渔网效果
    /// </summary>
    void PlayQiaojiaoBomb() {
        var cannonResTable = LoadTables.GetInstance().GetValue<CannonResTable>((int)cannonID);
        // Spawned from the pool at the bullet's position with no rotation, with the net's sound
        // played alongside.
        var go = PrefabPoolingSystem.Spawn(cannonResTable.fishNet, true, transform.position, Quaternion.identity);
        go.SetActive(true);
        FishingUtility.PlayAudio(cannonResTable.fishNetMusic);
    }

    int GetHitAreaSkillID() {
        var skillPropMgr = Singleton<SingletonListMgr<SkillPropMgr>>.Instance.GetItem(Main.uChairIdCannonIdConfig[uniqueChairID][cannonID - 1]);
        if (skillPropMgr != null) {
            int hole2 = FishingUtility.GetSkillID(skillPropMgr.skillIDs.ToArray(), SkillEffect.BLACK_HOLE);
            int hitAreaSkillID = FishingUtility.GetSkillID(skillPropMgr.skillIDs.ToArray(), SkillEffect.ADD_HIT_AREA);
            // Black hole takes precedence over hit area. The result is -1 when neither skill is
            // present or the cannon has no skill manager.
            return hole2 != -1 ? hole2 : hitAreaSkillID;
        }
        return -1;
    }

    #region debug

    // 绘制从主相机到子弹四个方向上的线
    void Debug2DMousePos() {
        var a = gameObject.transform.position;
        Vector3 aa = new Vector3(a.x - 1, a.y + 1, a.z); // 左上
        Vector3 bb = new Vector3(a.x + 1, a.y + 1, a.z); // 右上
        Vector3 cc = new Vector3(a.x + 1, a.y - 1, a.z); // 右下
        Vector3 dd = new Vector3(a.x - 1, a.y - 1, a.z); // 左下
        float time = 1;
        // 画线
        Debug.DrawLine(aa, bb, Color.red, time);
        Debug.DrawLine(bb, cc, Color.yellow, time);
        Debug.DrawLine(cc, dd, Color.blue, time);
        Debug.DrawLine(dd, aa, Color.green, time);

        DebugA(aa, Color.red);
        DebugA(bb, Color.yellow);
        DebugA(cc, Color.blue);
        DebugA(dd, Color.green);
    }
    /// <summary>
    /// Returns the point along the ray at a distance equal to the z gap between bullet and camera.
    /// Ray normalises its direction, so the 999 factor only lengthens the drawn ray.
    /// </summary>
    Vector3 DebugA(Vector3 aa, Color color) {
        Vector3 v13 = (aa - cameraPos);
        v13.Normalize();
        Debug.DrawRay(cameraPos, v13 * 999f, color, 3);
        Ray r = new Ray(cameraPos, v13 * 999f);
        return r.GetPoint(gameObject.transform.position.z - cameraPos.z);
    }
    #endregion


    #region 发射子弹粒子效果
    private static Dictionary<GameObject, ParticleSystem[]> dictBulletParticle = new Dictionary<GameObject, ParticleSystem[]>();
    #endregion
}
