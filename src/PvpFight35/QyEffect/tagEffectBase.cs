/*
 * Base for effects: wraps one EffectData and exposes its fields read-only, casting TargetType and
 * EffectType to their enums. It also holds the array layout constants, with index 4 for ExistMs
 * and minimum lengths of 6, 7 and 5 for property, damage and condition effects, matching the
 * arrays EffectData.GenOldValues builds.
 */
namespace PvpFight35.QyEffect
{
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    public class tagEffectBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EffectData data;
        public const int InvalidExistMs = 0;
        public const int NoExistMs = -1;
        public const int ExistMsIndex = 4;
        public const int LayerInfinite = 0;
        public const int tagEffectPropertyLength = 6;
        public const int tagEffectDamageLength = 7;
        public const int tagEffectConditionLength = 5;
        private static int[] lengthOfClass;

        /// <summary>
        /// Goes through EffectData.FromValues, so a short or null array yields zeros for the
        /// missing fields and the array becomes that data's cached values.
        /// </summary>
        public tagEffectBase(int[] values)
            : this(EffectData.FromValues(values))
        {
            return;
            
        }

        public tagEffectBase(EffectData data)
            : base()
        {
            this.Data = data;
            return;
            
        }

        internal int[] EffectValues
        {
            get
            {
                return this.Data.EffectValues;
            }
        }

        /// <summary>
        /// Set only by the constructor, through the private setter. Every other property here reads
        /// through it, so a null data makes them throw.
        /// </summary>
        internal EffectData Data
        {
            get
            {
                return this.data;
            }
            private set
            {
                this.data = value;
            }
        }

        internal EffectTargetType TargetType
        {
            get
            {
                return (EffectTargetType)this.Data.TargetType;
            }
        }

        internal EffectType EffectType
        {
            get
            {
                return (EffectType)this.Data.EffectType;
            }
        }

        internal int TriggerChance
        {
            get
            {
                return this.Data.TriggerChance;
            }
        }

        internal int ExistMs
        {
            get
            {
                return this.Data.ExistMs;
            }
        }

        internal int Value
        {
            get
            {
                return this.Data.Value;
            }
        }

        internal int Count
        {
            get
            {
                return this.Data.Count;
            }
        }

        internal int Layer
        {
            get
            {
                return this.Data.Layer;
            }
        }

        internal int Id
        {
            get
            {
                return this.Data.Id;
            }
        }

        /// <summary>
        /// Returns NoExistMs (-1) for a null array or one with fewer than five entries, otherwise
        /// the entry at ExistMsIndex. The length check means GetValue's default of 0 is never used
        /// here.
        /// </summary>
        public static int GetExistMs(int[] values)
        {
            if ((values == null) || (values.Length < 5))
            {
                return -1;
            }
            return Misc.GetValue<int>(values, 4, 0);
        }

        /// <summary>
        /// Built on first read. Its entries equal tagEffectPropertyLength, tagEffectDamageLength
        /// and tagEffectConditionLength in that order, and MinLength indexes it by the numeric
        /// EffectClass value.
        /// </summary>
        public static int[] LengthOfClass
        {
            get
            {
                if (lengthOfClass == null)
                {
                    lengthOfClass = new int[] { 6, 7, 5 };
                }
                return lengthOfClass;
            }
        }

        public static int MinLength(EffectClass effectClass)
        {
            // The bound is the table length, so only classes with an entry are indexed.
            if ((int)effectClass >= 0 && (int)effectClass < LengthOfClass.Length)
            {
                return LengthOfClass[(int)effectClass];
            }
            // Any class outside the table gets int.MaxValue, a minimum that no array length can
            // reach.
            return int.MaxValue;
        }
    }

}
