/*
 * Numbers skill slots from 1: active skill, two passive skills, then normal attack.
 */
namespace PvpFight35.QyEffect
{
	internal enum SkillSlot
	{
		ActSkill = 1,
		PassSkillOne,
		PassSkillTwo,
		NormalAttackSkill
	}
}
