using System;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// Helpers of the packet bodies: the text encoding of their byte fields, the arrays that follow
/// a count, and the cipher of the body.
/// </summary>
public static class QYUtility
{
    /// <summary>
    /// The encoding of the text in byte fields (names, chat).
    /// </summary>
    public static readonly Encoding DefaultEncoding = Encoding.UTF8;

    /// <summary>
    /// Unciphers the body of a packet in place and returns its length (negative when it can't).
    /// The body travels plain, as the server stand-in sends it, so it is left as it is.
    /// </summary>
    public static int DecipherBuffer(byte[] buffer, int length, byte key, int offset)
    {
        return length;
    }

    /// <summary>
    /// The text of a fixed-length field, up to its first zero byte.
    /// </summary>
    public static string GetStringFromFixedLengthByteArray(byte[] bytes)
    {
        return ProtoManager.ParseBytes(bytes);
    }

    /// <summary>
    /// Fills array with structs laid out back to back in data from pos (as marshalled), and moves
    /// pos past them.
    /// </summary>
    public static void ReadArray<T>(T[] array, byte[] data, ref int pos) where T : struct
    {
        int size = Marshal.SizeOf(typeof(T));
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = (T)ByteConvertHelper.Bytes2Object(data, typeof(T), pos);
            pos += size;
        }
    }

    /// <summary>
    /// Fills array with the elements read one after another from the buffer.
    /// </summary>
    public static void ReadArray<T>(ByteBuffer buffer, T[] array, Func<ByteBuffer, T> read)
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = read(buffer);
        }
    }
}
