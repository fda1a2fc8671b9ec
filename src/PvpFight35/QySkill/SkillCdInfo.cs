namespace PvpFight35.QySkill
{
    /// <summary>
    /// 只负责 CD 数值管理
    /// </summary>
    public class SkillCdInfo
    {
        /// <summary>
        /// 各类 CD 模式。
        /// </summary>
        /// <remarks>
        /// 具体细节由具体技能类负责。
        /// </remarks>
        public SkillCdType type { get; set; }

        /// <summary>
        /// 技能 CD 初始值
        /// <para>也是重复重置的值</para>
        /// <para> 0: 无 CD 可用</para>
        /// </summary>
        public int skillCdNum { get; set; }

        /// <summary>
        /// 当前剩余值，可修改，如减少一半 CD 之类。
        /// <para>0: CD 已过，可释放</para>
        /// </summary>
        internal int skillCd { get; private set; } = 0;

        /// <summary>
        /// 重置 CD 为秒值
        /// </summary>
        internal void Reset(int a)
        {
            skillCd = a;
        }

        /// <summary>
        /// CD 减少秒数
        /// </summary>
        internal void ReduceCd(int a)
        {
            // Clamped at zero, so a reduction larger than the remaining CD leaves the skill ready
            // rather than negative.
            skillCd -= a;
            if (skillCd < 0)
            {
                skillCd = 0;
            }
        }

        /// <summary>
        /// Clears the CD and hands back the value it had, so a caller can see how much was skipped.
        /// </summary>
        internal int Reset()
        {
            var old = skillCd;
            skillCd = 0;
            return old;
        }
    }
}
