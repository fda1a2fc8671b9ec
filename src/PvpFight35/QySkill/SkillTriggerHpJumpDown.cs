/*
 * Fires when HP goes from at or above the threshold to below it.
 */
using PvpFight35.QyEvents;

namespace PvpFight35.QySkill
{
    public class SkillTriggerHpJumpDown : SkillTriggerHpJump
    {
        protected override bool CanTrigger(HpChangeArgs e, tagRoleInfo roleSelf, Fight fight) => e.OldHp >= TriggerHp && e.NewHp < TriggerHp;
    }
}
