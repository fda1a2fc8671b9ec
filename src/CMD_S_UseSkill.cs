/// <summary>
/// 使用技能通知
/// </summary>
public class CMD_S_UseSkill
{
    public ushort chair_id;
    public int cannonId;
    public int SkillId;
    /// <summary>
    /// Energy value of that cannon sent along with the skill notice.
    /// </summary>
    public uint cannon_energy;
}
