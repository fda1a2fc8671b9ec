/*
 * Stores one effect's parameters as separate fields and converts them to and from a flat int array
 * ordered ArtistId, TargetType, EffectType, TriggerChance, ExistMs, Value, Count. FromValues reads
 * that order, filling any missing position with 0, and keeps the passed array as the cached form.
 * EffectValues builds the full seven-entry array when nothing is cached, and GenOldValues rebuilds
 * the cache with a length that depends on the effect's class. Id and Layer belong to no array and
 * are set only through their properties.
 */
namespace PvpFight35.QyEffect
{
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    public class EffectData
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int artistId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int targetType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int effectType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int triggerChance;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int existMs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int value;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int count;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int layer;
        /// <summary>
        /// Cached array form. It stays null until EffectValues, FromValues or GenOldValues fills
        /// it, and no property setter clears it.
        /// </summary>
        private int[] values;

        public EffectData()
            : base()
        {
            return;
            
        }

        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public int ArtistId
        {
            get
            {
                return this.artistId;
            }
            set
            {
                this.artistId = value;
            }
        }

        public int TargetType
        {
            get
            {
                return this.targetType;
            }
            set
            {
                this.targetType = value;
            }
        }

        public int EffectType
        {
            get
            {
                return this.effectType;
            }
            set
            {
                this.effectType = value;
            }
        }

        public int TriggerChance
        {
            get
            {
                return this.triggerChance;
            }
            set
            {
                this.triggerChance = value;
            }
        }

        public int ExistMs
        {
            get
            {
                return this.existMs;
            }
            set
            {
                this.existMs = value;
            }
        }

        public int Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        public int Count
        {
            get
            {
                return this.count;
            }
            set
            {
                this.count = value;
            }
        }

        public int Layer
        {
            get
            {
                return this.layer;
            }
            set
            {
                this.layer = value;
            }
        }

        /// <summary>
        /// Built once on first read and cached, so later changes to the fields are not reflected in
        /// it. This layout starts at ArtistId, like the other layouts.
        /// </summary>
        internal int[] EffectValues
        {
            get
            {
                if (this.values == null)
                {
                    this.values = new int[] { this.ArtistId, this.TargetType, this.EffectType, this.TriggerChance, this.ExistMs, this.Value, this.Count };
                }
                return this.values;
            }
        }

        /// <summary>
        /// A short or null data array leaves the missing fields at 0, and the array itself becomes
        /// the cache. EffectValues then returns data as given, with its own length and entries,
        /// rather than a rebuilt seven-entry array. A null data leaves the cache null, so the first
        /// EffectValues read builds one.
        /// </summary>
        internal static EffectData FromValues(int[] data)
        {
            var effectData = new EffectData() { ArtistId = Misc.GetValue<int>(data, 0, 0), TargetType = Misc.GetValue<int>(data, 1, 0), EffectType = Misc.GetValue<int>(data, 2, 0), TriggerChance = Misc.GetValue<int>(data, 3, 0), ExistMs = Misc.GetValue<int>(data, 4, 0), Value = Misc.GetValue<int>(data, 5, 0), Count = Misc.GetValue<int>(data, 6, 0), values = data };
            return effectData;
            
        }

        /// <summary>
        /// Overwrites the cache from the current fields, which also refreshes an array left stale
        /// by setter calls. Property effects keep the first six entries, damage effects all seven
        /// and condition effects the first five; for any other class the cache is left as it was.
        /// </summary>
        public void GenOldValues()
        {
            switch (tagEffectTemplate.GetEffectClass((EffectType)this.EffectType))
            {
                case EffectClass.tagEffectProperty:
                    this.values = new int[] { this.ArtistId, this.TargetType, this.EffectType, this.TriggerChance, this.ExistMs, this.Value };
                    break;

                case EffectClass.tagEffectDamage:
                    this.values = new int[] { this.ArtistId, this.TargetType, this.EffectType, this.TriggerChance, this.ExistMs, this.Value, this.Count };
                    break;

                case EffectClass.tagEffectCondition:
                    this.values = new int[] { this.ArtistId, this.TargetType, this.EffectType, this.TriggerChance, this.ExistMs };
                    break;
            }
            return;
            
        }

        /// <summary>
        /// Prints only Id, ArtistId and EffectType; tagEffectDamage passes this text when it
        /// reports a bad Count.
        /// </summary>
        public override string ToString()
        {
            var text = string.Format("Id:{0}, ArtistId:{1}, EffectType:{2}", this.Id, this.ArtistId, this.EffectType);
            return text;
            
        }
    }

}
