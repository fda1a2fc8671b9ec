/*
 * Rescales a skill's cooldown once the effect is initialised. Value picks one of the role's skill
 * slots, and every skill with that slot's id has its cooldown count reset to a scaled value.
 */
namespace PvpFight35.QyEffect {
	internal class SkillCooldownEffect : tagEffect {
		public SkillCooldownEffect(EffectData data, tagRoleInfo carrier)
				: base(data, carrier) {
		}

		public override void Init(tagRoleInfo role, Fight fight) {
			base.Init(role, fight);

			// A slot that is not listed leaves the id at zero.
			int targetSkillId = 0;
			switch((SkillSlot)Value) {
				case SkillSlot.ActSkill:
					targetSkillId = role.ActSkill;
					break;
				case SkillSlot.PassSkillOne:
					targetSkillId = role.PassSkillOne;
					break;
				case SkillSlot.PassSkillTwo:
					targetSkillId = role.PassSkillTwo;
					break;
				case SkillSlot.NormalAttackSkill:
					targetSkillId = role.NormalAttackSkill;
					break;
			}

			role.ForEachSkillInfo((sinfo) => {
				if(sinfo.skillID == targetSkillId) {
					// A zero Count falls back to the RatioLimit option.
					int ratioCount = (Count == 0 ? fight.Options.RatioLimit : Count);
					double ratio = fight.Options.RatioToDouble(ratioCount);
					// A cooldown count of 10 at a ratio of 0.5 resets to 5, truncated.
					double newCdTimes = sinfo.skillCdInfo.skillCdNum * ratio;
					sinfo.skillCdInfo.Reset((int)newCdTimes);
				}
			});
		}
	}
}
