/*
 * Enumerations describing PvP skills: effect kinds, who is targeted, whether an amount is flat or
 * a percent, which stat is boosted, area shapes, cooldown kinds, attack-type flags and fight
 * triggers. Most start at 1, so a zero default matches no member; SkillCdType, atkType and
 * TriggerType start at 0.
 */
namespace PvpFight35.QySkill
{
    public enum PvpTypeEffect
    {
        EffectPhy = 1,
        EffectMag = 2,
        EffectPhyAtc = 3,
        EffectMagAtc = 4,
        EffectPhyPer = 5,
        EffectMagPer = 6,
        EffectPhyDefen = 7,
        EffectMagDefen = 8,
        EffectPhyDefenPer = 9,
        EffectMagDefenPer = 10,
        EffectTenacity = 11,
        EffectAntiknock = 12,
        EffectHeavyBlowPer = 13,
        EffectCritPer = 14,
        EffectDeadlyPer = 15,
        EffectKnowingPer = 16,
        EffectLifeValue = 17,
        EffectLifeValuePerMax = 18,
        EffectLifeValuePerNow = 19,
        EffectSkillCd = 20,
        EffectPhyHurtPer = 21,
        EffectMagHurtPer = 22,
        EffectPhyHurtReducePer = 23,
        EffectMagHurtReducePer = 24,
        EffectValueShield = 25,
        EffectPerShield = 26,
        EffectPhyDefenValue = 27,
        EffectMagDefenValue = 28,
        EffectPhyDefenValuePer = 29,
        EffectMagDefenValuePer = 30,
        /// <summary>
        /// Numbering jumps from 30 to 60 here and then to 99, so ranges or arrays indexed by these
        /// values cannot assume they are contiguous.
        /// </summary>
        EffectVertigo = 60,
        EffectSlient = 61,
        EffectFixBody = 62,
        EffectSuperArmor = 99
    }

	public enum PvpTypeTarget
	{
		TypeEnemy = 1,
		TypeOwn,
		TypeOwnRand,
		TypeOwnAppoint
	}

    public enum PvpAddMode
    {
        Value = 1,
        Percent
    }

    public enum PvpAddEffect
    {
        AddEffectPhy = 1,
        AddEffectMag,
        AddEffectDefPhy,
        AddEffectDefMag,
        AddEffectTen,
        AddEffectBlow,
        AddEffectCrit,
        AddEffectDeadly,
        AddEffectKnowing,
        AddEffectLifeValue,
        AddEffectCd
    }

	public enum ScopeType
	{
		ScopePoint = 1,
		ScopeStraight,
		ScopeSector,
		ScopeCir,
		ScopeCirOwn,
		ScopeGiven
	}

	public enum PvPTransAddProp
	{
		PhysicalAttack = 1,
		MagiclAttack,
		PhysicalDefense,
		MagicDefense,
		HitPoint
	}

    public enum PvPTransAddRule
    {
        Percent = 1,
        Divide,
    }

	public enum SkillCdType
	{
		/// <summary>
		/// Starts at 0, so an uninitialized SkillCdType field reads as Steady.
		/// </summary>
		Steady,
		NonSteady
	}

    /// <summary>卡牌职业类型定义</summary>
    public enum atkType
    {
        /// <summary>
        /// Bit values, so 3 (1 | 2) combines physical and magic, and atkNone is the empty set.
        /// </summary>
        atkNone = 0,
        atkPhy = 1 << 0, // 物理攻击
        atkMag = 1 << 1, // 魔法攻击
    }

    /// <summary> ************战斗部分************ </summary>
    public enum TriggerType
    {
        /// <summary>
        /// None is 0, so a default TriggerType means no trigger.
        /// </summary>
        None, //无
        FightStart,//战斗开始,
        HpJumpDown,//生命值降低,
        HpJumpUp,//生命值上升,
        FriendDie,
        EnemyDie, //敌方死亡
        HasCriticalType,//具有xx攻击
    }
}
