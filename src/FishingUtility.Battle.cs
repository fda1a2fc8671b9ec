/*
 * Static battle helpers that read shared singleton state: the entered-room record stored under key
 * 1, the CannonProp list, and the MainUI group lists. The game genre comes from matching the
 * entered room's GroupID against the lobby groups. The room-type checks build on that genre. Seats
 * are mapped to logical screen positions 0-3, and angles and fire points are flipped for the top
 * positions. ClearFishing empties this shared state, after which GetGameGenre falls back to GOLD.
 */
using Prop;

/// <summary>
/// 战斗用到的：房间的玩法、座位和炮台、鱼的命中、开火和捕获的消息
/// </summary>
public partial class FishingUtility
{
    /// <summary>
    /// 当前房间的玩法：进入的房间组在大厅房间组列表里的玩法，没有进入房间时为金币场
    /// </summary>
    public static GameGenre GetGameGenre()
    {
        // A null record means no room has been entered.
        MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM enterRoom = Singleton<SingletonDictMgr<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>>.Instance.GetItem(1);
        if (enterRoom != null)
        {
            MainUI mainUI = MainUI.Instance;
            // The group lists are searched in this order, and the first GroupID match wins. If
            // nothing matches, the result falls through to GOLD.
            foreach (var items in new[] { mainUI.classicalGroupItems, mainUI.chapterItems, mainUI.quickMatchItems, mainUI.dailyMatchItems })
            {
                foreach (MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem item in items)
                {
                    if (item.GroupID == enterRoom.GroupID)
                    {
                        return (GameGenre)item.GameGenre;
                    }
                }
            }
        }
        return GameGenre.GOLD;
    }

    /// <summary>
    /// 金币场的欢畅宴客、醴狱大宝房间
    /// </summary>
    public static bool Is_HDCY_LYDB_GameGenre()
    {
        MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM enterRoom = Singleton<SingletonDictMgr<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>>.Instance.GetItem(1);
        // A room whose group is in none of the lobby lists also counts as GOLD here, so the
        // group-ID sets decide the result.
        return GetGameGenre() == GameGenre.GOLD && enterRoom != null && (MainUI.hdcyGroupIDs.Contains(enterRoom.GroupID) || MainUI.lydbGroupIDs.Contains(enterRoom.GroupID));
    }

    /// <summary>
    /// 金币场的御马观赛房间（显示子弹数而不是金币）：不是欢畅宴客、醴狱大宝的金币场
    /// </summary>
    public static bool IsOldYMBZ()
    {
        // This is true only for an entered gold room whose group is in neither the hdcy nor the
        // lydb set.
        return GetGameGenre() == GameGenre.GOLD && Singleton<SingletonDictMgr<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>>.Instance.GetItem(1) != null && !Is_HDCY_LYDB_GameGenre();
    }

    /// <summary>
    /// 座位上的炮台，按炮台排行
    /// </summary>
    public static System.Collections.Generic.List<CannonProp> GetCannonProps(ushort uniqueChairID)
    {
        var cannonProps = SingletonListMgr<CannonProp>.Instance.GetList().FindAll(cannonProp => cannonProp.uniqueChairID == uniqueChairID);
        // Cannons are sorted by selfIndex in ascending order, so index 0 is the seat's first
        // cannon.
        cannonProps.Sort((a, b) => a.selfIndex - b.selfIndex);
        return cannonProps;
    }

    /// <summary>
    /// 座位上的某个炮台，没有为 null
    /// </summary>
    public static CannonProp GetCannonProp(ushort uniqueChairID, uint cannonID)
    {
        return SingletonListMgr<CannonProp>.Instance.GetList().Find(cannonProp => cannonProp.uniqueChairID == uniqueChairID && cannonProp.cannonID == cannonID);
    }

    /// <summary>
    /// 炮台在界面上的位置（逻辑座位 0-3：左下、右下、左上、右上）：座位号加上炮台排行，
    /// 一个座位有几个炮台时依次排在后面的位置
    /// </summary>
    public static ushort GetLogicChairID(ushort uniqueChairID, uint cannonID)
    {
        CannonProp cannonProp = GetCannonProp(uniqueChairID, cannonID);
        int selfIndex = cannonProp != null ? cannonProp.selfIndex : 0;
        // For example, chair 3 with selfIndex 1 gives (3+1)%4 = 0. If no matching cannon exists,
        // selfIndex is 0 and the result is the chair number mod 4.
        return (ushort)((uniqueChairID + selfIndex) % 4);
    }

