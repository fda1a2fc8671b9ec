/*
 * Turns one binary message held in a ByteBuffer into a list of GroupItem records. FromByteBuffer
 * hands the buffer to GroupItemHelper.Load, and GroupItem.ReadBuffer decodes one record at a time.
 * ReadBuffer reads fixed fields in order, then uses GameGenre to pick either a Match or a PK
 * sub-block, then reads trailing fields and unpacks a flag byte. Every reader pulls from the same
 * buffer in sequence, so the order of the read calls is the wire layout: reordering, adding or
 * removing a read shifts every later field.
 */
using h5server.Command.Helper;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Holds the decoded result; the items list is replaced as a whole by FromByteBuffer rather than
/// appended to.
/// </summary>
public class MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP
{
    /// <summary>
    /// DebuggerBrowsableState.Never hides each backing field from debugger variable windows, so
    /// only the matching public property is shown there.
    /// </summary>
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private List<GroupItem> items_0;

    public List<GroupItem> items
    {
        get
        {
            return this.items_0;
        }
        set
        {
            this.items_0 = value;
        }
    }

    /// <summary>
    /// Fills this instance from the buffer and returns it, so a caller can write new
    /// MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP().FromByteBuffer(buffer) in one expression.
    /// </summary>
    public MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP FromByteBuffer(ByteBuffer buffer)
    {
        // GroupItem is passed as the type argument and implements IGroupItemFromByteBuffer; the
        // second argument is int.MaxValue. Any earlier items list on this instance is discarded.
        this.items = GroupItemHelper.Load<GroupItem>(buffer, 2147483647);
        return this;
    }

    /// <summary>
    /// One decoded record. ReadBuffer is its only reading method and it fills every field in a
    /// fixed order. The pk and match fields are alternatives chosen by GameGenre, so only one of
    /// them is set by a read.
    /// </summary>
    public class GroupItem : IGroupItemFromByteBuffer
    {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private byte GameGenre_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private uint OnLineCount_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private ushort GroupID_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private ushort KindID_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private ushort SortID_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private string GroupName_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private uint RoomCount_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private uint GameBase_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private long MinGold_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private long MaxGold_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private uint MinExp_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private uint MaxExp_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private uint EntryFees_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private uint MaxSignupCount_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private uint MinStartCount_0;
        /// <summary>
        /// Set by ReadBuffer only when GameGenre is not 4; on a freshly created GroupItem it stays
        /// null otherwise.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private GroupItem.PK pk_0;
        /// <summary>
        /// Set by ReadBuffer only when GameGenre is 4; on a freshly created GroupItem it stays null
        /// otherwise.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private GroupItem.Match match_0;
        /// <summary>
        /// Length of the public Reserve array that ReadBuffer fills after the Match or PK block.
        /// </summary>
        private const int ReserveSize = 18;
        /// <summary>
        /// Scratch array for the raw group name. It is allocated once per GroupItem and reused on
        /// every ReadBuffer call. Its 32-byte length fixes the width of the name slot, and
        /// GroupName is rebuilt from it each time.
        /// </summary>
        private byte[] groupNameBytes = new byte[32];
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private ushort StationID_0;
        /// <summary>
        /// Raw flag byte. Hide, Union and ReserveByte are unpacked from it during ReadBuffer and
        /// are not linked to it afterwards.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private byte BitsHolder_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private bool Hide_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private bool Union_0;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private byte ReserveByte_0;
        /// <summary>
        /// Public, so callers can read the reserved bytes; ReadBuffer overwrites this same array on
        /// each call rather than allocating a new one.
        /// </summary>
        public byte[] Reserve = new byte[ReserveSize];

        public byte GameGenre
        {
            get
            {
                return this.GameGenre_0;
            }
            set
            {
                this.GameGenre_0 = value;
            }
        }

        public uint OnLineCount
        {
            get
            {
                return this.OnLineCount_0;
            }
            set
            {
                this.OnLineCount_0 = value;
            }
        }

        public ushort GroupID
        {
            get
            {
                return this.GroupID_0;
            }
            set
            {
                this.GroupID_0 = value;
            }
        }

        public ushort KindID
        {
            get
            {
                return this.KindID_0;
            }
            set
            {
                this.KindID_0 = value;
            }
        }

        public ushort SortID
        {
            get
            {
                return this.SortID_0;
            }
            set
            {
                this.SortID_0 = value;
            }
        }

