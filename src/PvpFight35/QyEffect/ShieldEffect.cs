/*
 * Tracks a shield amount on a role. Init sets it from the effect's Value, either as a flat number
 * or as a share of max HP. OnAdded swaps out any shield the controller already held. ReduceShield
 * drains the amount, and OnRemoved clears it from the controller.
 */
using System;

namespace PvpFight35.QyEffect {
	internal class ShieldEffect : tagEffect {
		public int ShieldValue {
			get;
			protected set;
		}

		/// <summary>
		/// The shield only counts while both its amount and its remaining time are positive.
		/// </summary>
		public bool IsValid => ShieldValue > 0 && LeftMilliseconds > 0;

		public ShieldEffect(EffectData effectData, tagRoleInfo carrier)
				: base(effectData, carrier) {
		}

		public override effectPoint OnAdded(tagRoleInfo controller, int times) {
			var oldEffect = controller.AddShield(this);
			// AddShield hands back the shield it replaced, if any, and that effect is then removed
			// from the controller.
			if(oldEffect != null) {
				controller.RemoveEffect(oldEffect);
			}

			var eff = base.OnAdded(controller, times);
			eff.shieldChange = ShieldValue;
			return eff;
		}

		public int ReduceShield(int value) {
			int previousValue = ShieldValue;
			// The amount is clamped at zero, and the result is the change as zero or a negative
			// number. For example, a shield of 50 hit for 80 ends at 0 and returns -50.
			ShieldValue = Math.Max(0, ShieldValue - value);
			return ShieldValue - previousValue;
		}

		public override effectPoint OnRemoved(tagRoleInfo controller, int times) {
			// The object casts force a reference comparison, so RemoveShield runs only for the carrier's
			// current shield.
			if((object)this == (object)controller.ShieldEffect) {
				controller.RemoveShield();
			}

			var eff = base.OnRemoved(controller, times);
			// Whatever shield is left is reported as lost.
			eff.shieldChange = -ShieldValue;
			return eff;
		}

		private int CalculateShieldValue(tagRoleInfo role, Fight fight) {
			if(EffectType == EffectType.AddShieldPercent) {
				// A max HP of 2000 at a ratio of 0.1 gives 200, truncated to an int.
				return (int)(role.MaxHp * fight.Options.RatioToDouble(Value));
			}
			else {
				return Value;
			}
		}

		public override void Init(tagRoleInfo role, Fight fight) {
			base.Init(role, fight);
			ShieldValue = CalculateShieldValue(role, fight);
		}
	}
}
