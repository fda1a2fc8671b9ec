/// <summary>
/// Same numbers as UserStatus, so a cast between the two keeps the meaning.
/// </summary>
public enum UserStatusEnum  //角色状态
{
    US_NULL = 0,    //没有状态
    US_FREE = 1,    //站立状态
    US_SIT = 2,
    US_READY = 3,    //同意状态
    US_LOOKON = 4,    //旁观状态
    US_PLAY = 5,    //游戏状态
    US_OFFLINE = 6     //断线状态
}

public enum ServerTabEnum
{
    RECOMMEND = 0,
    ALL = 1
}

/// <summary>
/// Starts at 100, so these values never overlap ServerTabEnum's 0 and 1.
/// </summary>
public enum ServerProposalStatusEnum
{
    NORMAL = 100,
    RECOMMEND = 101, ////推荐
    FULL = 102       //// 人员爆满
}

public enum SkillReleaseType
{
    None,
    Active, //主动技能
    Passive,//被动技能
}
