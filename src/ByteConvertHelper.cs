/*
 * Copies struct values to and from byte arrays through the interop marshaller, so the bytes follow
 * the struct's marshalled layout. Bytes2Object reads from an offset and pads input that is shorter
 * than the struct with zeros.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using System;

/// <summary>
/// 字符串类型为ANSI，
/// IntPtr不要进行序列化
/// </summary>
public class ByteConvertHelper
{ 
    /// <summary>
    /// struct转byte[]
    /// </summary>
    /// <param name="structObj"></param>
    /// <returns></returns>
    public static byte[] Object2Bytes(System.Object structObj)
    {
        int size = Marshal.SizeOf(structObj);
        byte[] bytes = new byte[size];
        // Pinning stops the garbage collector from moving the array while StructureToPtr writes
        // through its raw address, and the finally block frees the handle even if marshalling
        // throws.
        GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
        try
        {
            IntPtr structPtr = handle.AddrOfPinnedObject();
            Marshal.StructureToPtr(structObj, structPtr, false);
        }
        finally
        {
            handle.Free();
        }
        return bytes;
    }

    /// <summary>
    /// byte[]转struct
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static System.Object Bytes2Object(byte[] bytes, Type type, int startindex = 0)
    {
        if (bytes == null)
            throw new ArgumentNullException("bytes");
        if (startindex < 0 || startindex > bytes.Length)
            throw new ArgumentOutOfRangeException("startindex");

        int size = Marshal.SizeOf(type);
        byte[] data = bytes;
        int offset = startindex;
        // Example: 10 bytes, startindex 4, struct size 8. Only 6 bytes remain, so they are copied
        // into a new 8-byte array whose last 2 bytes stay 0, and reading starts at offset 0. A
        // startindex equal to bytes.Length copies nothing.
        if (bytes.Length - startindex < size)
        {
            //数据不足结构体长度时，不足部分以0填充
            data = new byte[size];
            Array.Copy(bytes, startindex, data, 0, bytes.Length - startindex);
            offset = 0;
        }

        GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
        try
        {
            IntPtr bytesPtr = new IntPtr(handle.AddrOfPinnedObject().ToInt64() + offset);
            return Marshal.PtrToStructure(bytesPtr, type);
        }
        finally
        {
            handle.Free();
        }
    }
}
