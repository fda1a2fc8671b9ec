namespace PvpFight35.QySkill
{
    /// <summary>
    /// 技能释放间隔管理
    /// </summary>
    public class SkillPlayTimeInfo
    {
        /// <summary>
        /// 技能释放次数
        /// </summary>
        public int pvPPlayTimeNum { get; set; }
        /// <summary>
        /// 剩余的释放间隔
        /// </summary>
        internal int pvPPlayTime { get; set; }
    }
}
