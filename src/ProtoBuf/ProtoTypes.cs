/*
 * Declares the public enums and interfaces of a protobuf serialization library: data formats,
 * extension streams, member options, length prefixes and wire types. It also declares internal
 * type codes and serializer contracts. Every enum here fixes its numbers explicitly, so members
 * can be reordered without changing their values.
 */
using System;
using System.IO;

namespace ProtoBuf
{
    public enum DataFormat
    {
        Default = 0,
        ZigZag = 1,
        TwosComplement = 2,
        FixedSize = 3,
        Group = 4,
    }

    public interface IExtensible
    {
        IExtension GetExtensionObject(bool createIfMissing);
    }

    /// <summary>
    /// BeginAppend is paired with EndAppend and BeginQuery with EndQuery, and each End method takes
    /// a Stream back.
    /// </summary>
    public interface IExtension
    {
        Stream BeginAppend();
        void EndAppend(Stream stream, bool commit);
        Stream BeginQuery();
        void EndQuery(Stream stream);
        int GetLength();
    }

    public enum ImplicitFields
    {
        None = 0,
        AllPublic = 1,
        AllFields = 2,
    }

    /// <summary>
    /// Bit flags, each a distinct power of two, so options combine with |; for example, Packed |
    /// Required is 3.
    /// </summary>
    [Flags]
    public enum MemberSerializationOptions
    {
        None = 0,
        Packed = 1,
        Required = 2,
        AsReference = 4,
        DynamicType = 8,
        OverwriteList = 16,
        AsReferenceHasValue = 32,
    }

    public enum PrefixStyle
    {
        None = 0,
        Base128 = 1,
        Fixed32 = 2,
        Fixed32BigEndian = 3,
    }

    /// <summary>
    /// 0 to 5 are the protobuf wire-type numbers; None (-1) and SignedVariant (8) fall outside the
    /// 3-bit range a field tag carries.
    /// </summary>
    public enum WireType
    {
        None = -1,
        Variant = 0,
        Fixed64 = 1,
        String = 2,
        StartGroup = 3,
        EndGroup = 4,
        Fixed32 = 5,
        SignedVariant = 8,
    }

    internal enum TimeSpanScale
    {
        Days = 0,
        Hours = 1,
        Minutes = 2,
        Seconds = 3,
        Milliseconds = 4,
        Ticks = 5,
        MinMax = 15,
    }

    /// <summary>
    /// 0 and 3 to 18 match System.TypeCode, with 2 and 17 unused as there; 100 and upward cover
    /// types that TypeCode has no entry for.
    /// </summary>
    internal enum ProtoTypeCode
    {
        Empty = 0,
        Unknown = 1,
        Boolean = 3,
        Char = 4,
        SByte = 5,
        Byte = 6,
        Int16 = 7,
        UInt16 = 8,
        Int32 = 9,
        UInt32 = 10,
        Int64 = 11,
        UInt64 = 12,
        Single = 13,
        Double = 14,
        Decimal = 15,
        DateTime = 16,
        String = 18,
        TimeSpan = 100,
        ByteArray = 101,
        Guid = 102,
        Uri = 103,
        Type = 104,
    }
}

namespace ProtoBuf.Meta
{
    public delegate void LockContentedEventHandler(object sender, LockContentedEventArgs args);

    public delegate void TypeFormatEventHandler(object sender, TypeFormatEventArgs args);
}

namespace ProtoBuf.Serializers
{
    internal interface IProtoSerializer
    {
        Type ExpectedType { get; }
        void Write(object value, ProtoWriter dest);
        object Read(object value, ProtoReader source);
        bool RequiresOldValue { get; }
        bool ReturnsValue { get; }
    }

    internal interface IProtoTypeSerializer : IProtoSerializer
    {
        bool HasCallbacks(ProtoBuf.Meta.TypeModel.CallbackType callbackType);
        bool CanCreateInstance();
        object CreateInstance(ProtoReader source);
        void Callback(object value, ProtoBuf.Meta.TypeModel.CallbackType callbackType, SerializationContext context);
    }

    internal interface ISerializerProxy
    {
        IProtoSerializer Serializer { get; }
    }
}