        public string GroupName
        {
            get
            {
                return this.GroupName_0;
            }
            set
            {
                this.GroupName_0 = value;
            }
        }

        public uint RoomCount
        {
            get
            {
                return this.RoomCount_0;
            }
            set
            {
                this.RoomCount_0 = value;
            }
        }

        public uint GameBase
        {
            get
            {
                return this.GameBase_0;
            }
            set
            {
                this.GameBase_0 = value;
            }
        }

        public long MinGold
        {
            get
            {
                return this.MinGold_0;
            }
            set
            {
                this.MinGold_0 = value;
            }
        }

        public long MaxGold
        {
            get
            {
                return this.MaxGold_0;
            }
            set
            {
                this.MaxGold_0 = value;
            }
        }

        public uint MinExp
        {
            get
            {
                return this.MinExp_0;
            }
            set
            {
                this.MinExp_0 = value;
            }
        }

        public uint MaxExp
        {
            get
            {
                return this.MaxExp_0;
            }
            set
            {
                this.MaxExp_0 = value;
            }
        }

        public uint EntryFees
        {
            get
            {
                return this.EntryFees_0;
            }
            set
            {
                this.EntryFees_0 = value;
            }
        }

        public uint MaxSignupCount
        {
            get
            {
                return this.MaxSignupCount_0;
            }
            set
            {
                this.MaxSignupCount_0 = value;
            }
        }

        public uint MinStartCount
        {
            get
            {
                return this.MinStartCount_0;
            }
            set
            {
                this.MinStartCount_0 = value;
            }
        }

        /// <summary>
        /// May be null. Check GameGenre, or test for null, before use, because only one of pk and
        /// match is filled per read.
        /// </summary>
        public GroupItem.PK pk
        {
            get
            {
                return this.pk_0;
            }
            set
            {
                this.pk_0 = value;
            }
        }

        /// <summary>
        /// May be null when GameGenre is not 4, for the same reason as pk.
        /// </summary>
        public GroupItem.Match match
        {
            get
            {
                return this.match_0;
            }
            set
            {
                this.match_0 = value;
            }
        }

        public ushort StationID
        {
            get
            {
                return this.StationID_0;
            }
            set
            {
                this.StationID_0 = value;
            }
        }

        /// <summary>
        /// Setting this property does not update Hide, Union or ReserveByte; they are unpacked from
        /// it only inside ReadBuffer.
        /// </summary>
        public byte BitsHolder
        {
            get
            {
                return this.BitsHolder_0;
            }
            set
            {
                this.BitsHolder_0 = value;
            }
        }

        /// <summary>
        /// Bit 0 of BitsHolder. Setting it directly leaves BitsHolder unchanged.
        /// </summary>
        public bool Hide
        {
            get
            {
                return this.Hide_0;
            }
            set
            {
                this.Hide_0 = value;
            }
        }

        public bool Union
        {
            get
            {
                return this.Union_0;
            }
            set
            {
                this.Union_0 = value;
            }
        }

        /// <summary>
        /// The upper six bits of BitsHolder shifted down, so it ranges from 0 to 63.
        /// </summary>
        public byte ReserveByte
        {
            get
            {
                return this.ReserveByte_0;
            }
            set
            {
                this.ReserveByte_0 = value;
            }
        }

