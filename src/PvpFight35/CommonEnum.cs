/*
 * Declares the combat property indices, critical hit kinds and skill cast order modes for the
 * PvpFight35 battle code.
 */
namespace PvpFight35
{
    public enum CommonProp
    {
        /// <summary>
        /// Values run from 0 to 20 with no gaps.
        /// </summary>
        HitPoint = 0,
        PhysicalAttack = 1,
        PhysicalDefense = 2,
        MagiclAttack = 3,
        MagicDefense = 4,
        Thump = 5,
        Critcal = 6,
        CritcalStrike = 7,
        HeadStrike = 8,
        Tenacity = 9,
        ThumpRate = 10,
        CritcalRate = 11,
        CritcalStrikeRate = 12,
        HeadStrikeRate = 13,
        CritcalResist = 14,
        CoolDown = 15, // 这个配置表里面是只一个持续时间，设置到了value上
        PhysicalDamageUp = 16,
        MagicDamageUp = 17,
        PhysicalDamageDown = 18,
        MagicDamageDown = 19,
        HitPointUp = 20,
    }

    /// <summary>
    /// 战斗时的伤害暴击类型
    /// </summary>
    /// <remarks>
    /// 记得修改枚举的Last值
    /// </remarks>
    public enum CriticalType
    {
        None,
        Thump,
        Critcal,
        CritcalStrike,
        HeadStrike,
        /// <summary>
        /// Shares the value 4 with HeadStrike, so a loop or array bounded by Last reaches
        /// HeadStrike and no further.
        /// </summary>
        Last= HeadStrike,
    }

    public enum ESkillCastOrder
    {
        InOrder,
        WithRandomOfNonNormalSkill,
    }
}
