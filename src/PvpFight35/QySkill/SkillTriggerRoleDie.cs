/*
 * Casts a skill when a role dies in the fight. The base subscribes to the fight's death event and
 * asks the subclass whether the victim counts; FriendDie tests for teammates and EnemyDie tests
 * for roles the user can target.
 */
using PvpFight35.QyEvents;

namespace PvpFight35.QySkill
{
    public abstract class SkillTriggerRoleDie : SkillTrigger
    {
        public override void RegisterTrigger(Fight fight, tagRoleInfo skillUser, tagPvpSkillInfo skill)
        {
            var onEvent = new QyEventHandler<Fight, RoleDieArgs>((sender, e) =>
            {
                // The victim is passed first and the skill user second; the subclasses call that
                // second parameter result.
                if (IsTargetRole(e.Victim, skillUser))
                {
                    TryCastSkill(sender, skillUser, skill);
                }
            });
            fight.RoleDieHandler += onEvent;

            UnregisterAction = () =>
            {
                fight.RoleDieHandler -= onEvent;
            };
        }

        public abstract bool IsTargetRole(tagRoleInfo roleTarget, tagRoleInfo roleSelf);
    }

    public class SkillTriggerFriendDie : SkillTriggerRoleDie
    {
        public override bool IsTargetRole(tagRoleInfo target, tagRoleInfo result) => result.IsTeammate(target);
    }

    public class SkillTriggerEnemyDie : SkillTriggerRoleDie
    {
        public override bool IsTargetRole(tagRoleInfo target, tagRoleInfo result) => result.CanSetTarget(target);
    }
}
