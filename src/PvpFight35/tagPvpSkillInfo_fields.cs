/*
 * Decodes the packed int arrays of tagPvpSkillInfo into typed values and holds the skill's runtime
 * state. Each accessor reads one array position through Misc.GetValue with a default of 0. The
 * pairs are laid out as [type, value], and PvPTransAdd as [prop, mode, rule, value]. The runtime
 * members have private setters and are set only through the constructor and Init in the other part
 * of the class, plus SetAlterRatio.
 */
using Newtonsoft.Json;


using PvpFight35.QySkill;
using PvpFight35.QyEffect;

namespace PvpFight35
{
    public partial class tagPvpSkillInfo
    {
        /// <summary>
        /// True only when both the attack type code and the attack value read as 0, including the
        /// case where GetValue falls back to its default of 0.
        /// </summary>
        internal bool NoDamage {
            get { return ( ( (int)AtkType == 0 ) && (AtkValue == 0) ); }
        }
        internal atkType AtkType {
            get { return (atkType)Misc.GetValue( PvPAtk, index: 0, defaultValue: 0 ); }
        }
        internal int AtkValue {
            get { return Misc.GetValue( PvPAtk, index: 1, defaultValue: 0 ); }
        }
        internal ScopeType ScopeType {
            get { return (ScopeType)Misc.GetValue( PvPScope, index: 0, defaultValue: 0 ); }     
        }
        internal int ScopeValue {
            get { return Misc.GetValue( PvPScope, index: 1, defaultValue: 0 ); }
        }
        internal PvPTargetType TargetType {
            get { return (PvPTargetType)Misc.GetValue( PvPTarget, index: 0, defaultValue: 0 ); }
        }
        internal PvPTargetCondition TargetCondition {
            get { return (PvPTargetCondition)Misc.GetValue( PvPTarget, index: 1, defaultValue: 0 ); }
        }
        internal SkillCdType CdType {
            get { return (SkillCdType)Misc.GetValue( PvPCD, index: 0, defaultValue: 0 ); }
        }
        internal int CdMilliseconds {
            get { return Misc.GetValue( PvPCD, index: 1, defaultValue: 0 ); }
        }
        /// <summary>
        /// A PvPRate of zero marks an active skill; any other value makes this false.
        /// </summary>
        internal bool IsActiveSkill { get { return ( 0 == PvPRate ); } }   //是否主动技能

        internal int distance {
            get { return PvPDistance; }
        }

        /// <summary>
        /// Both properties read trackers that Init replaces, so before Init they report the
        /// constructor's fresh trackers.
        /// </summary>
        internal bool CdOk {
            get { return skillCdInfo.skillCd <= 0; }
        }

        internal bool Playing {
            get { return playTimeInfo.pvPPlayTime > 0; }
        }

        internal bool TargetIsUser {//SPECIAL 技能目标 
            get { return TargetType == PvPTargetType.SkillUser; }
        }

        internal bool TargetIsEnemy {
            get { return TargetType == PvPTargetType.Enemy; }
        }

        internal bool TargetIsRoleOfSameUser {
            get { return TargetType == PvPTargetType.RoleOfSameUser; }
        }

        internal PvpAddMode DamageAddMode {
            get { return (PvpAddMode)Misc.GetValue( PvPDamageAdd, index: 0, defaultValue: 0 ); }
        }

        internal int DamageAddValue {
            get { return Misc.GetValue( PvPDamageAdd, index: 1, defaultValue: 0 ); }
        }

        internal PvPTransAddProp TransAddProp {
            get { return (PvPTransAddProp)Misc.GetValue( PvPTransAdd, index: 0, defaultValue: 0 ); }
        }

        internal PvPTransAddMode TransAddMode {
            get { return (PvPTransAddMode)Misc.GetValue( PvPTransAdd, index: 1, defaultValue: 0 ); }
        }

        internal PvPTransAddRule TransAddRule {
            get { return (PvPTransAddRule)Misc.GetValue( PvPTransAdd, index: 2, defaultValue: 0 ); }
        }

        internal int TransAddValue {
            get { return Misc.GetValue( PvPTransAdd, index: 3, defaultValue: 0 ); }
        }

        internal PvPCritAddType CritAddType {
            get { return (PvPCritAddType)Misc.GetValue( PvPCritAdd, index: 0, defaultValue: 0 ); }
        }

        internal int CritAddRatio {
            get { return Misc.GetValue( PvPCritAdd, index: 1, defaultValue: 0 ); }
        }

        /// <summary>
        /// Checks only that the three arrays are present, not their lengths or the codes inside
        /// them.
        /// </summary>
        internal bool IsInvalid {
            get { return (PvPAtk == null) || (PvPTarget == null) || (PvPCD==null); }
        }
        internal float LastAlterRatio { get; private set; }
        internal float AlterRatio { get; private set; }

        /// <summary>
        /// The previous ratio is kept in LastAlterRatio before the new one is stored. Both start at
        /// 0, so after the first call LastAlterRatio is 0.
        /// </summary>
        internal void SetAlterRatio( float value )
        {
            LastAlterRatio = AlterRatio;
            AlterRatio = value;
        }

        internal Fight Fight { get; private set; }

        internal SkillCdInfo skillCdInfo { get; private set; }

        internal SkillPlayTimeInfo playTimeInfo { get; private set; }

        internal tagEffectTemplate[] EffectTemplates { get; private set; }

        internal SkillTrigger Trigger { get; private set; }
    }
}
