namespace PvpFight35
{
    public class rolePoint : role
    {
        public int roleBlood;// current blood/hp
        /// <summary>
        /// Can be below the theoretical max HP when healing-block style effects remove capacity.
        /// </summary>
        public int bloodLimit;// upper limit blood = 理论血量上限 - 因禁疗等技能而失去的血量

        public int skillId;
        /// <summary>
        /// Milliseconds, unlike SkillCdInfo, which counts in seconds.
        /// </summary>
        public int cdTime;// millisecond
    }
}
