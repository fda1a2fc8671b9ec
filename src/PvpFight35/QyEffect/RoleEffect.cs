
/*
 * A role-bound effect that reports having a condition only when asked about its own EffectType.
 */
namespace PvpFight35.QyEffect
{
    internal class RoleEffect : tagEffect
    {
        /// <summary>
        /// Passes both arguments to the base constructor and adds no state of its own.
        /// </summary>
        public RoleEffect(EffectData effectData, tagRoleInfo roleInfo) : base(effectData, roleInfo)
        {
        }

        public override bool HasCondition(EffectType effectType)
        {
            return effectType == this.EffectType;
        }
    }
}
