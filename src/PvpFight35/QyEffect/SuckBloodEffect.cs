/*
 * Gives the carrier back part of the HP its skill output removes. OnAdded subscribes to the role's
 * skill-output event, and OnRemoved unsubscribes.
 */
using PvpFight35.QyEvents;
using PvpFight35.QySkill;

namespace PvpFight35.QyEffect {
	internal class SuckBloodEffect : tagEffect {
		public SuckBloodEffect(EffectData data, tagRoleInfo carrier)
				: base(data, carrier) {
		}

		private void OnSkillOutput(tagRoleInfo role, SkillOutputArgs args) {
			// Negating the change makes a drop in HP positive. Zero or rising HP returns early, as
			// does a dead carrier.
			int suckValue = -args.HpChange.HpChange;
			if(suckValue <= 0 || role.IsDead) {
				return;
			}

			double value = suckValue * Fight.Options.RatioToDouble(Value);

			if(args.Skill.ScopeType != ScopeType.ScopePoint) {
				// At a Value ratio of 0.2, 100 HP lost gives 20, and a further multiplier of 0.5
				// gives 10.
				value *= Fight.Options.SuckBloodNonPointRatio;
			}

			int suckedValue = (int)value;

			ReduceCarrierHp(Fight.TickNum, role, -suckedValue);
		}

		public override effectPoint OnAdded(tagRoleInfo role, int count) {
			role.SkillOutputHandler += OnSkillOutput;
			return base.OnAdded(role, count);
		}

		public override effectPoint OnRemoved(tagRoleInfo role, int count) {
			// This must mirror the subscription in OnAdded, or the handler keeps running after
			// removal.
			role.SkillOutputHandler -= OnSkillOutput;
			return base.OnRemoved(role, count);
		}
	}
}