    /// <summary>
    /// 界面上某个位置的炮台，没有为 null
    /// </summary>
    public static CannonProp GetCannonPropOfLogicChairID(ushort logicChairID)
    {
        // The logical position is recomputed for every cannon, and the first cannon that matches
        // is returned.
        return SingletonListMgr<CannonProp>.Instance.GetList().Find(cannonProp => GetLogicChairID(cannonProp.uniqueChairID, cannonProp.cannonID) == logicChairID);
    }

    /// <summary>
    /// 房间里的用户
    /// </summary>
    public static UserComeOrMatchProp GetUserComeOrMatch(uint userID)
    {
        return SingletonListMgr<UserComeOrMatchProp>.Instance.GetItem(userID.ToString());
    }

    /// <summary>
    /// 播放音效，名字为空时不播
    /// </summary>
    public static void PlayAudio(string audioName)
    {
        if (!string.IsNullOrEmpty(audioName))
        {
            AudioManager.Instance.PlayEffect(audioName, false);
        }
    }

    /// <summary>
    /// 世界坐标在FairyGUI界面上的位置（y从上往下）
    /// </summary>
    public static UnityEngine.Vector3 GetFGuiScreenPos(UnityEngine.Vector3 worldPos)
    {
        UnityEngine.Vector3 screenPos = UnityEngine.Camera.main.WorldToScreenPoint(worldPos);
        // Unity screen y counts from the bottom, so it is flipped. With a height of 1080, y = 100
        // becomes 980. The z value is dropped.
        return new UnityEngine.Vector3(screenPos.x, UnityEngine.Screen.height - screenPos.y, 0);
    }

    /// <summary>
    /// 炮台的角度：下方的位置（0、1）朝上，原样；上方的位置（2、3）朝下，上下翻转。翻两次回到原角度
    /// </summary>
    public static float GetTargetAngle(ushort logicChairID, float rot)
    {
        // For example, a rotation of 30 at position 2 becomes -30.
        return logicChairID <= 1 ? rot : -rot;
    }

    /// <summary>
    /// 开火点（标准屏幕坐标）在自己界面上的位置：自己坐在上方时界面上下翻转，别人的开火点要翻过来
    /// </summary>
    public static SPoint GetTargetFguiSPoint(bool isMe, SPoint point)
    {
        // The player's own position is taken from cannon 0. When no cannon has that ID, selfIndex
        // 0 is used. Only other players' points are mirrored, to STANDARD_HEIGHT minus y.
        if (!isMe && GetLogicChairID(BulletCount.MyUniqueChairID, 0) >= 2)
        {
            return new SPoint() { x = point.x, y = (short)(Util.STANDARD_HEIGHT - point.y) };
        }
        return point;
    }

    /// <summary>
    /// 一个点（世界坐标）是否落在鱼的碰撞盒上：按主相机的屏幕坐标比较，checkDepth 时还要在碰撞盒的深度内
    /// </summary>
    public static bool IsHitFish(UnityEngine.BoxCollider fishBoxCollider, UnityEngine.Vector3 point, bool checkDepth)
    {
        if (checkDepth)
        {
            // The point is moved into the collider's local space relative to its center, then
            // compared against half the box depth.
            UnityEngine.Vector3 local = fishBoxCollider.transform.InverseTransformPoint(point) - fishBoxCollider.center;
            if (System.Math.Abs(local.z) > fishBoxCollider.size.z / 2)
            {
                return false;
            }
        }
        // The screen-space test is done by the array overload with a single collider and a single
        // point.
        return IsHitFish(new UnityEngine.BoxCollider[] { fishBoxCollider }, new UnityEngine.Vector3[] { point });
    }

    /// <summary>
    /// 子弹打中的鱼发给服务器
    /// </summary>
    public static void SendBulletCatchFishProto(System.Collections.Generic.List<FishProp> fishProps, uint cannonID, int bulletID)
    {
        // With an empty list, no message is sent.
        if (fishProps.Count == 0)
        {
            return;
        }
        Network.FishNetwork.SendNetWorkMessage(new CMD_C_BulletCatchFish()
        {
            cannonId = (int)cannonID,
            bullet_id = bulletID,
            uidCounts = fishProps.Count,
            fish_uids = fishProps.ConvertAll(fishProp => System.Convert.ToUInt32(fishProp.ID)).ToArray(),
        });
    }

