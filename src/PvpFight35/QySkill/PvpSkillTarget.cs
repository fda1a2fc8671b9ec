/*
 * Enums for PvP skill targeting: target side, which crit-type rate is raised, and which top stat
 * picks a target.
 */
namespace PvpFight35.QySkill
{
	public enum PvPTargetType
	{
		SkillUser,
		Enemy,
		RoleOfSameUser,
		RoleOfTeamUser
	}

    public enum PvPCritAddType
    {
        None,
        ThumpRate,
        CritcalRate,
        CritcalStrikeRate,
        HeadStrikeRate
    }

	public enum PvPTargetCondition
	{
        /// <summary>
        /// Values skip 3, 4, 13 and 14, so use them as written, not as indexes.
        /// </summary>
        None = 0,
        TopPhyAttack = 1,
        TopMagAttack = 2,
        TopPhyDefence = 5,
        TopMagDefence = 6,
        TopTenacity = 7,
        TopThump = 8,
        TopCritcal = 9,
        TopCritcalStrike = 10,
        TopHeadStrike = 11,
        TopCurHp = 12,
        TopCoolDown = 15,
        TopPhysicalDamageUp = 16,
        TopMagicDamageUp = 17,
        TopPhysicalDamageDown = 18,
        TopMagicDamageDown = 19,
        TopCritcalResist = 20
    }
}
