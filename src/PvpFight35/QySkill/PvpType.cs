/*
 * Builds one skill effect description from a flat integer array, reading slots 0 to 5 in order as
 * target, effect kind, amount, repeat count, interval and trigger chance. The new object is both
 * appended to the caller's list and returned.
 */
using System.Collections.Generic;

namespace PvpFight35.QySkill
{
    public class PvpType
    {
        public PvpTypeTarget target { get; set; }

        public PvpTypeEffect effectType { get; set; }

        /// <summary>
        /// 特效效果 (加血量/减血 等)
        /// </summary>
        public int effectNum { get; set; } = 0;

        /// <summary>
        /// 特效施放次数
        /// </summary>
        public int effectTimes { get; set; } = 0;

        /// <summary>
        /// 特效每次施放间隔
        /// </summary>
        public int effectTime { get; set; } = 0;

        /// <summary>
        /// 特效发动几率
        /// <para>0 ~ 100 对应 0% ~ 100%</para>
        /// </summary>
        public int effectRate { get; set; } = 0;

        /// <summary>
        /// A null array returns null and leaves b untouched, so the list grows only for arrays that
        /// were read. Otherwise b must be non-null, because Add is called on it.
        /// </summary>
        public static PvpType FromArray(int[] a, List<PvpType> b /* for a return value caller provided */)
        {
            if (a == null)
            {
                return null;
            }

            var data = new PvpType();

            data.target = (PvpTypeTarget)Misc.GetValue(a, 0);
            data.effectType = (PvpTypeEffect)Misc.GetValue(a, 1);
            data.effectNum = Misc.GetValue(a, 2);
            data.effectTimes = Misc.GetValue(a, 3);
            data.effectTime = Misc.GetValue(a, 4);
            data.effectRate = Misc.GetValue(a, 5);

            b.Add(data);
            return data;
        }
    }
}
