namespace PvpFight35
{
    /// <summary>
    /// Map position of a fighter, in the same units as role.xRole and role.yRole.
    /// </summary>
    public class tagPoint
    {
        public double xRole;// x
        public double yRole;// y
    }
}
