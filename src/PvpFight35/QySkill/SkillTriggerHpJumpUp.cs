/*
 * Fires when HP goes from at or below the threshold to above it.
 */
using PvpFight35.QyEvents;

namespace PvpFight35.QySkill
{
    public class SkillTriggerHpJumpUp : SkillTriggerHpJump
    {
        protected override bool CanTrigger(HpChangeArgs e, tagRoleInfo roleSelf, Fight fight) => e.OldHp <= TriggerHp && e.NewHp > TriggerHp;
    }
}
