using System;
using System.Linq;
using System.Reflection;

/// <summary>
/// The body of one packet: the message classes read their fields from data at rpos in wire order
/// (numbers little-endian, as the packet header), and a message to send is written at wpos.
/// Without a FromByteBuffer of its own, a message is read and written field by field in
/// declaration order: numbers by their width, bool as one byte, an enum as its underlying type,
/// an array as its given length of elements, a string as its given length of bytes
/// (QYUtility.DefaultEncoding, zero-padded), any other type as its own fields.
/// </summary>
public class ByteBuffer
{
    public byte[] data;
    public int rpos;
    public int wpos;

    public ByteBuffer(byte[] data)
    {
        this.data = data;
    }

    public ByteBuffer(int capacity = 256)
    {
        data = new byte[capacity];
    }

    public sbyte readInt8() { return (sbyte)data[rpos++]; }
    public byte readUInt8() { return data[rpos++]; }
    public short readInt16() { short v = BitConverter.ToInt16(data, rpos); rpos += 2; return v; }
    public ushort readUInt16() { ushort v = BitConverter.ToUInt16(data, rpos); rpos += 2; return v; }
    public int readInt32() { int v = BitConverter.ToInt32(data, rpos); rpos += 4; return v; }
    public uint readUInt32() { uint v = BitConverter.ToUInt32(data, rpos); rpos += 4; return v; }
    public long readInt64() { long v = BitConverter.ToInt64(data, rpos); rpos += 8; return v; }
    public ulong readUInt64() { ulong v = BitConverter.ToUInt64(data, rpos); rpos += 8; return v; }
    public float readFloat() { float v = BitConverter.ToSingle(data, rpos); rpos += 4; return v; }
    public double readDouble() { double v = BitConverter.ToDouble(data, rpos); rpos += 8; return v; }

    /// <summary>
    /// Fills dst from offset with count bytes, or as many as dst has room for.
    /// </summary>
    public void readBytes(byte[] dst, int offset, int count)
    {
        count = Math.Min(count, dst.Length - offset);
        Array.Copy(data, rpos, dst, offset, count);
        rpos += count;
    }

    /// <summary>
    /// A T read field by field (its own FromByteBuffer is not called; its members' are).
    /// </summary>
    public T readObject<T>()
    {
        return (T)readObject(typeof(T));
    }

    public object readObject(Type type)
    {
        object obj = Activator.CreateInstance(type);
        foreach (FieldInfo field in Fields(type))
        {
            field.SetValue(obj, readValue(field.FieldType, field.GetValue(obj)));
        }
        return obj;
    }

    /// <summary>
    /// A value of the type; current gives the length of an array or string.
    /// </summary>
    private object readValue(Type type, object current)
    {
        if (type.IsEnum) return Enum.ToObject(type, readValue(Enum.GetUnderlyingType(type), null));
        if (type == typeof(bool)) return readUInt8() != 0;
        if (type == typeof(byte)) return readUInt8();
        if (type == typeof(sbyte)) return readInt8();
        if (type == typeof(short)) return readInt16();
        if (type == typeof(ushort)) return readUInt16();
        if (type == typeof(char)) return (char)readUInt16();
        if (type == typeof(int)) return readInt32();
        if (type == typeof(uint)) return readUInt32();
        if (type == typeof(long)) return readInt64();
        if (type == typeof(ulong)) return readUInt64();
        if (type == typeof(float)) return readFloat();
        if (type == typeof(double)) return readDouble();
        if (type == typeof(string))
        {
            int length = current == null ? 0 : ((string)current).Length;
            string text = ProtoManager.ParseBytes(length, data, rpos);
            rpos += length;
            return text;
        }
        if (type.IsArray)
        {
            Array array = (Array)current ?? Array.CreateInstance(type.GetElementType(), 0);
            for (int i = 0; i < array.Length; i++)
            {
                array.SetValue(readValue(type.GetElementType(), array.GetValue(i)), i);
            }
            return array;
        }
        MethodInfo from = type.GetMethod("FromByteBuffer", new Type[] { typeof(ByteBuffer) });
        if (from == null) return readObject(type);
        if (from.IsStatic) return from.Invoke(null, new object[] { this });
        object obj = Activator.CreateInstance(type);
        object result = from.Invoke(obj, new object[] { this });
        return from.ReturnType == type ? result : obj;
    }

    public void writeUInt8(byte v) { Reserve(1); data[wpos++] = v; }
    public void writeUInt16(ushort v) { writeBytes(BitConverter.GetBytes(v)); }

    public void writeBytes(byte[] bytes)
    {
        Reserve(bytes.Length);
        Array.Copy(bytes, 0, data, wpos, bytes.Length);
        wpos += bytes.Length;
    }

    /// <summary>
    /// The object's fields in declaration order, as readObject reads them.
    /// </summary>
    public void writeObject(object obj)
    {
        foreach (FieldInfo field in Fields(obj.GetType()))
        {
            writeValue(field.FieldType, field.GetValue(obj));
        }
    }

    private void writeValue(Type type, object value)
    {
        if (type.IsEnum) { writeValue(Enum.GetUnderlyingType(type), Convert.ChangeType(value, Enum.GetUnderlyingType(type))); return; }
        if (type == typeof(bool)) { writeUInt8((bool)value ? (byte)1 : (byte)0); return; }
        if (type == typeof(byte)) { writeUInt8((byte)value); return; }
        if (type == typeof(sbyte)) { writeUInt8((byte)(sbyte)value); return; }
        if (type == typeof(short)) { writeBytes(BitConverter.GetBytes((short)value)); return; }
        if (type == typeof(ushort)) { writeUInt16((ushort)value); return; }
        if (type == typeof(char)) { writeUInt16((char)value); return; }
        if (type == typeof(int)) { writeBytes(BitConverter.GetBytes((int)value)); return; }
        if (type == typeof(uint)) { writeBytes(BitConverter.GetBytes((uint)value)); return; }
        if (type == typeof(long)) { writeBytes(BitConverter.GetBytes((long)value)); return; }
        if (type == typeof(ulong)) { writeBytes(BitConverter.GetBytes((ulong)value)); return; }
        if (type == typeof(float)) { writeBytes(BitConverter.GetBytes((float)value)); return; }
        if (type == typeof(double)) { writeBytes(BitConverter.GetBytes((double)value)); return; }
        if (type == typeof(string))
        {
            string text = (string)value ?? string.Empty;
            byte[] bytes = new byte[text.Length];
            ByteUtil.set(bytes, 0, text.TrimEnd('\0'), false, null);
            writeBytes(bytes);
            return;
        }
        if (type.IsArray)
        {
            if (value == null) return;
            foreach (object item in (Array)value)
            {
                writeValue(type.GetElementType(), item);
            }
            return;
        }
        writeObject(value);
    }

    private void Reserve(int count)
    {
        if (wpos + count > data.Length)
        {
            Array.Resize(ref data, Math.Max(data.Length * 2, wpos + count));
        }
    }

    /// <summary>
    /// The bytes written so far.
    /// </summary>
    public byte[] ToArray()
    {
        byte[] bytes = new byte[wpos];
        Array.Copy(data, bytes, wpos);
        return bytes;
    }

    private static FieldInfo[] Fields(Type type)
    {
        return type.GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.MetadataToken).ToArray();
    }
}
