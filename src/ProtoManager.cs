using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The messages of one link by their main and sub command: RegisterProto fills the table when the
/// link connects, GetProtoInstance makes the message a received packet stands for (through its
/// FromByteBuffer, or field by field), GetBytes makes the packet of a message to send (header:
/// main command, sub command, uint16 size with the header; then the fields).
/// </summary>
public class ProtoManager
{
    /// <summary>
    /// The version of the lobby frame the client speaks.
    /// </summary>
    public const uint VerPlazaFrame = 1;

    public const int MDM_KN_COMMAND = 0;
    public const int SUB_KN_DETECT_SOCKET = 1;
    public const int SUB_KN_DETECT_SOCKET_REQ = 3;
    public const int SUB_KN_DETECT_SOCKET_RESP = 4;

    private readonly Dictionary<int, Type> protoTypes = new Dictionary<int, Type>();
    private readonly Dictionary<Type, ProtoIdDefine> protoIds = new Dictionary<Type, ProtoIdDefine>();

    /// <summary>
    /// The messages that are dropped, not queued, while the application is paused.
    /// </summary>
    private static readonly HashSet<Type> ignoreWhenPausing = new HashSet<Type>();

    /// <summary>
    /// Every link knows the heartbeat: the server's probe (echoed), our probe and its answer.
    /// </summary>
    public virtual void RegisterProto()
    {
        Register(MDM_KN_COMMAND, SUB_KN_DETECT_SOCKET, typeof(MDM_KN_COMMAND_SUB_KN_DETECT_SOCKET));
        Register(MDM_KN_COMMAND, SUB_KN_DETECT_SOCKET_REQ, typeof(MDM_KN_COMMAND_SUB_KN_DETECT_SOCKET_REQ));
        Register(MDM_KN_COMMAND, SUB_KN_DETECT_SOCKET_RESP, typeof(MDM_KN_COMMAND_SUB_KN_DETECT_SOCKET_RESP));
    }

    protected void Register(int mainProtoID, int subProtoID, Type type, bool ignoreWhenPaused = false)
    {
        protoTypes[mainProtoID << 8 | subProtoID] = type;
        protoIds[type] = new ProtoIdDefine { mainProtoID = mainProtoID, subProtoID = subProtoID };
        if (ignoreWhenPaused)
        {
            ignoreWhenPausing.Add(type);
        }
    }

    /// <summary>
    /// The message of a packet's body, or null for a command this link does not know.
    /// </summary>
    public object GetProtoInstance(byte mainProtoID, byte subProtoID, byte[] data)
    {
        Type type;
        if (!protoTypes.TryGetValue(mainProtoID << 8 | subProtoID, out type))
        {
            UnityEngine.Debug.Log(this + " unknown proto " + mainProtoID + "-" + subProtoID + ", size " + data.Length);
            return null;
        }
        ByteBuffer buffer = new ByteBuffer(data);
        MethodInfo from = type.GetMethod("FromByteBuffer", new Type[] { typeof(ByteBuffer) });
        if (from == null)
        {
            return buffer.readObject(type);
        }
        if (from.IsStatic)
        {
            return from.Invoke(null, new object[] { buffer });
        }
        object proto = Activator.CreateInstance(type);
        from.Invoke(proto, new object[] { buffer });
        return proto;
    }

    /// <summary>
    /// The whole packet of a message.
    /// </summary>
    public byte[] GetBytes(object obj)
    {
        ProtoIdDefine define = GetProtoIdDefine(obj.GetType());
        ByteBuffer buffer = new ByteBuffer();
        buffer.writeUInt8((byte)define.mainProtoID);
        buffer.writeUInt8((byte)define.subProtoID);
        buffer.writeUInt16(0);
        buffer.writeObject(obj);
        byte[] bytes = buffer.ToArray();
        BitConverter.GetBytes((ushort)bytes.Length).CopyTo(bytes, 2);
        return bytes;
    }

    public ProtoIdDefine GetProtoIdDefine(Type type)
    {
        return protoIds[type];
    }

    public static bool IsIgnoreWhenPausing(object proto)
    {
        return ignoreWhenPausing.Contains(proto.GetType());
    }

    /// <summary>
    /// The text of a fixed-length byte field at offset, up to its first zero byte.
    /// </summary>
    public static string ParseBytes(int length, byte[] data, int offset)
    {
        length = Math.Max(0, Math.Min(length, data.Length - offset));
        int end = Array.IndexOf(data, (byte)0, offset, length);
        return QYUtility.DefaultEncoding.GetString(data, offset, (end < 0 ? offset + length : end) - offset);
    }

    public static string ParseBytes(byte[] bytes)
    {
        return ParseBytes(bytes.Length, bytes, 0);
    }

    public override string ToString()
    {
        return GetType().Name;
    }
}
