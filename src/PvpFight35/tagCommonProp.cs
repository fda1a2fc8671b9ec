namespace PvpFight35
{
    /// <summary>
    /// One set of fighter stats, named as in CommonProp. Sets are summed into a total through
    /// CollectValues.
    /// </summary>
    public class tagCommonProp
    {
        public int HitPoint { get; set; }
        public int PhysicalAttack { get; set; }
        public int PhysicalDefense { get; set; }
        public int MagiclAttack { get; set; }
        public int MagicDefense { get; set; }
        public int Thump { get; set; }
        public int Critcal { get; set; }
        public int CritcalStrike { get; set; }
        public int HeadStrike { get; set; }
        public int Tenacity { get; set; }
        public int ThumpRate { get; set; }
        public int CritcalRate { get; set; }
        public int CritcalStrikeRate { get; set; }
        public int HeadStrikeRate { get; set; }
        public int CritcalResist { get; set; }
        public int CoolDown { get; set; }
        public int PhysicalDamageUp { get; set; }
        public int MagicDamageUp { get; set; }
        public int PhysicalDamageDown { get; set; }
        public int MagicDamageDown { get; set; }
        public int HitPointUp { get; set; }

        /// <summary>
        /// The stat values are left as they are; subclasses hook in here once the fight is known.
        /// </summary>
        public virtual void Init(Fight fight)
        {
        }

        /// <summary>
        /// Adds every stat of this set onto target.
        /// </summary>
        public void CollectValues(tagCommonProp target)
        {
            target.HitPoint += HitPoint;
            target.PhysicalAttack += PhysicalAttack;
            target.PhysicalDefense += PhysicalDefense;
            target.MagiclAttack += MagiclAttack;
            target.MagicDefense += MagicDefense;
            target.Thump += Thump;
            target.Critcal += Critcal;
            target.CritcalStrike += CritcalStrike;
            target.HeadStrike += HeadStrike;
            target.Tenacity += Tenacity;
            target.ThumpRate += ThumpRate;
            target.CritcalRate += CritcalRate;
            target.CritcalStrikeRate += CritcalStrikeRate;
            target.HeadStrikeRate += HeadStrikeRate;
            target.CritcalResist += CritcalResist;
            target.CoolDown += CoolDown;
            target.PhysicalDamageUp += PhysicalDamageUp;
            target.MagicDamageUp += MagicDamageUp;
            target.PhysicalDamageDown += PhysicalDamageDown;
            target.MagicDamageDown += MagicDamageDown;
            target.HitPointUp += HitPointUp;
        }
    }

    /// <summary>
    /// 装备
    /// </summary>
    public class tagEquipment : tagCommonProp
    {
        /// <summary>
        /// 装备编号，如 1000345：除以 1000000 为 1 的是外观装备，百位是外观序号
        /// </summary>
        public int ID { get; set; }
    }
}
