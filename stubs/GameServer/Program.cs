// Stand-in for the game's servers, on 127.0.0.1: the HTTP API (HttpApi.cs), the TCP lobby link
// (LobbyLink.cs) and the TCP game link (GameLink.cs).
// Run from this folder: dotnet run [httpPort lobbyPort gamePort] (8180, 8300 and 8400 by default).
using System;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        int httpPort = args.Length > 0 ? int.Parse(args[0]) : 8180;
        int lobbyPort = args.Length > 1 ? int.Parse(args[1]) : 8300;
        int gamePort = args.Length > 2 ? int.Parse(args[2]) : 8400;
        HttpApi.Start("http://127.0.0.1:" + httpPort + "/", "data");
        LobbyLink.Start(lobbyPort, "data");
        GameLink.Start(gamePort, "data");
        Console.WriteLine("GameServer: ready");
        Thread.Sleep(Timeout.Infinite);
    }
}
