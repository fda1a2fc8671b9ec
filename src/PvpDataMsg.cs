using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;


/// <summary>
/// One entry of the challenge list in PvpFightInfos. HP totals are long while combat strength is
/// int, so HP can exceed 2147483647 but combat strength cannot.
/// </summary>
public struct PvpFightInfo
{
    /// <summary>
    /// 用户编号
    /// </summary>
    public int UserID;
    /// <summary>
    /// 昵称
    /// </summary>
    public string NickeName;
    /// <summary>
    /// 头像
    /// </summary>
    public int HeadIcon;
    /// <summary>
    /// 当前排名
    /// </summary>
    public int Ranking;
    /// <summary>
    /// 连胜次数
    /// </summary>
    public int WinningStreak;
    /// <summary>
    /// 胜利次数
    /// </summary>
    public int VictoryCount;
    /// <summary>
    /// 总战力值
    /// </summary>
    public int TotalCombatStrength;
    /// <summary>
    /// 总生命值
    /// </summary>
    public long TotalBatteryHP;
    /// <summary>
    /// 剩余生命值
    /// </summary>
    public long SurplusBatteryHP;
}

/// <summary>
/// A default instance of this struct has ChallengeList null, so check it before iterating.
/// </summary>
public struct PvpFightInfos
{
    /// <summary>
    /// 自己消息
    /// </summary>
    public RingFightMyInfo OwnInfo;
    /// <summary>
    /// 挑战列表
    /// </summary>
    public List<PvpFightInfo> ChallengeList;
}

/// <summary>
/// Holds the same player fields as PvpFightInfo plus token balance and timers. A field added to one
/// struct is not added to the other.
/// </summary>
public struct RingFightMyInfo
{
    /// <summary>
    /// 战令余额
    /// </summary>
    public int RemainderToKen;
    /// <summary>
    /// 积分余额
    /// </summary>
    public int RemainderIntegral;
    /// <summary>
    /// 下一次奖励时间
    /// </summary>
    public DateTime NextAwardTime;
    /// <summary>
    /// 恢复战令余额结束时间
    /// </summary>
    public DateTime NextRecoveryTime;
    /// <summary>
    /// 战令恢复间隔时间
    /// </summary>
    public int IntervalTime;
    /// <summary>
    /// 是否足够战令开启擂台挑战
    /// </summary>
    public bool IsAdequateToKen;
    /// <summary>
    /// 用户编号
    /// </summary>
    public int UserID;
    /// <summary>
    /// 昵称
    /// </summary>
    public string NickeName;
    /// <summary>
    /// 头像
    /// </summary>
    public int HeadIcon;
    /// <summary>
    /// 当前排名
    /// </summary>
    public int Ranking;
    /// <summary>
    /// 连胜次数
    /// </summary>
    public int WinningStreak;
    /// <summary>
    /// 胜利次数
    /// </summary>
    public int VictoryCount;
    /// <summary>
    /// 总战力值
    /// </summary>
    public int TotalCombatStrength;
    /// <summary>
    /// 总生命值
    /// </summary>
    public long TotalBatteryHP;
    /// <summary>
    /// 剩余生命值
    /// </summary>
    public long SurplusBatteryHP;
}

public struct RewardInfo
{
    /// <summary>
    /// 道具编号
    /// </summary>
    public int propId;
    /// <summary>
    /// 数量
    /// </summary>
    public int Num;
}

/// <summary>
/// Rank window for one reward tier, from RankStart to RankEnd. Its props use PropPair, not
/// RewardInfo.
/// </summary>
public struct PvpRankRewardItem
{
    /// <summary>
    /// 排名开始
    /// </summary>
    public int RankStart;

    /// <summary>
    /// 排名结束
    /// </summary>
    public int RankEnd;

    /// <summary>
    /// 道具列表
    /// </summary>
    public List<PropPair> Props;
}

///发送链接消息
public struct ReqPvpResultData
{
    /// <summary>
    /// 用户ID
    /// </summary>
    public int uid;
    /// <summary>
    /// 类型
    /// </summary>
    public int type;
    /// <summary>
    /// 页码
    /// </summary>
    public int pi;
    /// <summary>
    /// 页记录数
    /// </summary>
    public int ps;
}