        /// <summary>
        /// Decodes one record by reading each field in wire order from the shared buffer. The
        /// widths follow from the reader used: readUInt8 for one byte, readUInt16 for two,
        /// readUInt32 for four and readUInt64 for eight. The fixed-size arrays take their widths
        /// from their lengths. Calling it again on the same instance overwrites every scalar field.
        /// It leaves whichever of pk or match was not read this time as it was.
        /// </summary>
        public void ReadBuffer(ByteBuffer buffer)
        {
            this.GameGenre = buffer.readUInt8();
            this.OnLineCount = buffer.readUInt32();
            this.GroupID = buffer.readUInt16();
            this.KindID = buffer.readUInt16();
            this.SortID = buffer.readUInt16();
            // Fills the reused 32-byte name array; the name slot is fixed-width whatever the
            // string length.
            buffer.readBytes(this.groupNameBytes, 0, 2147483647);
            // Converts the fixed-length bytes into a string with
            // QYUtility.GetStringFromFixedLengthByteArray; the array itself is kept for the next
            // call.
            this.GroupName = QYUtility.GetStringFromFixedLengthByteArray(this.groupNameBytes);
            this.RoomCount = buffer.readUInt32();
            this.GameBase = buffer.readUInt32();
            // The value is read unsigned and cast to long. In the default unchecked context,
            // values above long.MaxValue come out negative: eight 0xFF bytes give -1. MaxGold on
            // the next line behaves the same way.
            this.MinGold = (long)buffer.readUInt64();
            this.MaxGold = (long)buffer.readUInt64();
            this.MinExp = buffer.readUInt32();
            this.MaxExp = buffer.readUInt32();
            this.EntryFees = buffer.readUInt32();
            this.MaxSignupCount = buffer.readUInt32();
            this.MinStartCount = buffer.readUInt32();
            // The layout after MinStartCount depends on GameGenre. Genre 4 is followed by a Match
            // block and any other value by a PK block. Reading the wrong block would misalign
            // every later field, including Reserve, StationID and the flags.
            if (this.GameGenre == 4)
            {
                this.match = GroupItem.Match.FromByteBuffer(buffer);
            }
            else
            {
                this.pk = GroupItem.PK.FromByteBuffer(buffer);
            }
            // Skips past, and keeps, the reserved bytes that follow the Match or PK block, so that
            // StationID is read from the right offset.
            buffer.readBytes(this.Reserve, 0, 2147483647);
            this.StationID = buffer.readUInt16();
            // A single byte carrying packed flags, unpacked on the next three lines.
            this.BitsHolder = buffer.readUInt8();
            // Bit 0 gives Hide. For example, 0x0B (binary 00001011) gives Hide true.
            this.Hide = ((int)this.BitsHolder & 1) != 0;
            // Bit 1 gives Union; 0x0B has bit 1 set, so Union is true.
            this.Union = (((int)this.BitsHolder >> 1 & 1) != 0);
            // Bits 2 to 7 give ReserveByte; the mask 63 keeps six bits. For 0x0B, shifting right
            // by 2 gives 2, and 2 & 63 is 2.
            this.ReserveByte = (byte)(this.BitsHolder >> 2 & 63);
        }

        /// <summary>
        /// Settings block that follows the common GroupItem fields when GameGenre is 4. Its public
        /// fields and properties are filled only by ReadByteBuffer, in declaration-independent wire
        /// order.
        /// </summary>
        public class Match
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint DefaultHP_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private byte CreateMode_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint GroupUserCount_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint MatchAwardGroup_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private byte MatchStartStage_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private byte RoundTrigger_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint EntryItem_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private long StartTime_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private ushort CutNumber_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private ushort NextStageNumber_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private ushort IncBaseTime_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private ushort IncBasePercent_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private byte OutCondition_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint ExchangeWeight_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint ExchangeBase_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private byte StartType_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private ushort StartYear_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private byte StartMonth_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private byte StartDay_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private byte StartHour_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private byte StartMinute_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private ushort FirstAwardPropID_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint FirstAwardCount_0;
            /// <summary>
            /// Public field with no property wrapper. It is filled by ReadByteBuffer between
            /// FirstAwardCount and EndsTime, read as unsigned 64 bits and cast to long.
            /// </summary>
            public long llStartTimeRes;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private long EndsTime_0;
            /// <summary>
            /// Four reserved bytes read between StartType and StartYear; their length keeps
            /// StartYear at the right offset.
            /// </summary>
            public byte[] Reserve = new byte[4];
            /// <summary>
            /// Trailing reserved bytes, read last. Their 80-byte length decides where the
            /// GroupItem's own Reserve array begins.
            /// </summary>
            public byte[] ReserveMatch = new byte[80];

            public uint DefaultHP
            {
                get
                {
                    return this.DefaultHP_0;
                }
                set
                {
                    this.DefaultHP_0 = value;
                }
            }

            public byte CreateMode
            {
                get
                {
                    return this.CreateMode_0;
                }
                set
                {
                    this.CreateMode_0 = value;
                }
            }

            public uint GroupUserCount
            {
                get
                {
                    return this.GroupUserCount_0;
                }
                set
                {
                    this.GroupUserCount_0 = value;
                }
            }

            public uint MatchAwardGroup
            {
                get
                {
                    return this.MatchAwardGroup_0;
                }
                set
                {
                    this.MatchAwardGroup_0 = value;
                }
            }

