using System;
using System.Text;

/// <summary>
/// Writes text into the fixed-length byte fields of the messages.
/// </summary>
public static class ByteUtil
{
    /// <summary>
    /// Writes value's bytes (encoding, or QYUtility.DefaultEncoding when null) into dest from
    /// offset, cut to the room left; with zeroEnd one byte of that room is kept for the ending
    /// zero. Returns the count written.
    /// </summary>
    public static int set(byte[] dest, int offset, string value, bool zeroEnd, Encoding encoding)
    {
        byte[] bytes = (encoding ?? QYUtility.DefaultEncoding).GetBytes(value ?? string.Empty);
        int count = Math.Min(bytes.Length, dest.Length - offset - (zeroEnd ? 1 : 0));
        Array.Copy(bytes, 0, dest, offset, count);
        if (zeroEnd)
        {
            dest[offset + count] = 0;
        }
        return count;
    }
}