    /// <summary>
    /// 自己的炮台有 effect 效果的技能，没有为 -1
    /// </summary>
    public static int GetMyMainSkillID(SkillEffect effect)
    {
        var cannonProps = GetCannonProps(BulletCount.MyUniqueChairID);
        if (cannonProps.Count == 0)
        {
            return -1;
        }
        // The first cannon by selfIndex is used. The config is indexed by cannonID - 1, so cannon
        // 1 reads entry 0.
        SkillPropMgr skillPropMgr = SingletonListMgr<SkillPropMgr>.Instance.GetItem(Main.uChairIdCannonIdConfig[BulletCount.MyUniqueChairID][cannonProps[0].cannonID - 1]);
        return skillPropMgr != null ? GetSkillID(skillPropMgr.skillIDs.ToArray(), effect) : -1;
    }

    /// <summary>
    /// 炮台的子弹资源：炮台资源表的子弹，炮台有激光技能时是激光
    /// </summary>
    public static BulletRes GetBulletResIDs(ushort uniqueChairID, uint cannonID)
    {
        CannonResTable cannonResTable = LoadTables.GetInstance().GetValue<CannonResTable>((int)cannonID);
        bool isLaser = false;
        // Cannon ID 0 skips the skill lookup, because the config index would be -1. In that case
        // isLaser stays false.
        if (cannonID > 0)
        {
            SkillPropMgr skillPropMgr = SingletonListMgr<SkillPropMgr>.Instance.GetItem(Main.uChairIdCannonIdConfig[uniqueChairID][cannonID - 1]);
            isLaser = skillPropMgr != null && GetSkillID(skillPropMgr.skillIDs.ToArray(), SkillEffect.LASER) != -1;
        }
        return new BulletRes() { name = cannonResTable.bulletRes, music = cannonResTable.bulletMusic, isLaser = isLaser };
    }

    /// <summary>
    /// 闯关带入的秒杀道具：打中的鱼血量清零
    /// </summary>
    public static void CheckGatePropSkill(System.Collections.Generic.List<FishProp> fishProps)
    {
        // The first gate prop whose skill has the SEC_KILL effect sets every listed fish's blood
        // to 0. It then returns, so the effect is applied only once.
        foreach (int propID in FishingBattleUI.gatePropIDs)
        {
            foreach (PropSkillTable propSkill in LoadTables.GetInstance().GetDict<PropSkillTable>().Values)
            {
                if (propSkill.propID == propID && LoadTables.GetInstance().GetValue<SkillTable>(propSkill.skillID).HasEffect(SkillEffect.SEC_KILL))
                {
                    fishProps.ForEach(fishProp => fishProp.RefreshBlood(0, fishProp.maxBlood));
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 离开渔场：鱼、子弹、炮台、座位上的用户和房间信息全部清掉
    /// </summary>
    public static void ClearFishing()
    {
        // Each tween is killed before its object is destroyed. The dictionary is cleared only
        // after the loop, because it cannot change during enumeration.
        ClearBullets();
        foreach (var pair in ProtoListener.fishTweenersDict)
        {
            pair.Value.Kill();
            UnityEngine.Object.Destroy(pair.Key);
        }
        ProtoListener.fishTweenersDict.Clear();
        ProtoListener.cacheCrowds.Clear();
        allScreenFishProps.Clear();
        SingletonListMgr<FishProp>.Instance.GetList().Clear();
        SingletonListMgr<CannonProp>.Instance.GetList().Clear();
        SingletonListMgr<BulletCount>.Instance.GetList().Clear();
        SingletonListMgr<SkillPropMgr>.Instance.GetList().Clear();
        SingletonListMgr<UserComeOrMatchProp>.Instance.GetList().Clear();
        // Clearing key 1 makes GetGameGenre return GOLD and the room checks return false.
        Singleton<SingletonDictMgr<MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM>>.Instance.Modify(1, null);
    }

    /// <summary>
    /// 秒数显示为 分:秒，如 90 为 01:30
    /// </summary>
    public static string FormatSeconds_m_s(int seconds)
    {
        // Minutes are not capped, so 3700 seconds gives 61:40.
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }
}
