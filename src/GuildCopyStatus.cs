/*
 * Holds one group's status, time and reward state, and GuildCopyStatuses adds a history list of
 * them.
 */
using System.Collections.Generic;

public struct GuildCopyStatus
{
    public int GroupId;
    public int GroupStatus;
    public int SpendTime;
    public int RewardStatus;
}

public struct GuildCopyStatuses
{
    public int CanfightGroupId;
    public List<GuildCopyStatus> History;
}
