/*
 * Reads describe entries until fewer than four bytes remain. Each header gives a size and a type,
 * and only the account type is kept.
 */
using System.Collections.Generic;

/// <summary>
/// 用户信息后面附带的一项描述数据（如账号名）。每项为：uint16 数据长度、uint16 描述类型、数据；
/// 读到包尾为止，不认识的类型跳过
/// </summary>
public class PropBase
{
    public ushort DataDescribe;

    public static IEnumerable<PropBase> ReadPropList(ByteBuffer buffer)
    {
        List<PropBase> props = new List<PropBase>();
        while (buffer.rpos + 4 <= buffer.data.Length)
        {
            ushort size = buffer.readUInt16();
            ushort describe = buffer.readUInt16();
            if (describe == DTP_USER_ACCOUNTS.DESCRIBE)
            {
                props.Add(new DTP_USER_ACCOUNTS { DataDescribe = describe, UserName = ProtoManager.ParseBytes(size, buffer.data, buffer.rpos) });
            }
            // Skipping by size after either branch keeps the reader on the next header.
            buffer.rpos += size;
        }
        return props;
    }
}
