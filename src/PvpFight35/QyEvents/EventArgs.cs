using System;
using PvpFight35.QyRole;

namespace PvpFight35.QyEvents
{
    /// <summary>
    /// HP before and after one change; OldHp is worked back from the change actually made.
    /// </summary>
    public class HpChangeArgs : EventArgs
    {
        public int OldHp { get; private set; }

        public int NewHp { get; private set; }

        public static HpChangeArgs Create(HpChangeResult result, int curHp)
        {
            return new HpChangeArgs { OldHp = curHp - result.HpChange, NewHp = curHp };
        }
    }

    /// <summary>
    /// A role died, from a skill hit or from an effect; the one that did not kill is null.
    /// </summary>
    public class RoleDieArgs : EventArgs
    {
        public tagRoleInfo Victim { get; private set; }

        public tagRoleInfo Killer { get; private set; }

        public tagPvpSkillInfo Skill { get; private set; }

        public tagEffect Effect { get; private set; }

        public static RoleDieArgs Create(tagRoleInfo victim, tagRoleInfo killer, tagPvpSkillInfo skill, tagEffect effect)
        {
            return new RoleDieArgs { Victim = victim, Killer = killer, Skill = skill, Effect = effect };
        }
    }

    /// <summary>
    /// A skill of the sender took HP or shield from target.
    /// </summary>
    public class SkillOutputArgs : EventArgs
    {
        public tagRoleInfo Target { get; private set; }

        public tagPvpSkillInfo Skill { get; private set; }

        public HpChangeResult HpChange { get; private set; }

        public static SkillOutputArgs Create(tagRoleInfo target, tagPvpSkillInfo skill, HpChangeResult hpChange)
        {
            return new SkillOutputArgs { Target = target, Skill = skill, HpChange = hpChange };
        }
    }

    /// <summary>
    /// MixType has bit (1 &lt;&lt; CriticalType) set for each kind that landed in one hit.
    /// </summary>
    public class CriticalTypeOccurArgs : EventArgs
    {
        public tagPvpSkillInfo Skill { get; private set; }

        public uint MixType { get; private set; }

        public static CriticalTypeOccurArgs Create(tagPvpSkillInfo skill, uint mixType)
        {
            return new CriticalTypeOccurArgs { Skill = skill, MixType = mixType };
        }
    }
}
