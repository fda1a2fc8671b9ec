// Stand-in for the game servers' TCP links (the lobby and the game): the packets of the client's
// src/Network.cs, a 4-byte header (main command, sub command, uint16 size with the header) and
// the body, numbers little-endian, text in UTF-8 byte fields as the client's QYUtility reads it.
// Written apart from the game's code: the server knows the wire, not the client's classes.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

/// <summary>One client connection of a link: packets go out whole, one at a time.</summary>
public class Link
{
    public readonly string Name;
    readonly NetworkStream stream;

    public Link(string name, NetworkStream stream)
    {
        Name = name;
        this.stream = stream;
    }

    public void Send(int main, int sub, byte[] body)
    {
        byte[] packet = new byte[4 + body.Length];
        packet[0] = (byte)main;
        packet[1] = (byte)sub;
        BitConverter.GetBytes((ushort)packet.Length).CopyTo(packet, 2);
        body.CopyTo(packet, 4);
        lock (stream)
        {
            stream.Write(packet, 0, packet.Length);
        }
        Console.WriteLine(Name + " sent " + main + "-" + sub + " (" + packet.Length + " bytes)");
    }

    /// <summary>
    /// Listens on 127.0.0.1:port; every client gets a thread that reads its packets and hands
    /// each to handle (main, sub, body), and the connection to gone when the client has left.
    /// </summary>
    public static TcpListener Serve(string name, int port, Action<Link, int, int, byte[]> handle, Action<Link> gone = null)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                new Thread(() => Read(name, client, handle, gone)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
        Console.WriteLine(name + " on 127.0.0.1:" + port);
        return listener;
    }

    static void Read(string name, TcpClient client, Action<Link, int, int, byte[]> handle, Action<Link> gone)
    {
        using (client)
        {
            NetworkStream stream = client.GetStream();
            Link link = new Link(name, stream);
            Console.WriteLine(name + " client connected");
            byte[] header = new byte[4];
            try
            {
                while (ReadFull(stream, header))
                {
                    int size = BitConverter.ToUInt16(header, 2);
                    byte[] body = new byte[Math.Max(0, size - 4)];
                    if (!ReadFull(stream, body)) break;
                    Console.WriteLine(name + " got " + header[0] + "-" + header[1] + " (" + size + " bytes)");
                    handle(link, header[0], header[1], body);
                }
            }
            catch (IOException) { }
            if (gone != null) gone(link);
            Console.WriteLine(name + " client gone");
        }
    }

    static bool ReadFull(NetworkStream stream, byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n <= 0) return false;
            read += n;
        }
        return true;
    }
}

/// <summary>Writes a body field by field.</summary>
public class PacketWriter
{
    readonly MemoryStream stream = new MemoryStream();

    public PacketWriter U8(long v) { stream.WriteByte((byte)v); return this; }
    public PacketWriter U16(long v) { return Raw(BitConverter.GetBytes((ushort)v)); }
    public PacketWriter I32(long v) { return Raw(BitConverter.GetBytes((int)v)); }
    public PacketWriter U32(long v) { return Raw(BitConverter.GetBytes((uint)v)); }
    public PacketWriter I64(long v) { return Raw(BitConverter.GetBytes(v)); }
    public PacketWriter Raw(byte[] bytes) { stream.Write(bytes, 0, bytes.Length); return this; }
    public PacketWriter Zero(int count) { return Raw(new byte[count]); }

    /// <summary>Text in a fixed field of size bytes (UTF-8, zero-padded, cut to size - 1).</summary>
    public PacketWriter Text(string text, int size)
    {
        byte[] field = new byte[size];
        byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
        Array.Copy(bytes, field, Math.Min(bytes.Length, size - 1));
        return Raw(field);
    }

    /// <summary>Text in a fixed field of count UTF-16 units.</summary>
    public PacketWriter WideText(string text, int count)
    {
        for (int i = 0; i < count; i++) U16(i < (text ?? "").Length && i < count - 1 ? text[i] : 0);
        return this;
    }

    public byte[] ToArray() { return stream.ToArray(); }
}

/// <summary>Reads a body field by field.</summary>
public class PacketReader
{
    readonly byte[] body;
    int pos;

    public PacketReader(byte[] body) { this.body = body; }

    public int U8() { return body[pos++]; }
    public int U16() { pos += 2; return BitConverter.ToUInt16(body, pos - 2); }
    public int I32() { pos += 4; return BitConverter.ToInt32(body, pos - 4); }
    public uint U32() { pos += 4; return BitConverter.ToUInt32(body, pos - 4); }
    public long I64() { pos += 8; return BitConverter.ToInt64(body, pos - 8); }

    /// <summary>Text of a fixed field of size bytes, up to its first zero.</summary>
    public string Text(int size)
    {
        int end = Array.IndexOf(body, (byte)0, pos, size);
        string text = Encoding.UTF8.GetString(body, pos, (end < 0 ? pos + size : end) - pos);
        pos += size;
        return text;
    }
}

/// <summary>The data files' fields as the links read them: a missing field reads 0 or "".</summary>
public static class JsonFields
{
    public static long N(JsonElement e, string name)
    {
        JsonElement v;
        return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt64() : 0;
    }

    public static string Str(JsonElement e, string name)
    {
        JsonElement v;
        return e.TryGetProperty(name, out v) ? v.GetString() : "";
    }
}
