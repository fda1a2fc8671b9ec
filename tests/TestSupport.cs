using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using FairyGUI;
using Newtonsoft.Json;
using Xunit;

// The engine stand-ins keep one scene and one UI tree per process, as Unity does: tests run one
// at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game, started once for every test as the Player starts it, against the server stand-in
/// (stubs/GameServer) started once on free ports of its own; and the helpers the tests share
/// (`using static TestGame;`).
/// </summary>
public static class TestGame
{
    private static Process server;
    private static readonly List<string> log = new List<string>();
    private static int mark;
    private static CMD_GP_LogonSuccess logon;
    private static MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP groups;
    private static bool loggingIn;

    /// <summary>
    /// The forms the start showed, in order.
    /// </summary>
    public static List<string> StartForms { get; private set; }

    /// <summary>
    /// The server stand-in, then the game with its HTTP address and lobby server pointed at it.
    /// </summary>
    public static void Start()
    {
        if (server != null)
        {
            return;
        }
        int http = FreePort(), lobby = FreePort(), game = FreePort();
        server = Process.Start(new ProcessStartInfo("dotnet", "run -- " + http + " " + lobby + " " + game) { WorkingDirectory = ServerFolder(), RedirectStandardOutput = true });
        AppDomain.CurrentDomain.ProcessExit += (o, e) => server.Kill(true);
        server.OutputDataReceived += (o, e) => { if (e.Data != null) { lock (log) { log.Add(e.Data); } } };
        server.BeginOutputReadLine();
        for (int i = 0; i < 1200 && !Logged("GameServer: ready") && !server.HasExited; i++)
        {
            Thread.Sleep(100);
        }
        if (!Logged("GameServer: ready"))
        {
            throw new InvalidOperationException("the server stand-in did not start");
        }
        AndroidBuildConfig.Current.urlPrefix = "http://127.0.0.1:" + http;
        MainLogin.selectedServices = new Services { Name = "测试服务器", IP = "127.0.0.1", Port = lobby };
        string started = Log(() =>
        {
            Player.Start();
            Player.Frames(10);
        });
        StartForms = started.Split('\n').Where(l => l.StartsWith("UIManager: show ")).Select(l => l.Substring(16).Trim()).ToList();
    }

    /// <summary>
    /// Before each test: the game started, answers still on their way taken, every form closed,
    /// the guide done, no logon waiting for a room, and the server's log counted from here.
    /// </summary>
    public static void Reset()
    {
        Start();
        Player.Frames(5);
        UIManager.Instance.CleanUIForms();
        FishingUtility.guideProgress = 999;
        ProtoListener.isLogonFinish = false;
        lock (log)
        {
            mark = log.Count;
        }
    }

    /// <summary>
    /// The account test (user 10001) logged in through the login form as the player does, once;
    /// later calls find the lobby link up and hand the game a fresh copy of that logon and its
    /// server groups again, as just logged in. The forms the login opened are closed.
    /// </summary>
    public static void Login()
    {
        Start();
        if (logon == null || Network.PlazaNetwork == null || !Network.PlazaNetwork.IsConnected)
        {
            if (logon == null)
            {
                Singleton<GameEventManager>.Instance.Register<MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP>(g => { if (loggingIn) groups = g; });
            }
            ProtoListener.isLogonFinish = false;
            loggingIn = true;
            UIManager.Instance.ShowUIForms("MainLogin");
            Player.Type("MainLogin/MainLogin/account", "test");
            Player.Type("MainLogin/MainLogin/password", "123456");
            Player.Click("MainLogin/MainLogin/login");
            Until(() => ProtoListener.isLogonFinish && UIManager.Instance.IsShowUIForm("MainUI"));
            loggingIn = false;
            Player.Frames(20);
            logon = MainUI.LoginMsg;
            UIManager.Instance.CleanUIForms();
        }
        MainUI.LoginMsg = JsonConvert.DeserializeObject<CMD_GP_LogonSuccess>(JsonConvert.SerializeObject(logon));
        Singleton<GameEventManager>.Instance.Invoke(groups);
        // The group list starts the lobby's one-second check for a battle shown outside a room; it
        // runs out here in the lobby, as after a real logon, not in a later test's battle.
        Player.Frames(31);
        ProtoListener.isLogonFinish = true;
    }