            public byte MatchStartStage
            {
                get
                {
                    return this.MatchStartStage_0;
                }
                set
                {
                    this.MatchStartStage_0 = value;
                }
            }

            public byte RoundTrigger
            {
                get
                {
                    return this.RoundTrigger_0;
                }
                set
                {
                    this.RoundTrigger_0 = value;
                }
            }

            public uint EntryItem
            {
                get
                {
                    return this.EntryItem_0;
                }
                set
                {
                    this.EntryItem_0 = value;
                }
            }

            public long StartTime
            {
                get
                {
                    return this.StartTime_0;
                }
                set
                {
                    this.StartTime_0 = value;
                }
            }

            public ushort CutNumber
            {
                get
                {
                    return this.CutNumber_0;
                }
                set
                {
                    this.CutNumber_0 = value;
                }
            }

            public ushort NextStageNumber
            {
                get
                {
                    return this.NextStageNumber_0;
                }
                set
                {
                    this.NextStageNumber_0 = value;
                }
            }

            public ushort IncBaseTime
            {
                get
                {
                    return this.IncBaseTime_0;
                }
                set
                {
                    this.IncBaseTime_0 = value;
                }
            }

            public ushort IncBasePercent
            {
                get
                {
                    return this.IncBasePercent_0;
                }
                set
                {
                    this.IncBasePercent_0 = value;
                }
            }

            public byte OutCondition
            {
                get
                {
                    return this.OutCondition_0;
                }
                set
                {
                    this.OutCondition_0 = value;
                }
            }

            public uint ExchangeWeight
            {
                get
                {
                    return this.ExchangeWeight_0;
                }
                set
                {
                    this.ExchangeWeight_0 = value;
                }
            }

            public uint ExchangeBase
            {
                get
                {
                    return this.ExchangeBase_0;
                }
                set
                {
                    this.ExchangeBase_0 = value;
                }
            }

            public byte StartType
            {
                get
                {
                    return this.StartType_0;
                }
                set
                {
                    this.StartType_0 = value;
                }
            }

            /// <summary>
            /// StartYear through StartMinute are read as separate small integers; nothing here
            /// combines them with StartTime or checks them against each other.
            /// </summary>
            public ushort StartYear
            {
                get
                {
                    return this.StartYear_0;
                }
                set
                {
                    this.StartYear_0 = value;
                }
            }

            public byte StartMonth
            {
                get
                {
                    return this.StartMonth_0;
                }
                set
                {
                    this.StartMonth_0 = value;
                }
            }

            public byte StartDay
            {
                get
                {
                    return this.StartDay_0;
                }
                set
                {
                    this.StartDay_0 = value;
                }
            }

            public byte StartHour
            {
                get
                {
                    return this.StartHour_0;
                }
                set
                {
                    this.StartHour_0 = value;
                }
            }

            public byte StartMinute
            {
                get
                {
                    return this.StartMinute_0;
                }
                set
                {
                    this.StartMinute_0 = value;
                }
            }

            public ushort FirstAwardPropID
            {
                get
                {
                    return this.FirstAwardPropID_0;
                }
                set
                {
                    this.FirstAwardPropID_0 = value;
                }
            }

            public uint FirstAwardCount
            {
                get
                {
                    return this.FirstAwardCount_0;
                }
                set
                {
                    this.FirstAwardCount_0 = value;
                }
            }

            public long EndsTime
            {
                get
                {
                    return this.EndsTime_0;
                }
                set
                {
                    this.EndsTime_0 = value;
                }
            }

