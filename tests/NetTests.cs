using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using static TestGame;

public class NetTests
{
    /// <summary>
    /// Two group lists, the second's body coming in two reads: each is handed on once, whole.
    /// </summary>
    [Fact]
    public void APacketSplitAcrossTwoReadsIsParsedOnce()
    {
        Reset();
        List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP> got = new List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP>();
        Singleton<GameEventManager>.Instance.Register<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP>(got.Add);
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Network network = new Network(new PlazaProtoManager());
        try
        {
            network.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            using (TcpClient server = listener.AcceptTcpClient())
            {
                byte[] first = GroupListPacket(24113);
                byte[] second = GroupListPacket(24123);
                byte[] all = new byte[first.Length + second.Length];
                first.CopyTo(all, 0);
                second.CopyTo(all, first.Length);
                int cut = first.Length + 40;
                server.GetStream().Write(all, 0, cut);
                Thread.Sleep(200);
                server.GetStream().Write(all, cut, all.Length - cut);
                Until(() => got.Count >= 2);
                Player.Frames(5);
            }
        }
        finally
        {
            network.Close();
            listener.Stop();
        }

        Assert.Equal(2, got.Count);
        Assert.Equal(24113, got[0].items[0].GroupID);
        Assert.Single(got[1].items);
        Assert.Equal(24123, got[1].items[0].GroupID);
        Assert.Equal("金币场", got[1].items[0].GroupName);
        Assert.Equal(7, got[1].items[0].StationID);
    }

    /// <summary>
    /// Two group lists, the second's 4-byte header cut after 2 bytes: both are handed on, whole.
    /// </summary>
    [Fact]
    public void APacketWhoseHeaderIsSplitAcrossReadsIsParsed()
    {
        byte[] first = GroupListPacket(24113);
        List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP> got = Receive(first.Concat(GroupListPacket(24123)).ToArray(), first.Length + 2);

        Assert.Equal(2, got.Count);
        Assert.Equal(24113, got[0].items[0].GroupID);
        Assert.Equal(24123, got[1].items[0].GroupID);
    }

    /// <summary>
    /// A group list too short for its content, then a whole one, in one read: the short one is
    /// dropped and the whole one is still handed on.
    /// </summary>
    [Fact]
    public void AFailingPacketDoesNotLoseTheNextInTheSameRead()
    {
        byte[] bad = GroupListPacket(24113).Take(26).ToArray();
        BitConverter.GetBytes((ushort)bad.Length).CopyTo(bad, 2);
        byte[] all = bad.Concat(GroupListPacket(24123)).ToArray();

        List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP> got = Receive(all, all.Length);

        Assert.Equal(24123, got.Single().items[0].GroupID);
    }

    /// <summary>
    /// The group lists a lobby link hands on when the server sends all in two writes, the first
    /// cut bytes long, until the list of 24123 arrives.
    /// </summary>
    private static List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP> Receive(byte[] all, int cut)
    {
        Reset();
        List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP> got = new List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP>();
        Singleton<GameEventManager>.Instance.Register<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP>(got.Add);
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Network network = new Network(new PlazaProtoManager());
        try
        {
            network.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            using (TcpClient server = listener.AcceptTcpClient())
            {
                server.GetStream().Write(all, 0, cut);
                Thread.Sleep(200);
                server.GetStream().Write(all, cut, all.Length - cut);
                Until(() => got.Any(g => g.items[0].GroupID == 24123));
                Player.Frames(5);
            }
        }
        finally
        {
            network.Close();
            listener.Stop();
        }
        return got;
    }

    /// <summary>
    /// The login form against the server stand-in: a wrong password shows the server's reason;
    /// the right one brings the account's logon success and the server groups.
    /// </summary>
    [Fact]
    public void LoginRoundTripAgainstTheServerStandIn()
    {
        Reset();
        List<CMD_GP_LogonSuccess> logons = new List<CMD_GP_LogonSuccess>();
        List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP> groups = new List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP>();
        Singleton<GameEventManager>.Instance.Register<CMD_GP_LogonSuccess>(logons.Add);
        Singleton<GameEventManager>.Instance.Register<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP>(groups.Add);
        UIManager.Instance.ShowUIForms("MainLogin");
        Player.Type("MainLogin/MainLogin/account", "test");
        Player.Type("MainLogin/MainLogin/password", "wrong");
        Player.Click("MainLogin/MainLogin/login");
        Until(() => Text("TipsBox/TipsBox/tips") == "密码错误");
        Assert.Equal("密码错误", Text("TipsBox/TipsBox/tips"));
        Assert.Empty(logons);

        ProtoListener.isLogonFinish = false;
        Player.Type("MainLogin/MainLogin/password", "123456");
        Player.Click("MainLogin/MainLogin/login");
        Until(() => ProtoListener.isLogonFinish);

        Assert.Equal(10001u, logons.Single().dwUserID);
        Assert.Equal("测试玩家", logons[0].szNickname);
        Assert.Equal(100000, logons[0].lGameGold);
        Assert.Contains(groups.Last().items, g => g.GroupID == 24123 && g.GameGenre == 2);
        Assert.Contains(groups.Last().items, g => g.GameGenre == 5 && g.pk.IsOpen == 1);
        Assert.True(UIManager.Instance.IsShowUIForm("MainUI"));
    }

    /// <summary>
    /// The packet of a group list with one classic group (head-to-head block).
    /// </summary>
    private static byte[] GroupListPacket(ushort groupId)
    {
        MemoryStream s = new MemoryStream();
        BinaryWriter w = new BinaryWriter(s);
        w.Write((byte)PlazaProtoManager.MDM_GP_SERVER_LIST);
        w.Write((byte)PlazaProtoManager.SUB_GP_LIST_GROUP);
        w.Write((ushort)0);
        w.Write((byte)2);
        w.Write(0u);
        w.Write(groupId);
        w.Write((ushort)2401);
        w.Write((ushort)1);
        byte[] name = new byte[32];
        System.Text.Encoding.UTF8.GetBytes("金币场").CopyTo(name, 0);
        w.Write(name);
        w.Write(new byte[4 + 4 + 8 + 8 + 4 * 5]);
        w.Write(new byte[4 * 12 + 2 + 8 * 8 + 4 + 8 * 3 + 2 + 2 + 4 + 4 + 3]);
        w.Write(new byte[18]);
        w.Write((ushort)7);
        w.Write((byte)0);
        byte[] packet = s.ToArray();
        BitConverter.GetBytes((ushort)packet.Length).CopyTo(packet, 2);
        return packet;
    }
}
