using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Xunit;

public class NetTests
{
    /// <summary>
    /// Two group lists, the second's body coming in two reads: each is handed on once, whole.
    /// </summary>
    [Fact]
    public void APacketSplitAcrossTwoReadsIsParsedOnce()
    {
        TestGame.Start();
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
                for (int i = 0; i < 200 && got.Count < 2; i++)
                {
                    Player.Frames(1);
                }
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
    /// The login form against the server stand-in: a wrong password shows the server's reason;
    /// the right one brings the account's logon success and the server groups.
    /// </summary>
    [Fact]
    public void LoginRoundTripAgainstTheServerStandIn()
    {
        TestGame.Start();
        UIManager.Instance.ShowUIForms("MainLogin");
        List<CMD_GP_LogonSuccess> logons = new List<CMD_GP_LogonSuccess>();
        List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP> groups = new List<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP>();
        Singleton<GameEventManager>.Instance.Register<CMD_GP_LogonSuccess>(logons.Add);
        Singleton<GameEventManager>.Instance.Register<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP>(groups.Add);
        ProtoListener.isLogonFinish = false;
        Services saved = MainLogin.selectedServices;
        MainLogin.selectedServices = new Services { Name = "test", IP = "127.0.0.1", Port = 18300 };
        Process server = StartServer();
        try
        {
            string form = "MainLogin/" + MainLogin.Instance.contentPane.name + "/";
            Player.Type(form + "account", "test");
            Player.Type(form + "password", "wrong");
            Player.Click(form + "login");
            for (int i = 0; i < 300 && TipsBox.Instance.contentPane.GetChild("tips").text != "密码错误"; i++)
            {
                Player.Frames(1);
            }
            Assert.Equal("密码错误", TipsBox.Instance.contentPane.GetChild("tips").text);
            Assert.Empty(logons);

            Player.Type(form + "password", "123456");
            Player.Click(form + "login");
            for (int i = 0; i < 300 && !ProtoListener.isLogonFinish; i++)
            {
                Player.Frames(1);
            }
        }
        finally
        {
            MainLogin.selectedServices = saved;
            if (Network.PlazaNetwork != null)
            {
                Network.PlazaNetwork.Close();
            }
            server.Kill(true);
        }

        Assert.Single(logons);
        Assert.Equal(10001u, logons[0].dwUserID);
        Assert.Equal("测试玩家", logons[0].szNickname);
        Assert.Equal(100000, logons[0].lGameGold);
        Assert.Contains(groups[0].items, g => g.GroupID == 24123 && g.GameGenre == 2);
        Assert.Contains(groups[0].items, g => g.GameGenre == 5 && g.pk.IsOpen == 1);
        Assert.True(ProtoListener.isLogonFinish);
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

    /// <summary>
    /// The server stand-in (stubs/GameServer) on ports of its own, once its lobby answers.
    /// </summary>
    private static Process StartServer([CallerFilePath] string testFile = "")
    {
        string folder = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", "stubs", "GameServer"));
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "run -- 18180 18300 18400") { WorkingDirectory = folder, RedirectStandardOutput = true };
        Process server = Process.Start(info);
        server.OutputDataReceived += (o, e) => { };
        server.BeginOutputReadLine();
        for (int i = 0; i < 600; i++)
        {
            try
            {
                using (new TcpClient("127.0.0.1", 18300))
                {
                    return server;
                }
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }
        server.Kill(true);
        throw new TimeoutException("the server stand-in did not start");
    }
}
