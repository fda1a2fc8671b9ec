// Stand-in for the game's servers, on 127.0.0.1: the HTTP API (HttpApi.cs) and the TCP links.
// Run from this folder: dotnet run (HTTP port 8180).
using System;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        HttpApi.Start("http://127.0.0.1:8180/", "data");
        Console.WriteLine("GameServer: ready");
        Thread.Sleep(Timeout.Infinite);
    }
}
