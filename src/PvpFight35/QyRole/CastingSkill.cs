namespace PvpFight35.QyRole
{
    /// <summary>
    /// The skill a role cast last, with the enemy and position it was cast at.
    /// </summary>
    public class CastingSkill
    {
        public tagPvpSkillInfo Skill { get; private set; }

        public tagRoleInfo Target { get; private set; }

        public tagPoint Pos { get; private set; }

        public CastingSkill(tagPvpSkillInfo skill, tagRoleInfo target, tagPoint pos)
        {
            Skill = skill;
            Target = target;
            Pos = pos;
        }
    }
}
