using System.Collections.Generic;

namespace PvpFight35
{
    /// <summary>
    /// One attack in playback. It holds one SkillInfo per skill cast during it.
    /// </summary>
    public class AttackAction
    {
        // this action's skill cast info
        // one skill one skillInfo
        // all skillInfo shared one playtime => see @skillInfo.tickNum

        private List<SkillInfo> _skillInfos;

        public AttackAction()
        {
            this.skillInfos = new List<SkillInfo>();
        }

        public List<SkillInfo> skillInfos { get => this._skillInfos; set => this._skillInfos = value; }
    }
}