            /// <summary>
            /// Reads every Match field in wire order from the shared buffer. Arrays are reused
            /// rather than reallocated, and every scalar field is overwritten on each call.
            /// </summary>
            public void ReadByteBuffer(ByteBuffer buffer)
            {
                // CreateMode is a single byte between two four-byte fields, so the block is
                // tightly packed with no alignment padding implied by the reads.
                this.DefaultHP = buffer.readUInt32();
                this.CreateMode = buffer.readUInt8();
                this.GroupUserCount = buffer.readUInt32();
                this.MatchAwardGroup = buffer.readUInt32();
                this.MatchStartStage = buffer.readUInt8();
                this.RoundTrigger = buffer.readUInt8();
                this.EntryItem = buffer.readUInt32();
                // The 64-bit value is read unsigned and cast to long, so values above
                // long.MaxValue become negative. The same holds for llStartTimeRes and EndsTime.
                this.StartTime = (long)buffer.readUInt64();
                this.CutNumber = buffer.readUInt16();
                this.NextStageNumber = buffer.readUInt16();
                this.IncBaseTime = buffer.readUInt16();
                this.IncBasePercent = buffer.readUInt16();
                this.OutCondition = buffer.readUInt8();
                this.ExchangeWeight = buffer.readUInt32();
                this.ExchangeBase = buffer.readUInt32();
                this.StartType = buffer.readUInt8();
                // The four reserved bytes must be consumed here, even though nothing uses them, or
                // StartYear and everything after it would be read four bytes early.
                buffer.readBytes(this.Reserve, 0, 2147483647);
                // StartYear is two bytes, and each of StartMonth, StartDay, StartHour and
                // StartMinute is one byte.
                this.StartYear = buffer.readUInt16();
                this.StartMonth = buffer.readUInt8();
                this.StartDay = buffer.readUInt8();
                this.StartHour = buffer.readUInt8();
                this.StartMinute = buffer.readUInt8();
                this.FirstAwardPropID = buffer.readUInt16();
                this.FirstAwardCount = buffer.readUInt32();
                this.llStartTimeRes = (long)buffer.readUInt64();
                this.EndsTime = (long)buffer.readUInt64();
                // Consumes the trailing 80 reserved bytes, which leaves the buffer positioned at
                // the GroupItem's Reserve array.
                buffer.readBytes(this.ReserveMatch, 0, 2147483647);
            }

            /// <summary>
            /// Factory used by GroupItem.ReadBuffer: it creates a new Match and fills it, so each
            /// record gets its own instance and arrays.
            /// </summary>
            public static GroupItem.Match FromByteBuffer(ByteBuffer buffer)
            {
                GroupItem.Match result = new GroupItem.Match();
                result.ReadByteBuffer(buffer);
                return result;
            }
        }

        /// <summary>
        /// Settings block that follows the common GroupItem fields when GameGenre is anything other
        /// than 4. Besides wrapped properties it has several public fields (lMinCe to
        /// lBulletPerLimit and Reserve) that ReadByteBuffer also fills.
        /// </summary>
        public class PK
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint ExchangeRate_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint AwardGroup_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint AwardFrequency_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint FixRevenue_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint WinRevenue_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint RoundExp_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint WinExp_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint OutCondition_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint MaxTableRound_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint RestTime_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint EntryItem_0;
            /// <summary>
            /// A 32-bit word packing BitterEnd and four small numbers. The packed widths are 1, 5,
            /// 6, 10 and 10 bits, which add up to all 32 bits.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint BitsHolder_0;
            /// <summary>
            /// Unpacked from bit 0 of BitsHolder during ReadByteBuffer. Setting it later does not
            /// change BitsHolder.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private bool BitterEnd_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint BitterStartHour_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint BitterStartMinute_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint BitterEntryDuration_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private uint BitterGameDuration_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private byte ManualSelectTable_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private byte GatherTable_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private long StartTime_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private long EndsTime_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private long StartTime2_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private long EndsTime2_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private long StartTime3_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private long EndsTime3_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private long StartTime4_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private long EndsTime4_0;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int IsOpen_0;
            /// <summary>
            /// lMinCe, lMaxCe and lRecommendCe are read as unsigned 64-bit values and cast to long.
            /// </summary>
            public long lMinCe;
            public long lMaxCe;
            public long lRecommendCe;
            public ushort wScene;
            public ushort wDifficultyLevel;
            /// <summary>
            /// lBulletPerShoot and lBulletPerLimit are read as signed 32-bit values, unlike most
            /// fields in this block.
            /// </summary>
            public int lBulletPerShoot;
            public int lBulletPerLimit;
            /// <summary>
            /// Three trailing reserved bytes, read last; their length decides where the GroupItem's
            /// own Reserve array starts.
            /// </summary>
            public byte[] Reserve = new byte[3];

            public uint ExchangeRate
            {
                get
                {
                    return this.ExchangeRate_0;
                }
                set
                {
                    this.ExchangeRate_0 = value;
                }
            }

            public uint AwardGroup
            {
                get
                {
                    return this.AwardGroup_0;
                }
                set
                {
                    this.AwardGroup_0 = value;
                }
            }

