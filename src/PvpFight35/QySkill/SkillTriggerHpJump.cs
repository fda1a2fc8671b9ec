/*
 * Base for HP-threshold triggers. On every HP change of the skill user it recomputes a threshold
 * from MaxHp and the percent in slot 2. It then asks the subclass whether the change crossed that
 * threshold, and tries the cast if so.
 */
using PvpFight35.QyEvents;

namespace PvpFight35.QySkill
{
    public abstract class SkillTriggerHpJump : SkillTrigger
    {
        /// <summary>
        /// Slot 2 is the HP percent threshold, converted through fight.Options.RatioToDouble.
        /// </summary>
        public int MaxHpPercent => Misc.GetValue(Values, 2);

        protected override int ValuesMinLength => 2 + 1 /* MaxHpPercent */;

        protected int TriggerHp { get; private set; }

        protected abstract bool CanTrigger(HpChangeArgs e, tagRoleInfo role, Fight fight);

        public override void RegisterTrigger(Fight fight, tagRoleInfo skillUser, tagPvpSkillInfo skill)
        {
            var onEvent = new QyEventHandler<tagRoleInfo, HpChangeArgs>((sender, e) =>
            {
                // The threshold is recomputed on each event, so a changed MaxHp is picked up; the
                // int cast truncates, e.g. MaxHp 1000 at a ratio of 0.355 gives 355.
                TriggerHp = (int)(skillUser.MaxHp * fight.Options.RatioToDouble(MaxHpPercent));

                if (CanTrigger(e, skillUser, fight))
                {
                    TryCastSkill(fight, skillUser, skill);
                }
            });
            skillUser.HpChangeHandler += onEvent;

            UnregisterAction = () =>
            {
                skillUser.HpChangeHandler -= onEvent;
            };
        }
    }
}
