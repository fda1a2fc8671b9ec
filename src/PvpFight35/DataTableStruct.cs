using UnityEngine;

namespace PvpFight35
{
    /// <summary>
    /// Count is 6 and InvalidClass shares that value. OldClassCount = 3 covers only the first three
    /// classes. Adding a member before Count moves both Count and InvalidClass.
    /// </summary>
    public enum EffectClass
    {
        //新的结构里面的不包含其他信息
        tagEffectProperty,
        tagEffectDamage,
        tagEffectCondition,
        tagEffectShield,
        tagEffectSkillCd,
        tagEffectSuckBlood,
        Count,
        InvalidClass = Count,
        OldClassCount = 3
    }

    public enum EffectOperate
    {
        None,
        Add,    // 增加效果
        Remove, // 移除效果
        Onset,  // 发作效果
    }

    public enum EffectTargetType
    {
        SkillUser, // 0   施放者
        SkillTarget, // 1攻击目标
        AllRoleOfSameUser, // 2全体
        AllEnemy, // 3敌全体
        SpecifyFriendRole, // 4 指定我方角色
    }

    /// <summary>
    /// Values are grouped in bands by effect class: 1-20 for stats, 41-45 for damage and healing,
    /// then 60s, 70s, 80 and 81. Numbers 21-40 are unused.
    /// </summary>
    public enum EffectType
    {
        PhysicalAttack = 1,        //物理攻击
        MagiclAttack = 2,        //魔法攻击
        PhysicalAttackPercent = 3,        //物理攻击百分比
        MagiclAttackPercent = 4,        //魔法攻击百分比
        PhysicalDefense = 5,        //物理防御
        MagicDefense = 6,        //魔法防御
        PhysicalDefensePercent = 7,        //物理防御百分比
        MagicDefensePercent = 8,        //魔法防御百分比
        Tenacity = 9,        //坚韧度
        /// <summary>
        /// In ten-thousandths: 2500 means 25%.
        /// </summary>
        CritcalResist = 10,        //暴击抵抗率，万分比
        ThumpRate = 11,        //重击率
        CritcalRate = 12,        //暴击率
        CritcalStrikeRate = 13,        //暴击爆伤减免   用1-暴伤
        HeadStrikeRate = 14,        //爆头率
        CoolDown = 15,        //CD
        PhysicalDamageUp = 16,        //物理伤害增加
        MagicDamageUp = 17,       //魔法伤害增加
        PhysicalDamageDown = 18,        //物理伤害减免
        MagicDamageDown = 19,       //魔法伤害减免
        HitPoint = 20,        //生命值上限

        PhysicalDamage = 41,       //发生物理伤害
        MagicDamage = 42,       //发生魔法伤害
        CurHpValue = 43,       //只加血值
        /// <summary>
        /// Current HP 500, max 2000, v = 10 gives 500 + 200 = 700.
        /// </summary>
        CurHpWithHitPointPercent = 44,       //百分比加血:当前血+总血*v%
        CurHpWithCurHpPercent = 45,       //百分比加血:现有血的百分比

        //tagEffectCondition
        Stun = 60,       //击晕
        Silence = 61,       //沉默
        Immobilized = 62,       //定身

        //tagEffectShield
        AddShieldValue = 70,       //增加护盾的值
        AddShieldPercent = 71,       //增加护盾值的百分比

        //tagEffectSkillCd
        SkillCd = 80,       //技能冷却 (v+1)%

        ///tagEffectSuckBlood
        SuckBlood = 81,      //吸血百分比 +v%
    }
}
