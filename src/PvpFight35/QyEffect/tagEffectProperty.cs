/*
 * Turns a property effect into a tagCommonProp carrying one bonus, chosen by EffectType. The
 * constructor creates an empty Props so the object is usable before Init. Init then fills the one
 * matching field, either copying Value or, for percent types, scaling the role's current stat by
 * Value as a ratio of RatioLimit. CollectValues hands the result to a target through
 * tagCommonProp.CollectValues.
 */
namespace PvpFight35.QyEffect
{
    using PvpFight35;
    using PvpFight35.QyUtlity;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    internal class tagEffectProperty : tagEffect
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private tagCommonProp props;

        public tagEffectProperty(EffectData data, tagRoleInfo carrier)
            : base(data, carrier)
        {
            this.InitProps();
            return;
            
        }

        public tagCommonProp Props
        {
            get
            {
                return this.props;
            }
            private set
            {
                this.props = value;
            }
        }

        private void InitProps()
        {
            this.Props = new tagCommonProp();
            return;
            
        }

        public override void Init(tagRoleInfo role, Fight fight)
        {
            // base.Init and Props.Init run before the switch, so the bonus written below is the
            // last write to its field.
            base.Init(role, fight);
            this.Props.Init(fight);
            var options = fight.Options;
            switch (this.EffectType)
            {
                case EffectType.PhysicalAttack:
                    this.Props.PhysicalAttack = base.Value;
                    break;

                case EffectType.MagiclAttack:
                    this.Props.MagiclAttack = base.Value;
                    break;

                // Percent types read the role's stat at Init time: PhysicalAttack 2000 with Value
                // 1500 gives 2000*0.15 = 300. The bonus is not recomputed if the role's stat
                // changes later, and percent and flat types write the same field.
                case EffectType.PhysicalAttackPercent:
                    this.Props.PhysicalAttack = options.MulValue(role.PhysicalAttack, base.Value);
                    break;

                case EffectType.MagiclAttackPercent:
                    this.Props.MagiclAttack = options.MulValue(role.MagiclAttack, base.Value);
                    break;

                case EffectType.PhysicalDefense:
                    this.Props.PhysicalDefense = base.Value;
                    break;

                case EffectType.MagicDefense:
                    this.Props.MagicDefense = base.Value;
                    break;

                case EffectType.PhysicalDefensePercent:
                    this.Props.PhysicalDefense = options.MulValue(role.PhysicalDefense, base.Value);
                    break;

                case EffectType.MagicDefensePercent:
                    this.Props.MagicDefense = options.MulValue(role.MagicDefense, base.Value);
                    break;

                case EffectType.Tenacity:
                    this.Props.Tenacity = base.Value;
                    break;

                case EffectType.CritcalResist:
                    this.Props.CritcalResist = base.Value;
                    break;

                case EffectType.ThumpRate:
                    this.Props.ThumpRate = base.Value;
                    break;

                case EffectType.CritcalRate:
                    this.Props.CritcalRate = base.Value;
                    break;

                case EffectType.CritcalStrikeRate:
                    this.Props.CritcalStrikeRate = base.Value;
                    break;

                case EffectType.HeadStrikeRate:
                    this.Props.HeadStrikeRate = base.Value;
                    break;

                case EffectType.CoolDown:
                    this.Props.CoolDown = base.Value;
                    break;

                case EffectType.PhysicalDamageUp:
                    this.Props.PhysicalDamageUp = base.Value;
                    break;

                case EffectType.MagicDamageUp:
                    this.Props.MagicDamageUp = base.Value;
                    break;

                case EffectType.PhysicalDamageDown:
                    this.Props.PhysicalDamageDown = base.Value;
                    break;

                case EffectType.MagicDamageDown:
                    this.Props.MagicDamageDown = base.Value;
                    break;

                case EffectType.HitPoint:
                    this.Props.HitPoint = base.Value;
                    break;

                // Any other type is reported, and this switch sets no field, leaving Props as
                // Props.Init left it.
                default:
                    QyConsole.GotInvalid<EffectType>(MethodBase.GetCurrentMethod(), NameOf.Property<EffectType>(() => this.EffectType), this.EffectType);
                    break;
            }
            return;
            
        }

        /// <summary>
        /// Reads only Props, so before Init it passes on a freshly constructed tagCommonProp.
        /// </summary>
        public override void CollectValues(tagCommonProp target)
        {
            this.Props.CollectValues(target);
            return;
            
        }
    }

}
