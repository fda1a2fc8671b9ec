/// <summary>
/// 技能捕鱼：技能命中的鱼
/// </summary>
public class CMD_C_SkillCatchFish
{
    public int SkillId;
    public int uidCounts;
    public uint[] fish_uids;
}
