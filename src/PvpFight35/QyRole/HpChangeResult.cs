namespace PvpFight35.QyRole
{
    /// <summary>
    /// What one HP change did: both values are actual changes, negative for loss.
    /// </summary>
    public class HpChangeResult
    {
        public static readonly HpChangeResult Zero = Create(0, 0);

        public int ShieldChange { get; private set; }

        public int HpChange { get; private set; }

        public static HpChangeResult Create(int shieldChange, int hpChange)
        {
            return new HpChangeResult { ShieldChange = shieldChange, HpChange = hpChange };
        }
    }
}
