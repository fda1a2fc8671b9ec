using System.Collections.Generic;

namespace PvpFight35.QyRole
{
    /// <summary>
    /// Distances from one role to others, kept for one tick: the first lookup of a new tick
    /// clears the table, so a role that moves later in the same tick keeps its earlier distance.
    /// </summary>
    public class RoleDistanceTable
    {
        private readonly Dictionary<tagRoleInfo, double> distances = new Dictionary<tagRoleInfo, double>();

        private int tick = -1;

        public double GetDistance(tagRoleInfo from, tagRoleInfo to, int tickNum)
        {
            if (tickNum != tick)
            {
                distances.Clear();
                tick = tickNum;
            }

            double distance;
            if (!distances.TryGetValue(to, out distance))
            {
                double x = to.Pos.xRole - from.Pos.xRole;
                double y = to.Pos.yRole - from.Pos.yRole;
                distance = Misc.sqrt(x * x + y * y);
                distances[to] = distance;
            }
            return distance;
        }
    }
}
