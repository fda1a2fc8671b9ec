/*
 * Record of one effect applied to a role. Create copies the shield and HP deltas out of an
 * HpChangeResult, together with the ids, effect values, effect data and operation, into public
 * fields.
 */
using PvpFight35.QyEffect;
using PvpFight35.QyRole;

namespace PvpFight35
{
    public class effectPoint
    {
        public int userId;
        public int roleId;
        public int shieldChange;
        public int hpChange;

        public int[] values;// effect values = 特效数值

        public EffectData Data;

        public EffectOperate Operate;

        public static effectPoint Create(int userId, int roleId, HpChangeResult hp, int[] values, EffectData effect, EffectOperate o)
        {
            return new effectPoint
            {
                userId = userId,
                roleId = roleId,
                shieldChange = hp.ShieldChange,
                hpChange = hp.HpChange,
                values = values,
                Data = effect,
                Operate = o,
            };
        }
    }
}