/// <summary>
/// 获取战斗记录回复消息
/// </summary>
public struct PvpResultData
{
    /// <summary>
    /// 当前页
    /// </summary>
    public int PageIndex;
    /// <summary>
    /// 记录数
    /// </summary>
    public int PageSize;
    /// <summary>
    /// 总页数
    /// </summary>
    public int PageCount;
    /// <summary>
    /// 总行数
    /// </summary>
    public int RowCount;
    /// <summary>
    /// 玩家战斗记录消息
    /// </summary>
    public List<PvpResultGridData> DataList;
}

/// <summary>
/// 玩家战斗记录消息
/// </summary>
public struct PvpResultGridData
{
    /// <summary>
    /// 对局类型
    /// </summary>
    public int CompetitionType;
    /// <summary>
    /// 对局结果
    /// </summary>
    public int CompetitionResult;
    /// <summary>
    /// 本人原排名(单位:名)
    /// </summary>
    public int ThisPastRanking;
    /// <summary>
    /// 本人现排名(单位:名)
    /// </summary>
    public int ThisNewRanking;
    /// <summary>
    /// 本人头像编号
    /// </summary>
    public int ThisIcon;
    /// <summary>
    /// 对手编号
    /// </summary>
    public int CompetitorUserID;
    /// <summary>
    /// 对手昵称
    /// </summary>
    public string CompetitorUserNickName;
    /// <summary>
    /// 对手原排名(单位:名)
    /// </summary>
    public int CompetitorPastRanking;
    /// <summary>
    /// 对手现排名(单位:名)
    /// </summary>
    public int CompetitorNewRanking;
    /// <summary>
    /// 对手战力(单位:点)
    /// </summary>
    public int CompetitorCE;
    /// <summary>
    /// 对手头像编号
    /// </summary>
    public int CompetitorIcon;
    /// <summary>
    /// 挑战时间
    /// </summary>
    public DateTime ChallengeTime;
}

/// <summary>
/// 擂台积分信息
/// </summary>
public struct PvpScoreInfo
{
    /// <summary>
    /// 用户编号
    /// </summary>
    public int UserID;
    /// <summary>
    /// 锦标赛参赛次数
    /// </summary>
    public int TournamentCount;
    /// <summary>
    /// 锦标赛积分
    /// </summary>
    public int TournamentScore;
    /// <summary>
    /// 擂台赛参赛次数
    /// </summary>
    public int ArenaCount;
    /// <summary>
    /// 擂台赛积分
    /// </summary>
    public int ArenaScore;
}

/// <summary>
/// Unlike RingRankingInfo, there is no PageCount here. It has to be derived as RowCount / PageSize
/// rounded up: 45 rows at 10 per page give 5 pages.
/// </summary>
public struct RingHonour
{
    /// <summary>
    /// 当前页
    /// </summary>
    public int PageIndex;

    /// <summary>
    /// 记录数
    /// </summary>
    public int PageSize;

    /// <summary>
    /// 总行数
    /// </summary>
    public int RowCount;

    /// <summary>
    /// 擂台荣誉信息列表
    /// </summary>
    public List<RingHonourInfo> DataList;
}

public struct RingHonourInfo
{
    /// <summary>
    /// 用户编号
    /// </summary>
    public int UserID;

    /// <summary>
    /// 用户头像
    /// </summary>
    public int HeadIcon;
    /// <summary>
    /// 昵称
    /// </summary>
    public string NickeName;
    /// <summary>
    /// 排名
    /// </summary>
    public int Ranking;

    /// <summary>
    /// 装备列表
    /// </summary>
    public List<PvpEquipments> Equipments;
}

/// <summary>
/// The list field is spelled dataList, not DataList as in the other paged structs. Code that reads
/// it by name must use this spelling.
/// </summary>
public struct RingRankingInfo
{
    /// <summary>
    /// 当前页
    /// </summary>
    public int PageIndex;

    /// <summary>
    /// 记录数
    /// </summary>
    public int PageSize;

    /// <summary>
    /// 总页数
    /// </summary>
    public int PageCount;

    /// <summary>
    /// 总行数
    /// </summary>
    public int RowCount;

    /// <summary>
    /// 排行信息
    /// </summary>
    public List<RingRankInfo> dataList;
}

