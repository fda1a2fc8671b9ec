/// <summary>
/// 行会技能表：每个技能类型每一级一行。
/// </summary>
public struct GuildSkillTable
{
    public int ID;
    public int SkillType;           //技能类型
    public int SkillLevel;          //技能等级
    public int SkillTarget;         //协同值类型（页签序号+1）
    public string SkillName;        //技能名
    public string SkillDes;         //技能描述
    public string SkillIcon;        //技能图标
    public string IconBG;           //图标背景
    public int GuildContribution;   //开启该等级消耗的行会激娱值
    public int MemberContribution;  //学习该等级消耗的个人激娱币

    /// <summary>
    /// 某技能类型某一级的行；没有该行时返回空行。
    /// </summary>
    public static GuildSkillTable GetTable(int skillType, int level)
    {
        // Linear scan over every row; the first row matching both type and level is returned.
        foreach (object row in LoadTables.GetInstance().GetDict<GuildSkillTable>().Values)
        {
            GuildSkillTable table = (GuildSkillTable)row;
            if (table.SkillType == skillType && table.SkillLevel == level)
            {
                return table;
            }
        }
        // No match gives a default struct: every number 0 and every string null.
        return default(GuildSkillTable);
    }
}
