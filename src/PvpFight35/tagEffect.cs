using PvpFight35.QyEffect;
using PvpFight35.QyRole;

namespace PvpFight35
{
    /// <summary>
    /// An effect a skill put on a role. It lasts ExistMs from Init, counted down by Tick, and each
    /// add, removal and HP change it makes is recorded in the role's SkillInfo of that tick.
    /// </summary>
    public class tagEffect : tagEffectBase
    {
        /// <summary>
        /// carrier is the role the effect is made for; it is passed again to every call.
        /// </summary>
        public tagEffect(EffectData data, tagRoleInfo carrier)
            : base(data)
        {
        }

        internal Fight Fight { get; private set; }

        /// <summary>
        /// Time left, in milliseconds; 0 or less once the effect is over.
        /// </summary>
        internal int LeftMilliseconds { get; private set; }

        public virtual void Init(tagRoleInfo role, Fight fight)
        {
            Fight = fight;
            LeftMilliseconds = ExistMs;
        }

        public virtual bool HasCondition(EffectType effectType)
        {
            return false;
        }

        /// <summary>
        /// Adds what this effect gives to the role's totals; only stat effects give anything.
        /// </summary>
        public virtual void CollectValues(tagCommonProp target)
        {
        }

        public virtual effectPoint OnAdded(tagRoleInfo role, int tick)
        {
            return role.skillInfoGen(tick).HandleEffect(role, HpChangeResult.Zero, this, EffectOperate.Add);
        }

        public virtual effectPoint OnRemoved(tagRoleInfo role, int tick)
        {
            return role.skillInfoGen(tick).HandleEffect(role, HpChangeResult.Zero, this, EffectOperate.Remove);
        }

        /// <summary>
        /// Returns true once the time is up, which tells the carrier to remove the effect.
        /// </summary>
        public virtual bool Tick(int tick, int elapsedMs, tagRoleInfo carrier)
        {
            LeftMilliseconds -= elapsedMs;
            return LeftMilliseconds <= 0;
        }

        /// <summary>
        /// Lowers the carrier's HP by value, so a negative value heals. An effect that kills
        /// raises the death with no killer and no skill.
        /// </summary>
        protected void ReduceCarrierHp(int tick, tagRoleInfo carrier, int value)
        {
            var hp = carrier.ChangeHp(value);
            carrier.skillInfoGen(tick).HandleImpactEffect(carrier, hp, this);
            if (carrier.IsDead && hp.HpChange < 0)
            {
                Fight.OnRoleDie(carrier, null, null, this);
            }
        }
    }
}