            public uint AwardFrequency
            {
                get
                {
                    return this.AwardFrequency_0;
                }
                set
                {
                    this.AwardFrequency_0 = value;
                }
            }

            public uint FixRevenue
            {
                get
                {
                    return this.FixRevenue_0;
                }
                set
                {
                    this.FixRevenue_0 = value;
                }
            }

            public uint WinRevenue
            {
                get
                {
                    return this.WinRevenue_0;
                }
                set
                {
                    this.WinRevenue_0 = value;
                }
            }

            public uint RoundExp
            {
                get
                {
                    return this.RoundExp_0;
                }
                set
                {
                    this.RoundExp_0 = value;
                }
            }

            public uint WinExp
            {
                get
                {
                    return this.WinExp_0;
                }
                set
                {
                    this.WinExp_0 = value;
                }
            }

            public uint OutCondition
            {
                get
                {
                    return this.OutCondition_0;
                }
                set
                {
                    this.OutCondition_0 = value;
                }
            }

            public uint MaxTableRound
            {
                get
                {
                    return this.MaxTableRound_0;
                }
                set
                {
                    this.MaxTableRound_0 = value;
                }
            }

            public uint RestTime
            {
                get
                {
                    return this.RestTime_0;
                }
                set
                {
                    this.RestTime_0 = value;
                }
            }

            public uint EntryItem
            {
                get
                {
                    return this.EntryItem_0;
                }
                set
                {
                    this.EntryItem_0 = value;
                }
            }

            /// <summary>
            /// Setting this does not refresh BitterEnd, BitterStartHour, BitterStartMinute,
            /// BitterEntryDuration or BitterGameDuration; those are unpacked only inside
            /// ReadByteBuffer.
            /// </summary>
            public uint BitsHolder
            {
                get
                {
                    return this.BitsHolder_0;
                }
                set
                {
                    this.BitsHolder_0 = value;
                }
            }

            public bool BitterEnd
            {
                get
                {
                    return this.BitterEnd_0;
                }
                set
                {
                    this.BitterEnd_0 = value;
                }
            }

            public uint BitterStartHour
            {
                get
                {
                    return this.BitterStartHour_0;
                }
                set
                {
                    this.BitterStartHour_0 = value;
                }
            }

            public uint BitterStartMinute
            {
                get
                {
                    return this.BitterStartMinute_0;
                }
                set
                {
                    this.BitterStartMinute_0 = value;
                }
            }

            public uint BitterEntryDuration
            {
                get
                {
                    return this.BitterEntryDuration_0;
                }
                set
                {
                    this.BitterEntryDuration_0 = value;
                }
            }

            public uint BitterGameDuration
            {
                get
                {
                    return this.BitterGameDuration_0;
                }
                set
                {
                    this.BitterGameDuration_0 = value;
                }
            }

            public byte ManualSelectTable
            {
                get
                {
                    return this.ManualSelectTable_0;
                }
                set
                {
                    this.ManualSelectTable_0 = value;
                }
            }

            public byte GatherTable
            {
                get
                {
                    return this.GatherTable_0;
                }
                set
                {
                    this.GatherTable_0 = value;
                }
            }

            public long StartTime
            {
                get
                {
                    return this.StartTime_0;
                }
                set
                {
                    this.StartTime_0 = value;
                }
            }

            public long EndsTime
            {
                get
                {
                    return this.EndsTime_0;
                }
                set
                {
                    this.EndsTime_0 = value;
                }
            }

            public long StartTime2
            {
                get
                {
                    return this.StartTime2_0;
                }
                set
                {
                    this.StartTime2_0 = value;
                }
            }

            public long EndsTime2
            {
                get
                {
                    return this.EndsTime2_0;
                }
                set
                {
                    this.EndsTime2_0 = value;
                }
            }

            public long StartTime3
            {
                get
                {
                    return this.StartTime3_0;
                }
                set
                {
                    this.StartTime3_0 = value;
                }
            }

            public long EndsTime3
            {
                get
                {
                    return this.EndsTime3_0;
                }
                set
                {
                    this.EndsTime3_0 = value;
                }
            }

            public long StartTime4
            {
                get
                {
                    return this.StartTime4_0;
                }
                set
                {
                    this.StartTime4_0 = value;
                }
            }

            public long EndsTime4
            {
                get
                {
                    return this.EndsTime4_0;
                }
                set
                {
                    this.EndsTime4_0 = value;
                }
            }

