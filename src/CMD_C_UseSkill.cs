/// <summary>
/// 使用技能
/// </summary>
public class CMD_C_UseSkill
{
    public int cannonId;
    public int SkillId;
}
