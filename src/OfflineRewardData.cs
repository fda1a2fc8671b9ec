using System.Collections.Generic;

/// <summary>
/// 离线奖励（InterfaceQpApi/OfflineAward.aspx）：has 为 1 时有奖励可领，OfflineTime 是离线分钟数。
/// </summary>
public class OfflineRewardData
{
    public int has;
    public int OfflineTime;
    public List<Gift> UserPropList;
}