    /// <summary>
    /// The cannon picker before a room, as the player uses it: all cannons at once, then OK.
    /// </summary>
    public static void PickCannons()
    {
        Until(() => Player.Find("SelectBattery/select_wa/Content/role_list/0") != null);
        Player.Click("SelectBattery/select_wa/Content/yijian");
        Player.Click("SelectBattery/select_wa/Content/ok");
    }

    /// <summary>
    /// Leaves the room as the game link's abort answer does, closes the room's link, takes what it
    /// had already handed on, and forgets the battle.
    /// </summary>
    public static void LeaveRoom()
    {
        if (UIManager.Instance.IsShowUIForm("FishingBattleUI"))
        {
            Singleton<GameEventManager>.Instance.Invoke(new MDM_GP_MATCH_SUB_GP_MATCH_ABORT_RESULT());
        }
        if (Network.FishNetwork != null)
        {
            int gone = Count("game client gone");
            Network.FishNetwork.Close();
            Player.Frames(5);
            Network.FishNetwork = null;
            // The server leaves the room as it sees the link go: logged before a later test's Reset.
            for (int i = 0; i < 100 && Count("game client gone") == gone; i++)
            {
                Thread.Sleep(10);
            }
        }
        ProtoListener.isLogonFinish = false;
        FishingUtility.ClearFishing();
        UIManager.Instance.CleanUIForms();
    }

    /// <summary>
    /// Runs frames until done (at most 600); whether it is.
    /// </summary>
    public static bool Until(Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); i++)
        {
            Player.Frames(1);
        }
        return done();
    }

    /// <summary>
    /// The forms posted to path (such as "Gate/GateList") since the test's Reset, oldest first.
    /// </summary>
    public static List<string> Requests(string path)
    {
        Thread.Sleep(100);
        string aspx = path + ".aspx ";
        lock (log)
        {
            return log.Skip(mark).Where(l => l.StartsWith("HTTP " + aspx) || (l.StartsWith("HTTP ") && l.Contains("/" + aspx))).Select(l => l.Substring(l.IndexOf(aspx, StringComparison.Ordinal) + aspx.Length)).ToList();
        }
    }

    /// <summary>
    /// Whether the server logged a line holding text since the test's Reset.
    /// </summary>
    public static bool Logged(string text)
    {
        lock (log)
        {
            return log.Skip(mark).Any(l => l.Contains(text));
        }
    }

    /// <summary>
    /// How many lines holding text the server logged since it started.
    /// </summary>
    private static int Count(string text)
    {
        lock (log)
        {
            return log.Count(l => l.Contains(text));
        }
    }

    /// <summary>
    /// The game's log lines written while act runs.
    /// </summary>
    public static string Log(Action act)
    {
        StringWriter err = new StringWriter();
        TextWriter saved = Console.Error;
        Console.SetError(err);
        try
        {
            act();
        }
        finally
        {
            Console.SetError(saved);
        }
        return err.ToString();
    }

    /// <summary>
    /// The path of a shown form's pane: the form by its class, then its pane, and a slash.
    /// </summary>
    public static string Pane(string form)
    {
        Window window = Player.Find(form) as Window;
        return form + "/" + (window == null ? null : window.contentPane.name) + "/";
    }

    /// <summary>
    /// The text of the object at path, or null when there is none.
    /// </summary>
    public static string Text(string path)
    {
        GObject o = Player.Find(path);
        return o == null ? null : o.text;
    }

    /// <summary>
    /// The Game_StringTable message of id.
    /// </summary>
    public static string Msg(int id)
    {
        return LoadTables.GetInstance().GetValue<Game_StringTable>(id).msg;
    }

    private static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static string ServerFolder([CallerFilePath] string testFile = "")
    {
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", "stubs", "GameServer"));
    }
}