            public int IsOpen
            {
                get
                {
                    return this.IsOpen_0;
                }
                set
                {
                    this.IsOpen_0 = value;
                }
            }

            /// <summary>
            /// Reads the PK block in wire order. Twelve four-byte values come first, then two
            /// single bytes, four pairs of eight-byte times, a signed int, three eight-byte values,
            /// two two-byte values, two signed ints and the reserved bytes. The bit unpacking in
            /// the middle reads no bytes, so it could move without changing the layout.
            /// </summary>
            public void ReadByteBuffer(ByteBuffer buffer)
            {
                this.ExchangeRate = buffer.readUInt32();
                this.AwardGroup = buffer.readUInt32();
                this.AwardFrequency = buffer.readUInt32();
                this.FixRevenue = buffer.readUInt32();
                this.WinRevenue = buffer.readUInt32();
                this.RoundExp = buffer.readUInt32();
                this.WinExp = buffer.readUInt32();
                this.OutCondition = buffer.readUInt32();
                this.MaxTableRound = buffer.readUInt32();
                this.RestTime = buffer.readUInt32();
                this.EntryItem = buffer.readUInt32();
                // The packed word is read here, but its fields are unpacked only after
                // ManualSelectTable and GatherTable are read. This works because the unpacking
                // uses only BitsHolder.
                this.BitsHolder = buffer.readUInt32();
                this.ManualSelectTable = buffer.readUInt8();
                this.GatherTable = buffer.readUInt8();
                // Bit 0 gives BitterEnd. As a worked case, a word built as 1 | 20<<1 | 30<<6 |
                // 5<<12 | 3<<22 decodes on this and the next four lines to true, 20, 30, 5 and 3.
                this.BitterEnd = ((ulong)this.BitsHolder & 1uL) != 0uL;
                // Bits 1 to 5 give BitterStartHour; the 5-bit mask 31 limits it to 0 through 31.
                this.BitterStartHour = (this.BitsHolder >> 1 & 31u);
                // Bits 6 to 11 give BitterStartMinute; the 6-bit mask 63 limits it to 0 through
                // 63.
                this.BitterStartMinute = (this.BitsHolder >> 6 & 63u);
                // Bits 12 to 21 give BitterEntryDuration; the 10-bit mask 1023 limits it to 0
                // through 1023.
                this.BitterEntryDuration = (this.BitsHolder >> 12 & 1023u);
                // Bits 22 to 31 give BitterGameDuration. The shift leaves at most 10 bits, so the
                // mask 1023 only confirms the range of 0 through 1023.
                this.BitterGameDuration = (this.BitsHolder >> 22 & 1023u);
                // These are four start/end pairs, each read as unsigned 64 bits and cast to long,
                // so values above long.MaxValue turn negative.
                this.StartTime = (long)buffer.readUInt64();
                this.EndsTime = (long)buffer.readUInt64();
                this.StartTime2 = (long)buffer.readUInt64();
                this.EndsTime2 = (long)buffer.readUInt64();
                this.StartTime3 = (long)buffer.readUInt64();
                this.EndsTime3 = (long)buffer.readUInt64();
                this.StartTime4 = (long)buffer.readUInt64();
                this.EndsTime4 = (long)buffer.readUInt64();
                // IsOpen is read with the signed readInt32, so it can hold negative values, unlike
                // the unsigned fields around it.
                this.IsOpen = buffer.readInt32();
                this.lMinCe = (long)buffer.readUInt64();
                this.lMaxCe = (long)buffer.readUInt64();
                this.lRecommendCe = (long)buffer.readUInt64();
                this.wScene = buffer.readUInt16();
                this.wDifficultyLevel = buffer.readUInt16();
                this.lBulletPerShoot = buffer.readInt32();
                this.lBulletPerLimit = buffer.readInt32();
                // Consumes the last three reserved bytes so that the GroupItem reader continues at
                // its own Reserve array.
                buffer.readBytes(this.Reserve, 0, 2147483647);
            }

            /// <summary>
            /// Factory used by GroupItem.ReadBuffer: it creates a new PK and fills it, so records
            /// never share a PK instance or its Reserve array.
            /// </summary>
            public static GroupItem.PK FromByteBuffer(ByteBuffer buffer)
            {
                GroupItem.PK result = new GroupItem.PK();
                result.ReadByteBuffer(buffer);
                return result;
            }
        }
    }
}
