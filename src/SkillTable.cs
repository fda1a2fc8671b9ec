/*
 * One row of the skill table, with HasEffect to test whether the row's effect list holds a given
 * SkillEffect.
 */
using System.Collections.Generic;

public struct SkillTable
{
    public int skillID;
    public string skillIcon;
    /// <summary>技能持续时间（毫秒）</summary>
    public int skillTime;
    /// <summary>技能的效果（SkillEffect）</summary>
    public List<int> skillEffects;
    /// <summary>技能展示组件名（sf_jn_show_101 到 sf_jn_show_107）</summary>
    public string sfShowID;
    public string sfEffectID;
    public string SkillMusic;
    public string WaSound;
    public string skillName;
    /// <summary>技能带来的战力</summary>
    public int RewardCE;
    /// <summary>PvP 效果（SkillEffectListTable 的 id）</summary>
    public List<int> PvPEffectDatas;
    /// <summary>技能范围（世界单位的边长），-1 为全屏</summary>
    public float range;
    /// <summary>技能分几次打出</summary>
    public int atkCount;

    /// <summary>
    /// 没有技能时用的行，skillID 为 -1
    /// </summary>
    public static SkillTable asDefault = new SkillTable() { skillID = -1 };

    public bool HasEffect(SkillEffect effect)
    {
        // A row without an effect list, such as asDefault, answers false instead of throwing.
        return skillEffects != null && skillEffects.Contains((int)effect);
    }
}
