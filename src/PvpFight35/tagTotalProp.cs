using PvpFight35.QySkill;

namespace PvpFight35
{
    /// <summary>
    /// The summed stats of a role for one query, with the damage view of the attack type asked for.
    /// </summary>
    public class tagTotalProp : tagCommonProp
    {
        private FightOptions options;

        /// <summary>
        /// Converted from other stats by a skill's trans-add, folded into attack by TotalProps.
        /// </summary>
        public int ExtraDamage { get; set; }

        /// <summary>
        /// Until SetAttackType picks physical or magic, a view that holds its own values, all 0.
        /// </summary>
        public IDamageProp DamageProp { get; private set; }

        public override void Init(Fight fight)
        {
            base.Init(fight);
            options = fight.Options;
            DamageProp = new tagDamageProp();
            DamageProp.Init(this, options);
        }

        public void SetAttackType(atkType atkType)
        {
            if (atkType == atkType.atkPhy)
            {
                DamageProp = new tagPhysicalDamageProp();
            }
            else if (atkType == atkType.atkMag)
            {
                DamageProp = new tagMagicDamageProp();
            }
            DamageProp.Init(this, options);
        }
    }

    /// <summary>
    /// Damage values of no attack type, kept in the object itself.
    /// </summary>
    internal class tagDamageProp : IDamageProp
    {
        private FightOptions options;

        public virtual int Attack { get; set; }
        public virtual int Defense { get; set; }
        public virtual int DamageUp { get; set; }
        public virtual int DamageDown { get; set; }

        /// <summary>
        /// Fixed-point ratios over RatioLimit, so DamageUp 2500 gives 0.25.
        /// </summary>
        public double UpPercent => options.RatioToDouble(DamageUp);
        public double DownPercent => options.RatioToDouble(DamageDown);

        public tagCommonProp Cp { get; private set; }

        public void Init(tagCommonProp prop, FightOptions options)
        {
            Cp = prop;
            this.options = options;
        }
    }

    /// <summary>
    /// Reads and writes the physical stats of Cp, so later changes to Cp show up here.
    /// </summary>
    internal class tagPhysicalDamageProp : tagDamageProp
    {
        public override int Attack { get => Cp.PhysicalAttack; set => Cp.PhysicalAttack = value; }
        public override int Defense { get => Cp.PhysicalDefense; set => Cp.PhysicalDefense = value; }
        public override int DamageUp { get => Cp.PhysicalDamageUp; set => Cp.PhysicalDamageUp = value; }
        public override int DamageDown { get => Cp.PhysicalDamageDown; set => Cp.PhysicalDamageDown = value; }
    }

    internal class tagMagicDamageProp : tagDamageProp
    {
        public override int Attack { get => Cp.MagiclAttack; set => Cp.MagiclAttack = value; }
        public override int Defense { get => Cp.MagicDefense; set => Cp.MagicDefense = value; }
        public override int DamageUp { get => Cp.MagicDamageUp; set => Cp.MagicDamageUp = value; }
        public override int DamageDown { get => Cp.MagicDamageDown; set => Cp.MagicDamageDown = value; }
    }
}
