/*
 * Base position record: owner and role ids plus map coordinates.
 */
namespace PvpFight35
{
    public class role
    {
        public int userId;
        public int roleId;
        public double xRole;// x
        public double yRole;// y
    }
}