public struct RingRankInfo
{
    /// <summary>
    /// 用户编号
    /// </summary>
    public int UserID;
    /// <summary>
    /// 昵称
    /// </summary>
    public string NickeName;
    /// <summary>
    /// 头像
    /// </summary>
    public int HeadIcon;

    /// <summary>
    /// 排名
    /// </summary>
    public int Ranking;
    /// <summary>
    /// 连胜次数
    /// </summary>
    public int WinningStreak;
    /// <summary>
    /// 胜利次数
    /// </summary>
    public int VictoryCount;
    /// <summary>
    /// 总战力
    /// </summary>
    public int TotalCombatStrength;
}

/// <summary>
/// Keeps the player's own row apart from the ranking page, so it is present whichever page is
/// loaded.
/// </summary>
public struct RingRankData
{
    /// <summary>
    /// 自己信息
    /// </summary>
    public RingRankInfo myInfo;
    /// <summary>
    /// 排行信息
    /// </summary>
    public RingRankingInfo rankingInfo;
}

/// <summary>
/// HP and CE are long here. battlePosDataTable stores blood as int.
/// </summary>
public struct PvpBatteryInfo
{
    public int UserID;
    /// <summary>
    /// 战姬编号
    /// </summary>
    public int BatteryID;
    /// <summary>
    /// 等级
    /// </summary>
    public int Level;
    /// <summary>
    /// 血量上限
    /// </summary>
    public long MaxHP;
    /// <summary>
    /// 当前血量
    /// </summary>
    public long CurHP;
    /// <summary>
    /// 战力值
    /// </summary>
    public long CE;
    /// <summary>
    /// 装备信息
    /// </summary>
    public List<PvpEquipments> Equipments;
}

/// <summary>
/// Seed is int and Timestamp is a string here. startBattleData uses long for both, so values cannot
/// be copied between the two without conversion.
/// </summary>
public struct RingStartChallenges
{
    /// <summary>
    /// 是否开始(true:开始,false:不开始)
    /// </summary>
    public bool State;
    /// <summary>
    /// 随机战斗种子
    /// </summary>
    public int Seed;
    /// <summary>
    /// 历史排名
    /// </summary>
    public int HistoryRanking;
    /// <summary>
    /// 新排名
    /// </summary>
    public int NewRanking;
    /// <summary>
    /// 奖励积分
    /// </summary>
    public int RewardIntegral;
    /// <summary>
    /// 参加积分
    /// </summary>
    public int JoinPoints;
    /// <summary>
    /// 最终积分
    /// </summary>
    public int FinalPoints;
    
    /// <summary>
    /// 战斗数据
    /// </summary>
    public PvpFight35.FightInput Data;

    /// <summary>
    /// 服务器签名对应的时间戳
    /// </summary>
    public string Timestamp;
    /// <summary>
    /// 服务器签名
    /// </summary>
    public string Sign;

    public GiftData Gift;
}

/// <summary>
/// Same shape as RingStartChallenges but adds Additional points and has no Gift. Timestamp is the
/// value the server Sign was made for, so the two travel together.
/// </summary>
public struct startBattleData
{
    /// <summary>
    /// 是否开始(true:开始,false:不开始)
    /// </summary>
    public bool State;
    /// <summary>
    /// 随机战斗种子
    /// </summary>
    public long Seed;
    /// <summary>
    /// 历史排名
    /// </summary>
    public int HistoryRanking;
    /// <summary>
    /// 新排名
    /// </summary>
    public int NewRanking;
    /// <summary>
    /// 奖励积分
    /// </summary>
    public int RewardIntegral;
    /// <summary>
    /// 参加积分
    /// </summary>
    public int JoinPoints;
    /// <summary>
    /// 最终积分
    /// </summary>
    public int FinalPoints;
    /// <summary>
    /// 额外积分
    /// </summary>
    public int Additional;
    /// <summary>
    /// 战斗数据
    /// </summary>
    public PvpFight35.FightInput Data;
    /// <summary>
    /// 服务器签名对应的时间戳
    /// </summary>
    public long Timestamp;
    /// <summary>
    /// 服务器签名
    /// </summary>
    public string Sign;
}
