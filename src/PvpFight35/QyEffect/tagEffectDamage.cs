/*
 * Applies a damage effect to its carrier in steps spread over ExistMs. The constructor splits
 * ExistMs into an interval, and each Tick counts that interval down. Each time the effect fires,
 * it computes an amount from the effect type and the carrier's current stats, then passes its
 * negation to ReduceCarrierHp.
 */
namespace PvpFight35.QyEffect
{
    using PvpFight35;
    using PvpFight35.QySkill;
    using PvpFight35.QyUtlity;
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    internal class tagEffectDamage : tagEffect
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int triggeredCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int msToTrigger;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int interval;

        public tagEffectDamage(EffectData data, tagRoleInfo carrier)
            : base(data, carrier)
        {
            // A Count of zero or less is reported and treated as 1 for this division only;
            // base.Count keeps the data's value. The division is integer division: ExistMs 3000
            // with Count 4 gives 750, and 1000 with 3 gives 333.
            var count = this.Count;
            if (this.Count <= 0)
            {
                QyConsole.GotInvalidFromData<int>(MethodBase.GetCurrentMethod(), NameOf.Property<int>(() => this.Count), count, this.Data.ToString());
                count = 1;
            }
            this.Interval = base.ExistMs / count;
            // The countdown starts full, so the first hit comes one interval after the effect
            // starts rather than at once.
            this.MsToTrigger = this.Interval;
            return;
            
        }

        public int TriggeredCount
        {
            get
            {
                return this.triggeredCount;
            }
            private set
            {
                this.triggeredCount = value;
            }
        }

        public int MsToTrigger
        {
            get
            {
                return this.msToTrigger;
            }
            private set
            {
                this.msToTrigger = value;
            }
        }

        public int Interval
        {
            get
            {
                return this.interval;
            }
            private set
            {
                this.interval = value;
            }
        }

        /// <summary>
        /// Physical and magic damage are reduced by the role's DownPercent for that attack type;
        /// for example, Value 1000 with DownPercent 0.2 gives 800. The HP percent cases read Value
        /// as a ratio of RatioLimit, so Value 500 against MaxHp 20000 gives 1000. An unknown type
        /// is reported and yields 0, and the final cast truncates toward zero.
        /// </summary>
        private int GetDamageValue(tagRoleInfo role)
        {
            double damage = 0.0;
            switch (this.EffectType)
            {
                case EffectType.PhysicalDamage:
                    tagTotalProp physicalProps = role.TotalProps(atkType.atkPhy, null);
                    damage = ((double)base.Value) * (1.0 - physicalProps.DamageProp.DownPercent);
                    break;

                case EffectType.MagicDamage:
                    tagTotalProp magicProps = role.TotalProps(atkType.atkMag, null);
                    damage = ((double)base.Value) * (1.0 - magicProps.DamageProp.DownPercent);
                    break;

                case EffectType.CurHpValue:
                    damage = (double)base.Value;
                    break;

                case EffectType.CurHpWithHitPointPercent:
                    damage = (double)this.Fight.Options.MulValue(role.MaxHp, base.Value);
                    break;

                case EffectType.CurHpWithCurHpPercent:
                    damage = (double)this.Fight.Options.MulValue(role.CurHp, base.Value);
                    break;

                default:
                    QyConsole.GotInvalid<EffectType>(MethodBase.GetCurrentMethod(), NameOf.Property<EffectType>(() => this.EffectType), this.EffectType);
                    break;
            }
            return (int)damage;
            
        }

        public override bool Tick(int tick, int elapsedMs, tagRoleInfo carrier)
        {
            // base.Tick runs first, and its result is returned unchanged.
            var triggered = base.Tick(tick, elapsedMs, carrier);
            this.MsToTrigger -= elapsedMs;
            // Fires when the countdown has run out, or when base.Tick returned true while fewer
            // than Count hits have been dealt. Either way, the countdown restarts at the full
            // Interval and any overshoot is dropped. With 30 ms per call, a 750 ms interval runs
            // out on every 25th call.
            if (this.MsToTrigger <= 0 || (triggered && this.TriggeredCount < base.Count))
            {
                this.MsToTrigger = this.Interval;
                this.TriggeredCount++;
                var damage = this.GetDamageValue(carrier);
                base.ReduceCarrierHp(tick, carrier, -damage);
            }
            return triggered;
        }
    }
}
