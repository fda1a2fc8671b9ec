/*
 * Holds the settings and inputs of a PvP fight simulation, along with small shared helpers.
 * FightOptions carries tuning values that its constructor seeds with fixed defaults, and it turns
 * integer ratios counted against RatioLimit into fractions. FightOptions.Default hands out one
 * shared instance that is created on first read. FightInput owns the user list and the options,
 * initialises each user against a Fight, and offers lookups plus a visitor that walks every role
 * of every user in list order. tagMagicWeapon copies its four stats onto the shared tagCommonProp
 * fields during Init, and Misc supplies bounds-checked array reads and formatting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace PvpFight35
{
    /// <summary>
    /// Tuning values for a fight. DumpValuesForOldVersion fills each new instance before any caller
    /// can set a property, so a property left untouched keeps that default.
    /// </summary>
    public class FightOptions
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int ratioLimit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double thumpDamageRatio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double critcalDamageRatio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double critcalStrikeDamageRatio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double headStrikeDamageRatio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double thumpResistRatio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double critcalResistRatio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double critcalStrikeResistRatio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double headStrikeResistRatio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int millisecondsPerTick;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int maxTickCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int skillCDAlterRange;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int skillCDAlterUnit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int skillCastOrder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double suckBloodNonPointRatio;
        /// <summary>
        /// Backing field for Default. It is public, so assigning it directly replaces the instance
        /// Default returns, and setting it to null makes the next read of Default build a fresh
        /// one.
        /// </summary>
        public static FightOptions _Default;

        public FightOptions()
            : base()
        {
            // Runs inside the constructor so no value is read at zero. Without it RatioLimit would
            // be 0, and RatioToDouble would give infinity or NaN.
            DumpValuesForOldVersion();
            return;
            
        }

        /// <summary>
        /// Denominator for every integer ratio. DistanceScale and RandomTop also return it, so
        /// changing it changes those two as well.
        /// </summary>
        public int RatioLimit
        {
            get
            {
                return this.ratioLimit;
            }
            set
            {
                this.ratioLimit = value;
            }
        }

        public double ThumpDamageRatio
        {
            get
            {
                return this.thumpDamageRatio;
            }
            set
            {
                this.thumpDamageRatio = value;
            }
        }

        public double CritcalDamageRatio
        {
            get
            {
                return this.critcalDamageRatio;
            }
            set
            {
                this.critcalDamageRatio = value;
            }
        }

        public double CritcalStrikeDamageRatio
        {
            get
            {
                return this.critcalStrikeDamageRatio;
            }
            set
            {
                this.critcalStrikeDamageRatio = value;
            }
        }

        public double HeadStrikeDamageRatio
        {
            get
            {
                return this.headStrikeDamageRatio;
            }
            set
            {
                this.headStrikeDamageRatio = value;
            }
        }

        public double ThumpResistRatio
        {
            get
            {
                return this.thumpResistRatio;
            }
            set
            {
                this.thumpResistRatio = value;
            }
        }

        public double CritcalResistRatio
        {
            get
            {
                return this.critcalResistRatio;
            }
            set
            {
                this.critcalResistRatio = value;
            }
        }

        public double CritcalStrikeResistRatio
        {
            get
            {
                return this.critcalStrikeResistRatio;
            }
            set
            {
                this.critcalStrikeResistRatio = value;
            }
        }

        public double HeadStrikeResistRatio
        {
            get
            {
                return this.headStrikeResistRatio;
            }
            set
            {
                this.headStrikeResistRatio = value;
            }
        }

        public int MillisecondsPerTick
        {
            get
            {
                return this.millisecondsPerTick;
            }
            set
            {
                this.millisecondsPerTick = value;
            }
        }

        public int MaxTickCount
        {
            get
            {
                return this.maxTickCount;
            }
            set
            {
                this.maxTickCount = value;
            }
        }

        public int SkillCDAlterRange
        {
            get
            {
                return this.skillCDAlterRange;
            }
            set
            {
                this.skillCDAlterRange = value;
            }
        }

        public int SkillCDAlterUnit
        {
            get
            {
                return this.skillCDAlterUnit;
            }
            set
            {
                this.skillCDAlterUnit = value;
            }
        }

        public int SkillCastOrder
        {
            get
            {
                return this.skillCastOrder;
            }
            set
            {
                this.skillCastOrder = value;
            }
        }

        public double SuckBloodNonPointRatio
        {
            get
            {
                return this.suckBloodNonPointRatio;
            }
            set
            {
                this.suckBloodNonPointRatio = value;
            }
        }

        /// <summary>
        /// DistanceScale and RandomTop have no storage of their own and simply read RatioLimit.
        /// </summary>
        internal int DistanceScale
        {
            get
            {
                return this.RatioLimit;
            }
        }

        internal int RandomTop
        {
            get
            {
                return this.RatioLimit;
            }
        }

        /// <summary>
        /// Converts a ratio, given in parts of RatioLimit, to a fraction by floating-point
        /// division. With RatioLimit 10000, a ratio of 2500 gives 0.25 and 15000 gives 1.5; no
        /// clamping is applied.
        /// </summary>
        internal double RatioToDouble(int ratio)
        {
            var num = ((double)ratio) / ((double)this.RatioLimit);
            return num;
        }

        /// <summary>
        /// Scales value by ratio/RatioLimit and truncates toward zero on the cast. With RatioLimit
        /// 10000, MulValue(2000, 1500) gives 300, and MulValue(7, 1500) gives 1.05, which truncates
        /// to 1.
        /// </summary>
        internal int MulValue(int value, int ratio)
        {
            var num = value * this.RatioToDouble(ratio);
            return (int)num;
        }

        /// <summary>
        /// Sets all fifteen tunable values through their public setters. A field without a line
        /// here starts at its type's zero value.
        /// </summary>
        private void DumpValuesForOldVersion()
        {
            RatioLimit = 10000;
            ThumpDamageRatio = 1.25;
            CritcalDamageRatio = 1.5;
            CritcalStrikeDamageRatio = 2.0;
            HeadStrikeDamageRatio = 3.0;
            ThumpResistRatio = 1.0;
            CritcalResistRatio = 0.7;
            CritcalStrikeResistRatio = 0.25;
            HeadStrikeResistRatio = 0.1;
            MillisecondsPerTick = 30;
            MaxTickCount = 20000;
            SkillCDAlterRange = 5;
            SkillCDAlterUnit = 100;
            SkillCastOrder = 1;
            SuckBloodNonPointRatio = 0.33;
        }

        /// <summary>
        /// Equals the count of integers from -SkillCDAlterRange to +SkillCDAlterRange inclusive;
        /// with the default of 5 this is 5*2+1 = 11.
        /// </summary>
        internal int SkillCDAlterRangeNormal
        {
            get
            {
                return SkillCDAlterRange * 2 + 1;
            }
        }

        /// <summary>
        /// SkillCDAlterUnit read as a ratio of RatioLimit; the defaults give 100/10000 = 0.01.
        /// </summary>
        internal double SkillCDAlterUnitValue
        {
            get
            {
                var a = RatioToDouble(SkillCDAlterUnit);
                return a;
            }
        }

        /// <summary>
        /// Created on first read and reused afterwards, so changes made to its properties are seen
        /// by every later reader of Default.
        /// </summary>
        public static FightOptions Default
        {
            get
            {
                if (_Default == null)
                {
                    _Default = new FightOptions();
                }
                return _Default;
            }
        }
    }

    /// <summary>
    /// Users and FightOptions start null. They must be assigned before Init, GetRole, GetEnemyUser
    /// or the visitors run, because each of those enumerates Users directly.
    /// </summary>
    public class FightInput
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<tagUserInfo> users;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FightOptions fightOptions;

        public FightInput()
            : base()
        {
            return;
            
        }

        public List<tagUserInfo> Users
        {
            get
            {
                return this.users;
            }
            set
            {
                this.users = value;
            }
        }

        public FightOptions FightOptions
        {
            get
            {
                return this.fightOptions;
            }
            set
            {
                this.fightOptions = value;
            }
        }

        /// <summary>
        /// Initialises users one at a time in list order, passing the same Fight to each.
        /// </summary>
        public void Init(Fight fight)
        {
            using (var enumerator = this.Users.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    current.Init(fight);
                }
            }
            return;
            
        }

        /// <summary>
        /// Scans users in order and, for each user whose UserId matches, scans that user's roles in
        /// order, returning the first role whose RoleId matches. If several users share a UserId,
        /// the search continues into the later ones; null comes back when nothing matches.
        /// </summary>
        public tagRoleInfo GetRole(int userId, int roleId)
        {
            using (var enumerator = this.Users.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    if (current.UserId == userId)
                    {
                        using (var enumerator2 = current.Roles.GetEnumerator())
                        {
                            while (enumerator2.MoveNext())
                            {
                                var current2 = enumerator2.Current;
                                if (current2.RoleId == roleId)
                                {
                                    return current2;
                                }
                            }
                        }
                    }
                }
            }
            return null;
            
        }

        /// <summary>
        /// Builds a new array of every user whose UserId differs from the role's, kept in list
        /// order. The role's own user is excluded by id comparison alone, so an empty array means
        /// no other user id is present.
        /// </summary>
        public tagUserInfo[] GetEnemyUser(tagRoleInfo role)
        {
            var list = new List<tagUserInfo>();
            using (var enumerator = this.Users.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    if (current.UserId != role.UserId)
                    {
                        list.Add(current);
                    }
                }
            }
            var array = list.ToArray();
            return array;
            
        }

        /// <summary>
        /// Adapts action for Visit by always returning null, which Visit treats as a signal to keep
        /// going, so every role of every user is visited.
        /// </summary>
        public void VisitAll(Action<tagUserInfo, tagRoleInfo> action)
        {
            this.Visit<object>(delegate(tagUserInfo user, tagRoleInfo role)
            {
                object result = null;
                action(user, role);
                return result;
            });
            return;
            
        }

        /// <summary>
        /// Calls visitor for each user and role pair, users in list order and roles in order within
        /// each user. It stops at the first non-null result and returns it. The class constraint
        /// lets null mean "no result", and null is returned when every call yields null or there
        /// are no roles.
        /// </summary>
        public T Visit<T>(Func<tagUserInfo, tagRoleInfo, T> visitor) where T : class
        {
            using (var enumerator = this.Users.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var user = enumerator.Current;
                    using (var enumerator2 = user.Roles.GetEnumerator())
                    {
                        while (enumerator2.MoveNext())
                        {
                            var role = enumerator2.Current;
                            var result = visitor(user, role);
                            if (result != null)
                            {
                                return result;
                            }
                        }
                    }
                }
            }
            return null;
            
        }

        /// <summary>
        /// Gathers the Data of every effect template of every skill of every role, in visit order,
        /// through the closure run by VisitAll. Nothing is de-duplicated, so a template reached
        /// twice appears twice.
        /// </summary>
        public List<QyEffect.EffectData> DumpEffectDatas()
        {
            var list = new List<QyEffect.EffectData>();
            this.VisitAll(delegate(tagUserInfo user, tagRoleInfo role)
            {
                role.ForEachSkillInfo(delegate(tagPvpSkillInfo skill)
                {
                    using (var enumerator2 = skill.EffectTemplates.AsEnumerable().GetEnumerator())
                    {
                        while (enumerator2.MoveNext())
                        {
                            var template = enumerator2.Current;
                            list.Add(template.Data);
                        }
                    }
                });
            });
            return list;
            
        }
    }

    /// <summary>
    /// Stores its four stats under its own names and copies them into the shared tagCommonProp
    /// fields only during Init: Blow to Thump, Crit to Critcal, Deadly to CritcalStrike and Knowing
    /// to HeadStrike.
    /// </summary>
    public class tagMagicWeapon : tagCommonProp
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int blow;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int crit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int deadly;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int knowing;

        public tagMagicWeapon()
            : base()
        {
            return;
            
        }

        public int Blow
        {
            get
            {
                return this.blow;
            }
            set
            {
                this.blow = value;
            }
        }

        public int Crit
        {
            get
            {
                return this.crit;
            }
            set
            {
                this.crit = value;
            }
        }

        public int Deadly
        {
            get
            {
                return this.deadly;
            }
            set
            {
                this.deadly = value;
            }
        }

        public int Knowing
        {
            get
            {
                return this.knowing;
            }
            set
            {
                this.knowing = value;
            }
        }

        public override void Init(Fight fight)
        {
            // base.Init runs first, so the four copies below are the last writes to those fields
            // and hold after Init.
            base.Init(fight);
            base.Thump = this.Blow;
            base.Critcal = this.Crit;
            base.CritcalStrike = this.Deadly;
            base.HeadStrike = this.Knowing;
            return;
            
        }
    }

	public static class Misc
	{
        /// <summary>
        /// Returns defaultValue instead of throwing for a null array or any index outside
        /// 0..Length-1. For example, GetValue(new[] {7, 8}, 2, 0) gives 0, while index 1 gives 8.
        /// </summary>
        public static T GetValue<T>(T[] values, int index, T defaultValue = default(T))
        {
            if (values == null)
            {
                return defaultValue;
            }
            if (values.Length > index && index >= 0)
            {
                return values[index];
            }
            return defaultValue;
        }

        /// <summary>
        /// Puts a '|' before every item and none at the end, so {1, 2} gives "|1|2" and an empty
        /// sequence gives an empty string.
        /// </summary>
        public static string ArrayToString<T>(IEnumerable<T> items)
        {
            var builder = new StringBuilder();
            using (var enumerator = items.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var item = enumerator.Current;
                    builder.AppendFormat("|{0}", item);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Passes straight to Math.Sqrt, so a negative input gives NaN rather than an exception.
        /// </summary>
        public static double sqrt(double value)
        {
            var result = Math.Sqrt(value);
            return result;
        }

        public static void Test()
        {
            QyUtlity.NameOf.PropertyTest();
        }
    }

}
