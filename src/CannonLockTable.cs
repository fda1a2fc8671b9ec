using System.Collections.Generic;

/// <summary>
/// 技能解锁表: for each skill, the modules where the player can get what unlocks it.
/// </summary>
public struct CannonLockTable
{
    public int SkillID;
    public List<int> Channel;
}
