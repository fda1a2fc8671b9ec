/*
 * Per-skill record of one attack step: the caster point, the roles hit, and two effect lists. The
 * constructor fills every collection before storing tickNum, so none starts out null.
 * HandleImpactEffect records effects with their values and no operation into eInfo. HandleEffect
 * records effects without values but with an operation into effectInfo, and returns the record to
 * the caller.
 */
using System.Collections.Generic;
using PvpFight35.QyEffect;

namespace PvpFight35
{
    public class SkillInfo
    {
        public int tickNum; // 总数，放大1000 毫秒

        // start point of skill
        private rolePoint _aRoleInfo;

        private List<impactPoint> _bRoleInfo;

        private List<effectPoint> _eInfo;

        private List<effectPoint> _effectInfo;

        public SkillInfo(int tickNum)
        {
            InitPoints();
            this.tickNum = tickNum;
        }

        public rolePoint aRoleInfo { get => this._aRoleInfo; set => this._aRoleInfo = value; }
        public List<impactPoint> bRoleInfo { get => this._bRoleInfo; set => this._bRoleInfo = value; }
        public List<effectPoint> eInfo { get => this._eInfo; set => this._eInfo = value; }
        public List<effectPoint> effectInfo { get => this._effectInfo; set => this._effectInfo = value; }

        private void InitPoints()
        {
            this.aRoleInfo = new rolePoint();
            this.bRoleInfo = new List<impactPoint>();
            this.eInfo = new List<effectPoint>();
            this.effectInfo = new List<effectPoint>();
        }

        public override string ToString()
        {
            return $"tick: {tickNum}, skill: {aRoleInfo.skillId}";
        }

        internal void HandleImpactEffect(tagRoleInfo role, PvpFight35.QyRole.HpChangeResult hp, tagEffect effect)
        {
            // EffectOperate.None together with the effect's own values marks entries in eInfo,
            // which keeps them apart from those written by HandleEffect.
            var e = effectPoint.Create(role.UserId, role.RoleId, hp, effect.EffectValues, effect.Data, EffectOperate.None);
            this.eInfo.Add(e);
        }

        internal effectPoint HandleEffect(tagRoleInfo role, PvpFight35.QyRole.HpChangeResult hp, tagEffect effect, EffectOperate o)
        {
            var e = effectPoint.Create(role.UserId, role.RoleId, hp, null, effect.Data, o);
            this.effectInfo.Add(e);
            return e;
        }
    }
}
