/*
 * Declares plain data records for rankings, reward gifts, battle alliance competitions, battle
 * positions and hits, payment requests and config table rows, along with several game enums and a
 * delegate. Most types are field-only structs; honourConfigData alone has a method, a weekday
 * lookup over its competition list. The structs with sequential StructLayout and an explicit Pack
 * have a fixed marshalled byte size. A struct holding List fields copies only the list references
 * when assigned, and a default-initialised one has those lists null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;
using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
/// Holds three itemPrep lists side by side; in a default-initialised value all three are null, so
/// each needs a new List before Add or Count.
/// </summary>
public struct ShowRankList
{
    public List<itemPrep> topList;
    public List<itemPrep> secList;
    public List<itemPrep> thrList;
}

/// <summary>
/// Pack = 1 over two ints gives 8 marshalled bytes, the same as natural layout, since int fields
/// leave no padding to remove.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct taskInfos
{
    public int propId;
    public int propCount;
}

public struct UserMsg
{
    public List<int> BreakThroughList;
    public List<int> UnlockBatteryList;
    public List<int> CombatPowerList;
}

/// <summary>
/// Two 16-bit coordinates: each axis is limited to -32768 to 32767, and the marshalled size is 4
/// bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct SPoint
{
    public short x;
    public short y;
}


/// <summary>
/// Two uints under Pack = 4 marshal to 8 bytes; because both fields are unsigned, neither can hold
/// a negative value.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct tagPlayerPropInfo
{
    public uint PropID;          //道具编号
    public uint PropCount;       //道具数量
}


/// <summary>
/// Four ints under Pack = 4 marshal to 16 bytes in declaration order.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct tagPlayerFairyInfo
{
    public int fairyID;          //精灵编号
    public int fairyQuality;     //精灵品质
    public int fairyLevel;       //精灵等级
    public int fairyStar;        //精灵星数
}

/// <summary>
/// A uint followed by a ushort; Pack = 1 drops the two padding bytes that natural alignment would
/// add after count, so Marshal.SizeOf gives 6 instead of 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct tagUserCalcData
{
    public uint id;            //任务ID
    public ushort count;       //初始次数
}


/// <summary>
/// Three floats, 12 bytes under Pack = 4; this is a distinct type from UnityEngine.Vector3 even
/// though it holds the same three components.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct pointWhere
{
    public float posx;
    public float posy;
    public float posz;
}

/// <summary>
/// A uint followed by an int, 8 bytes under Pack = 4 with no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct tag_C_PlayerCannonInfo
{
    public uint dwCannonID;               //炮台ID，用于确定炮台唯一性.
    public int CurrLevel;                 //当前等级
}


public struct recordItem
{
    public int AttackerUserID;      //进攻者编号
    public string AttackerNickeName; //进攻者昵称
    public int DefenderUserID;      //防守者编号
    public string DefenderNickeName; //防守者昵称
    public int CompetitionResult;   //对局结果(1:进攻者胜利,2:防守者胜利)
    public int AttackerIntegral;    //进攻者分数
    public int BattleGroup;         //进攻者战盟
}

public struct recordGroup
{
    public int BattleGroup;           //战盟编号
    public int VictoryCount;          //胜利次数
    public int FailCount;             //失败次数
    public int Integral;              //最终积分
}

/// <summary>
/// Carries two separate lists, per-match recordItem entries in DataList and recordGroup totals in
/// CompetitionInfo; both are null in a default value.
/// </summary>
public struct recordBattle
{
    public int PageIndex;       //当前页
    public int PageSize;        //记录数
    public int PageCount;       //总页数
    public int RowCount;        //总行数
    public int Ranking;        //排名
    public List<recordItem> DataList;   //记录列表
    public List<recordGroup> CompetitionInfo;   //团体列表
}

public struct clubUserData
{
    public int Ranking;                 //排名
    public int UserID;                  //玩家编号
    public string NickeName;            //玩家名
    public int TradeUnionID;            //战盟编号
    public string TradeUnionNaem;            //战盟名
    public int HeadIcon;                //头像
    public List<PvpEquipments> Equipments;//装备信息
}
/// <summary>
/// Same paging fields as clubHonourData, but DataList holds userHonour entries rather than
/// clubUserData.
/// </summary>
public struct clubHonourInfo
{
    public int PageIndex;               //当前页
    public int PageSize;                //记录数
    public int PageCount;               //总页数
    public int RowCount;                //总行数
    public List<userHonour> DataList;   //排行信息
}


/// <summary>
/// Three giftItem lists, one per group named in the field comments; all three are null by default.
/// </summary>
public struct rankingPart
{
    public List<giftItem> PeakGroup;//巅峰之战名次礼品信息
    public List<giftItem> ViolentGroup;//激烈之战名次礼品信息
    public List<giftItem> HeroGroup;//大陆英雄名次礼品信息
}

public struct personGiftData
{
    public int Integral;          //积分
    public int Ranking;            //排名
    public int UserID;            //玩家编号
    public string NickeName;            //玩家姓名
    public int TradeUnionID;        //战盟编号
    public string TradeUnionName;        //战盟名称
    public int TradeUnionLogoID;        //战盟图标编号
    public int BattleGroup;        //战盟组
}

public struct playerRankList
{
    public int rank;            //当前名次
    public string payerName;    //玩家名字
    public string tradeName;    //战盟名字
    public int grouId;          //战盟组ID
    public int points;          //分数
    public List<itemPrep> prepList;      //奖励列表

}

public struct tradeRankList
{
    public int rank;                //当前排名
    public string tradeName;        //战盟名字
    public int tatalPoints;         //总分值
    public int tradeHelp;           //战盟助力值
    public List<itemPrep> prepList;          //奖励

}

/// <summary>
/// The id/amount pair that fills the reward lists of ShowRankList, playerRankList and
/// tradeRankList.
/// </summary>
public struct itemPrep
{
    public int prepId;              //奖励道具
    public int num;                 //奖励数值
}

public struct clubHonourData
{
    public int PageIndex;               //当前页
    public int PageSize;                //记录数
    public int PageCount;               //总页数
    public int RowCount;                //总行数
    public List<clubUserData> DataList; //排行信息
}

public struct gongPersonData
{
    public int PageIndex;               //当前页
    public int PageSize;                //记录数
    public int PageCount;               //总页数
    public int RowCount;                //总行数
    public List<personGiftData> DataList;   //排行信息
}

/// <summary>
/// 战盟设置信息
/// </summary>
public struct userBaseConfig
{
    public int TradeUnionID;            //战盟编号
    public string TradeUnionName;       //战盟名称
    public int MemberLevel;             //成员等级
    public string OfficeName;           //职务名称
    public int BattleGroup;             //战盟组
}

/// <summary>
/// 战盟排行结构
/// </summary>
public struct gongGiftData
{
    public int Integral;                //总积分
    public int Ranking;                 //排名
    public int TradeUnionID;            //战盟编号
    public string TradeUnionName;       //战盟名称
}
/// <summary>
/// 战盟排行版
/// </summary>
public struct rankingGongPoints
{
    public int PageIndex;       //当前页
    public int PageSize;        //记录数
    public int PageCount;       //总页数
    public int RowCount;        //总行数
    public List<gongGiftData> DataList;   //排行信息
}
/// <summary>
/// vip什么时间生效
/// </summary>
public struct Vip_levTable
{
    public int id;
    public int value;
}
/// <summary>
/// Skill_NUM takes the value 5 implicitly, one past Skill_Treasure, which equals the number of
/// members before it, Skill_None included.
/// </summary>
public enum SkillType
{
    Skill_None = 0,
    Skill_Bomb = 1,
    Skill_Lightning = 2,
    Skill_Freeze = 3,
    Skill_Treasure = 4,
    Skill_NUM
}

/// <summary>
/// Numbering starts at 1, so default(SkillEffect) is 0, a value with no named member.
/// </summary>
public enum SkillEffect
{
    ADD_FIRE_RATE = 1,
    BLACK_HOLE = 2,
    FROZEN = 3,
    SEC_KILL = 4,
    LASER = 5,
    FOLLOW = 6,
    SPLIT = 7,
    ADD_GOLD = 8,
    ADD_INGOT = 9,
    ADD_HIT_AREA = 10,
}

/// <summary>
/// Same id/value shape as Vip_levTable, but a separate type.
/// </summary>
public struct SkillEffectListTable
{
    public int id;
    public int value;
}

public struct SoundsTable
{
    public int SoundID;
    public string SoundName;
}

public struct WeaponTextFont
{
    public int size;
    public float r;
    public float g;
    public float b;
}

/// <summary>
/// RewardType_None is 0, so an unset field reads as None.
/// </summary>
public enum RewardType
{
    /// <summary>
    /// 无
    /// </summary>
    RewardType_None = 0,
    /// <summary>
    /// 普通
    /// </summary>
    RewardType_Normal = 1,
    /// <summary>
    /// 菜
    /// </summary>
    RewardType_Dish = 2,
}
#region 时间轴 枚举 结构体
/// <summary>
/// 时间轴 轨迹类
/// </summary>
[System.Serializable]
public struct TraceTable
{
    public int traceID;
    public float duration;
    public UnityEngine.Vector3 pointOfBirth;
    public List<UnityEngine.Vector3> pathes;
    public List<int> fishResourceIDs;
    /// <summary>
    /// TracePoseTable also carries [System.Serializable]; Unity serializes a custom struct held in
    /// a field or List only when its type has that attribute.
    /// </summary>
    public List<TracePoseTable> tracePoses;
    public LookAt lookAt;
}

[System.Serializable]
public struct TracePoseTable
{
    public float duration;
}

/// <summary>
/// 时间轴 鱼群类
/// </summary>
public struct TimerAxis_GroupTable
{
    public int ID;
    public int groupid;
    /// <summary>
    /// Fish kinds, trace IDs and time points each come as a Start/End pair of ints.
    /// </summary>
    public int fishKindStart;
    public int fishKindEnd;
    public int traceIDStart;
    public int traceIDEnd;
    public int timePointStart;
    public int timePointEnd;
    public int fishOrCrowd;
    public int CrowdArray;
}
#endregion

#region 解锁配置 枚举 结构体

/// <summary>
/// 解锁配置-触发表
/// </summary>
public struct TriggerUnlockTable
{
    public int ID;
    public int UnLockType;
    public int ChannelId;
    public int UnLockNum;
    public string LockDes;
    public string LockDes1;
    /// <summary>
    /// Separate trigger IDs for locking and for unlocking, which UiUnlockTable does not have.
    /// </summary>
    public int LockTriggerID;
    public int UnlockTriggerID;
}

/// <summary>
/// 解锁配置
/// </summary>
public struct UiUnlockTable
{
    public int ID;
    /// <summary>
    /// 渠道ID
    /// </summary>
    public int ChannelId;
    /// <summary>
    /// 解锁类型
    /// </summary>
    public int UnLockType;
    public int UnLockNum;
    public string LockDes;
    public string LockDes1;
}
#endregion

public struct SkillDesTable
{
    public int skillID;
    public string skillName;
    public string skillDes;
    /// <summary>
    /// Effects are numbered fields, three for PvE and three for PvP, rather than lists, so a fourth
    /// effect would need new fields.
    /// </summary>
    public string PvEeffect1;
    public string PvEeffect2;
    public string PvEeffect3;
    public string PvPeffect1;
    public string PvPeffect2;
    public string PvPeffect3;
}

public struct RingConfigTable
{
    public int Id;
    public string RingDesp;
}


public struct RankingListTable
{
    public int Id;
    public int Type;
}

public struct VipDesTable
{
    public int Id;
    public int Level;
    public string Des;
}

public struct SpiritListTable
{
    public int SpiritID;
    public string Name;
    public int Level;
    public int Quality;
    public int SkillID1;
    public string ArtID;
    public string IconID;
    public string JewelID;
    public string YhName;
    public string ModelID;
    public string EffectID;
}

public struct battleOtherData
{
    public int roleId;          //战姬的编号
    public int totalBattle;     //主战姬的战力
    public string userName;     //玩家的名字
    public string gongName;     //主战姬的贡名
    public int rank;            //排名
    public List<PvpBatteryInfo> listWaData;      //战姬信息
}

/// <summary>
/// Like battleOtherData but without roleId and gongName; both keep per-role details in listWaData
/// as PvpBatteryInfo entries.
/// </summary>
public struct battleMyData
{
    public int totalBattle;     //总战力
    public string userName;     //玩家的名字
    public int rank;            //排名
    public List<PvpBatteryInfo> listWaData;      //战姬信息
}


public enum SellType
{
    Prop = 0,
    Equipment,
}


public struct TipsTable
{
    public int Id;
    public string Content;
}

/// <summary>
/// Starts at 1, so default(TipType) is 0, which names no member.
/// </summary>
public enum TipType
{
    TipsPanel = 1,
    TwoBtnTipsPanel = 2,
    ItemTipsPanel = 3,
}

/// <summary>
/// Two uints under Pack = 1 take 8 bytes, identical to natural alignment.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct userUi
{
    public uint playerId;
    public uint uiId;
}

/// <summary>
/// Two ints take 8 bytes; Pack = 1 changes nothing here, since ints leave no gaps.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct tagUserCalcPropData
{
    public int item_id;          // 关卡每日领取完成的次数
    public int item_count;       // 过关次数
}

public struct battlePos
{
    public float xPos;
    public float yPos;
}

public struct battlePosDataTable
{
    public int ID;
    public int userId;          //玩家的编号
    public int roleId;          //战姬的编号
    public int roleBlood;     //当前血量
    public int bloodLimit;            //血量上限
    public int posId;     // 位置
    public int equip;            //装备数量
    public int soul;            //灵魂数量
}

/// <summary>
/// One hit record with three attacker slots of five fields each, told apart by the suffix 1, 2 or
/// 3; a slot left unset still reads as 0.
/// </summary>
public struct battleHitDataTable
{
    public int ID;
    public int userId;          //受伤的玩家的编号
    public int roleId;          //受伤的战姬的编号
    public int posId;           //受伤的战姬的位置
    public int killId;          //击杀者的编号
    public int pVuserId1;       //攻击的玩家编号
    public int pVroleId1;       //攻击的战姬编号
    public int hpChange1;       //血量变化
    public int hitType1;        //攻击类型
    public int isMainRole1;     //是否主战姬
    public int pVuserId2;       //攻击的玩家编号
    public int pVroleId2;       //攻击的战姬编号
    public int hpChange2;       //血量变化
    public int hitType2;        //攻击类型
    public int isMainRole2;     //是否主战姬
    public int pVuserId3;       //攻击的玩家编号
    public int pVroleId3;       //攻击的战姬编号
    public int hpChange3;       //血量变化
    public int hitType3;        //攻击类型
    public int isMainRole3;     //是否主战姬
}

/// <summary>
/// Six named giftTypeDataItem slots; rankRewardInfo has these six plus Participants.
/// </summary>
public struct gongRewardList
{
    public giftTypeDataItem Everybody;//全员奖
    public giftTypeDataItem Personal;//个人奖
    public giftTypeDataItem TradeUnion;//战盟奖
    public giftTypeDataItem Peak;//巅峰赛排名奖
    public giftTypeDataItem Fierce;//激烈战排名奖
    public giftTypeDataItem Hero;//大陆英雄战排名奖

}
//更加礼包查询使用结构
public struct giftTypeDataItem
{
    public string CodeID;                   //礼包编号
    public List<giftData> ItemDetail;     //道具详情
}

/// <summary>
/// Each slot pairs a ranking with whether that reward was collected; IsCollected defaults to false.
/// </summary>
public struct rankRewardInfo
{
    public rankRewardItem Everybody;//全员奖
    public rankRewardItem Participants;//参与奖
    public rankRewardItem Personal;//个人奖
    public rankRewardItem TradeUnion;//战盟奖
    public rankRewardItem Peak;//巅峰赛排名奖
    public rankRewardItem Fierce;//激烈战排名奖
    public rankRewardItem Hero;//大陆英雄战排名奖
}

public struct rankRewardItem
{
    public int Ranking;                 //排名
    public bool IsCollected;            //是否已领取
}


public struct resultHonour
{
    public rewardData GiftData;
    public List<userHonour> Rankings;
}
//战盟排名奖励gift包统一格式
public struct rewardData
{
    /// <summary>
    /// Unlike gongRewardList, uses giftTypeData and keeps only Everybody, Participants, Personal
    /// and TradeUnion.
    /// </summary>
    public giftTypeData Everybody;
    public giftTypeData Participants;
    public giftTypeData Personal;
    public giftTypeData TradeUnion;
}
//战盟奖励排名数据包格式
public struct giftTypeData
{
    /// <summary>
    /// Same two fields as giftTypeDataItem, yet a separate struct, so a value of one cannot be
    /// assigned to the other.
    /// </summary>
    public string CodeID;                   //礼包编号
    public List<giftData> ItemDetail;     //道具详情
}
//战盟奖励排名数据包格式
public struct giftData
{
    /// <summary>
    /// FirstRankNum and LastRankNum bound the span of ranks that share one Gifts list.
    /// </summary>
    public int FirstRankNum;                   //开始排名
    public int LastRankNum;                   //结束排名
    public List<giftItem> Gifts;     //道具列表
}
public struct giftItem
{
    public int GiftID;                                  //奖励编号
    public int Type;                                    //领取类型
    public int GiftNOD;                                 //奖励数量
}

//使用道具请求
public struct giftProp
{
    public int GiftID;          //道具编号
    public int GiftNOD;         //道具数量
}


/// <summary>
/// Success is 0, so a zero-initialised result reads as success; failures take the values 1 to 6.
/// </summary>
public enum enMatchJoinResult
{
    JoinMatch_Success = 0,                  // 成功
    JoinMatch_Ineligible = 1,              // 不符合参赛资格
    JoinMatch_Expired = 2,                   // 已经过期
    JoinMatch_Started = 3,                  // 已经开始
    JoinMatch_Full = 4,                       // 满赛
    JoinMatch_Invalid = 5,                   // 系统错误
    JoinMatch_NotPrepare = 6,       // 未准备状态
}

//擂台赛-住机详情
public struct compeConfig
{
    public int ID;                              // 唯一流水
    public int PVPTypes;                        // 对战类型(如:巅峰赛/壮烈之战 BF_CHAMPIONSHIP
    public int ArenaPhase;                      // 赛事对决进程(当前进程)
    public int ArenaType;                       // 赛事类型(LESSDIGITAL:2-4人赛 PACE:4-8人赛 TEN:10人赛 TWENTY:20人赛 QUARTERFINAL:晋级赛 SEMIFINALS:半决赛 CHAMPIONS:决赛)
    public string ArenaName;                    // 赛事类别(第1轮、第2轮 晋级赛、半决赛、决赛)
    /// <summary>
    /// The 0 = Sunday to 6 = Saturday numbering matches System.DayOfWeek, so a cast DayOfWeek value
    /// compares directly.
    /// </summary>
    public int ArenaWeekDay;                    // 赛事比赛日期(0=星期天，1=星期一，2=星期二，3=星期三，4=星期四，5=星期五，6=星期六)
    public DateTime OpenTime;                   // 开赛时间
    public DateTime EndTime;                    // 赛事结束时间
}
//矩阵对战-信息
public struct matrixData
{
    public int TempID;                  // 对战赛台的编号
    public string Dimension;            // 对战赛台的阶段 ARENAPHASE.FIRST 和 ARENAPHASE.SECOND 对应文档里的矩阵对战 AREANPHASE.FIRST:游离赛台;AREANPHASE.SECOND:定位赛;AREANPHASE.THIRD:定性赛
}
//参赛人员信息
public struct userHonour
{
    public int Ranking;                      // 排名
    public int UserID;                       // 玩家编号
    public string NickeName;                 // 昵称
    public int TradeUnionID;                 // 战盟编号
    public string TradeUnionName;            // 战盟名称
    /// <summary>
    /// A string here, unlike the int TradeUnionLogoID in personGiftData.
    /// </summary>
    public string TradeUnionLogoID;          // 战盟标志编号

    public int HeadIcon;                        // 头像
    public List<PvpEquipments> Equipments;      // 装备信息
}
//数据结构
public struct honourConfigData
{
    public int FreeQuantity;                            // 免费次数
    public int ChangeQuantity;                          // 变身次数
    /// <summary>
    /// Uses the same DayOfWeek-compatible numbering as compeConfig.ArenaWeekDay.
    /// </summary>
    public int WeekDay;                                 // 开赛日期(0=星期天，1=星期一，2=星期二，3=星期三，4=星期四，5=星期五，6=星期六)
    public int EnrollWeekDay;                        // 报名日期(0=星期天，1=星期一，2=星期二，3=星期三，4=星期四，5=星期五，6=星期六)
    public DateTime EnrollStartTime;                 // 报名开始时间
    public DateTime EnrollEndTime;                   // 报名结束时间
    public List<matrixData> MatrixTemp;          // 矩阵联系赛台
    public List<compeConfig> CompetitionConfig;  // 竞赛配置
    public userBaseConfig ClubUserInfo;                 // 战盟信息

    /// <summary>
    /// 该星期几（ArenaWeekDay）的竞赛配置；没有则为空配置。
    /// </summary>
    public compeConfig GetCompetitionConfig(int weekDay)
    {
        // List.Find scans in order and returns the first entry whose ArenaWeekDay equals weekDay,
        // so duplicate days resolve to the earliest entry. With no match the result is
        // default(compeConfig): ID 0, a null ArenaName and DateTime.MinValue times. A null
        // CompetitionConfig throws NullReferenceException. Example: with entries for days 1, 3 and
        // 3, weekDay 3 returns the first day-3 entry.
        return CompetitionConfig.Find(c => c.ArenaWeekDay == weekDay);
    }
}

/// <summary>
/// Same two fields as peakReward, but the two are distinct types.
/// </summary>
public struct SociatyReward
{
    public int rewardPropId; //道具
    public int rewardPropNum;  //数量
}

public struct peakReward
{
    public int rewardPropId; //道具
    public int rewardPropNum;  //数量
}

public struct SelSeverChange
{
    public Services services;
}

/// <summary>
/// Internal like LeafNumInfo; both key their value by a ushort chair_id.
/// </summary>
internal struct FishTimesInfo
{
    public ushort chair_id;
    public int fishTimes;
    public int ThisTimesTime;
    public int ThisTimeUseTime;
}

internal struct LeafNumInfo
{
    public ushort chair_id;
    public int leafNum;
}


#region vivo平台support数据结构
public struct Wan17PayInfo
{
    public string orderId;
    public string productDesc;
    public string notifyUrl;
    public string orderAmt;
}

public struct vivoPayCallBack
{
    public int payret;
}
#endregion

//搜狗获取订单号回调
public struct SougouPayInfo
{
    public string orderId;
    public string amount;
    public string productName;
}
/// <summary>
/// 请求客户端签名数据结构体
/// </summary>
internal struct ClientSignRequest
{
    /// <summary>
    /// 商品订单号(用户传来的cp参数)
    /// </summary>
    public string cpOrderNumber;
    public string productName;
    public string productDesc;
    /// <summary>
    /// Amounts are strings here, as orderAmt and amount are in the other payment structs.
    /// </summary>
    public string orderAmount;
    public string notifyUrl;

}

/// <summary>
/// 请求号码数据结构体
/// </summary>
internal struct OrderNumberRequest
{
    /// <summary>
    /// 商品订单号(用户传来的cp参数)
    /// </summary>
    public string cpOrderNumber;
    public string order;
}

/// <summary>
/// Returns the non-generic System.Collections.IEnumerator, so an iterator method that uses yield
/// return and takes a YieldArg parameter matches it.
/// </summary>
public delegate IEnumerator YieldFunc(YieldArg arg);
