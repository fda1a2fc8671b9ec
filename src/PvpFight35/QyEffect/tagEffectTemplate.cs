namespace PvpFight35.QyEffect
{
    /// <summary>
    /// An effect as a skill defines it. TriggerOn makes the effect of its class for one role.
    /// </summary>
    public class tagEffectTemplate : tagEffectBase
    {
        public tagEffectTemplate(EffectData data)
            : base(data)
        {
        }

        /// <summary>
        /// By the bands of EffectType; a type in no band gives InvalidClass.
        /// </summary>
        public static EffectClass GetEffectClass(EffectType effectType)
        {
            if (effectType >= EffectType.PhysicalAttack && effectType <= EffectType.HitPoint)
            {
                return EffectClass.tagEffectProperty;
            }
            if (effectType >= EffectType.PhysicalDamage && effectType <= EffectType.CurHpWithCurHpPercent)
            {
                return EffectClass.tagEffectDamage;
            }
            if (effectType >= EffectType.Stun && effectType <= EffectType.Immobilized)
            {
                return EffectClass.tagEffectCondition;
            }
            if (effectType == EffectType.AddShieldValue || effectType == EffectType.AddShieldPercent)
            {
                return EffectClass.tagEffectShield;
            }
            if (effectType == EffectType.SkillCd)
            {
                return EffectClass.tagEffectSkillCd;
            }
            if (effectType == EffectType.SuckBlood)
            {
                return EffectClass.tagEffectSuckBlood;
            }
            return EffectClass.InvalidClass;
        }

        /// <summary>
        /// From an old positional array: null when the array is missing or shorter than the
        /// layout of effectClass, or its effect type is unknown (an all-zero array).
        /// </summary>
        public static tagEffectTemplate Create(int[] values, EffectClass effectClass)
        {
            if (values == null || values.Length < MinLength(effectClass))
            {
                return null;
            }
            return Create(EffectData.FromValues(values));
        }

        public static tagEffectTemplate Create(EffectData data)
        {
            if (GetEffectClass((EffectType)data.EffectType) == EffectClass.InvalidClass)
            {
                return null;
            }
            return new tagEffectTemplate(data);
        }

        /// <summary>
        /// Whether role is one this effect is aimed at, for a skill of skillUser cast at mainTarget.
        /// </summary>
        internal bool RoleIsTarget(tagRoleInfo role, tagRoleInfo skillUser, tagRoleInfo mainTarget)
        {
            switch (TargetType)
            {
                case EffectTargetType.SkillUser:
                    return role == skillUser;
                case EffectTargetType.SkillTarget:
                    return role == mainTarget;
                case EffectTargetType.AllRoleOfSameUser:
                    return !skillUser.CanSetTarget(role);
                case EffectTargetType.AllEnemy:
                    return skillUser.CanSetTarget(role);
                case EffectTargetType.SpecifyFriendRole:
                    return role == mainTarget && !skillUser.CanSetTarget(role);
            }
            return false;
        }

        /// <summary>
        /// A new effect on role, already Init'ed; the caller adds it to the role.
        /// </summary>
        internal tagEffect TriggerOn(tagRoleInfo skillUser, tagRoleInfo role, Fight fight)
        {
            tagEffect effect = null;
            switch (GetEffectClass(EffectType))
            {
                case EffectClass.tagEffectProperty:
                    effect = new tagEffectProperty(Data, role);
                    break;
                case EffectClass.tagEffectDamage:
                    effect = new tagEffectDamage(Data, role);
                    break;
                case EffectClass.tagEffectCondition:
                    effect = new RoleEffect(Data, role);
                    break;
                case EffectClass.tagEffectShield:
                    effect = new ShieldEffect(Data, role);
                    break;
                case EffectClass.tagEffectSkillCd:
                    effect = new SkillCooldownEffect(Data, role);
                    break;
                case EffectClass.tagEffectSuckBlood:
                    effect = new SuckBloodEffect(Data, role);
                    break;
            }
            if (effect != null)
            {
                effect.Init(role, fight);
            }
            return effect;
        }
    }
}
