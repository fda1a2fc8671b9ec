/*
 * Wraps a list of role points; the list stays null until assigned.
 */
using System.Collections.Generic;

namespace PvpFight35
{
    public class roleInfo
    {
        private List<rolePoint> _rolePointInfo;

        public List<rolePoint> rolePointInfo { get => this._rolePointInfo; set => this._rolePointInfo = value; }
    }
}
