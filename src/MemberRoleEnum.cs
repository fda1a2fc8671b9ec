/// <summary>
/// 公会职务级别（GuildMember.OfficeLevel）
/// </summary>
public enum MemberRoleEnum
{
    MEMBER = 0,         //成员
    /// <summary>
    /// A higher number is not a higher rank: MASTER is 1 and DEPUTY_MASTER is 2.
    /// </summary>
    MASTER = 1,         //会长
    DEPUTY_MASTER = 2,  //副会长
}
