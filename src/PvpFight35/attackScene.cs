using System.Collections.Generic;

namespace PvpFight35
{
    /// <summary>
    /// Records all attacks in order. Role and map state live outside each AttackAction.
    /// </summary>
    public class AttackScene
    {
        // idea from ThreadPool.
        // role and map info are owned by AttackScene
        // they aren't move with every attack.

        // every attack is a AttackAction

        private List<AttackAction> _attackAction;

        public AttackScene()
        {
            this.attackAction = new List<AttackAction>();
        }

        public List<AttackAction> attackAction { get => this._attackAction; set => this._attackAction = value; }
    }
}
