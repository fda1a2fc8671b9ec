/*
 * Turns a configured integer array into an event-driven trigger that casts a skill when a fight
 * condition occurs. Create reads slot 0 as the trigger kind, picks a subclass and hands it the
 * whole array. RegisterTrigger then subscribes a handler to a fight or role event and stores the
 * matching unsubscribe in UnregisterAction, so UnregisterTrigger does nothing until registration
 * has run. Every handler funnels into TryCastSkill, which checks the user is alive, CdOk holds,
 * the skill is not already playing, and a chance roll passes.
 */
using PvpFight35.QyEvents;
using System;

namespace PvpFight35.QySkill
{
    public abstract class SkillTrigger
    {
        public const int BaseTriggerValuesMinLength = 2;

        public abstract void RegisterTrigger(Fight fight, tagRoleInfo skillUser, tagPvpSkillInfo skill);

        /// <summary>
        /// Slot 0 is the trigger kind and slot 1 the chance; later slots are read by subclasses. It
        /// is set only through the object initializers in Create.
        /// </summary>
        protected int[] Values { get; private set; }

        /// <summary>
        /// Chance is passed as-is to fight.isTriggered on every trigger attempt.
        /// </summary>
        public int Chance => Misc.GetValue(Values, 1);

        /// <summary>
        /// Holds a -= of the same delegate instance that was added, which is what removal needs; a
        /// freshly written lambda would not remove it.
        /// </summary>
        protected Action UnregisterAction { get; set; }

        protected virtual int ValuesMinLength => BaseTriggerValuesMinLength;

        public void UnregisterTrigger()
        {
            if (UnregisterAction != null)
            {
                UnregisterAction();
            }
        }

        protected virtual bool Init()
        {
            return true;
        }

        /// <summary>
        /// The &amp;&amp; chain short-circuits left to right, so fight.isTriggered(Chance) is only
        /// rolled once the user is alive, CdOk holds and the skill is not playing.
        /// </summary>
        protected void TryCastSkill(Fight fight, tagRoleInfo skillUser, tagPvpSkillInfo skill)
        {
            if (!skillUser.IsDead && skill.CdOk && !skill.Playing && fight.isTriggered(Chance))
            {
                fight.CastSkill(skillUser, skill);
            }
        }

        public static SkillTrigger Create(int[] values)
        {
            // Arrays shorter than two slots, or with kind 0, give no trigger; a kind not handled
            // by the switch below also leaves trigger null.
            if (values == null || values.Length < BaseTriggerValuesMinLength || Misc.GetValue(values, 0) == 0)
            {
                return null;
            }

            SkillTrigger trigger = null;
            switch ((TriggerType)Misc.GetValue(values, 0))
            {
                case TriggerType.FightStart:
                    trigger = new SkillTriggerFightStart { Values = values };
                    break;
                case TriggerType.HpJumpDown:
                    trigger = new SkillTriggerHpJumpDown { Values = values };
                    break;
                case TriggerType.HpJumpUp:
                    trigger = new SkillTriggerHpJumpUp { Values = values };
                    break;
                case TriggerType.FriendDie:
                    trigger = new SkillTriggerFriendDie { Values = values };
                    break;
                case TriggerType.EnemyDie:
                    trigger = new SkillTriggerEnemyDie { Values = values };
                    break;
                case TriggerType.HasCriticalType:
                    trigger = new SkillTriggerHasCriticalType { Values = values };
                    break;
            }
            return trigger;
        }
    }

    public class SkillTriggerFightStart : SkillTrigger
    {
        public override void RegisterTrigger(Fight fight, tagRoleInfo skillUser, tagPvpSkillInfo skill)
        {
            QyEventHandler<Fight> onStart = (sender, e) =>
            {
                // Reset() sets the remaining CD to 0 right before the cast attempt, so a leftover
                // CD value does not carry into the attempt at fight start.
                skill.skillCdInfo.Reset(); // 开始时，自动重置技能 CD
                TryCastSkill(sender, skillUser, skill);
            };
            fight.FightStartHandler += onStart;

            UnregisterAction = () =>
            {
                fight.FightStartHandler -= onStart;
            };
        }
    }

    public class SkillTriggerHasCriticalType : SkillTrigger
    {
        protected override int ValuesMinLength => 2 + 1; // 至少要有一个触发类型

        private int TriggerTypesStart => ValuesMinLength - 1;

        protected uint TriggerCriticalTypes { get; set; }

        private void HandleTriggerTypes()
        {
            // Example: values {k, 50, 1, 3} start at index 2 (3 - 1), so the mask becomes (1 << 1)
            // | (1 << 3) = 0b1010.
            for (var i = TriggerTypesStart; i < Values.Length; i++)
            {
                var t = Misc.GetValue(Values, i);
                // For a uint, C# masks the shift count to its low five bits, so only type values 0
                // to 31 map to distinct bits; 32 lands on bit 0 again.
                TriggerCriticalTypes |= 1U << t;
            }
        }

        public override void RegisterTrigger(Fight fight, tagRoleInfo skillUser, tagPvpSkillInfo skill)
        {
            // The mask is built here rather than in Create, and it ORs into whatever bits are
            // already set.
            HandleTriggerTypes();

            QyEventHandler<tagRoleInfo, CriticalTypeOccurArgs> onSkillUserCriticalTypeOccur = (sender, e) =>
            {
                // Any shared bit matches, e.g. mask 0b1010 with e.MixType 0b0010 casts, while
                // 0b0101 does not.
                if ((TriggerCriticalTypes & e.MixType) != 0U)
                {
                    TryCastSkill(fight, skillUser, skill);
                }
            };
            skillUser.CriticalTypeOccurHandler += onSkillUserCriticalTypeOccur;

            UnregisterAction = () =>
            {
                skillUser.CriticalTypeOccurHandler -= onSkillUserCriticalTypeOccur;
            };
        }
    }
}
