// Stand-in for the game's game (room) server (the client's Network.FishNetwork,
// src/FishProtoManager.cs has the same commands): the packet loop and the dispatch of each
// command to its answer. The heartbeat is answered here; the battle's answers are added to Handle.
using System;

public static class GameLink
{
    const int MDM_KN_COMMAND = 0, SUB_KN_DETECT_SOCKET_REQ = 3, SUB_KN_DETECT_SOCKET_RESP = 4;

    static string dataFolder;

    public static void Start(int port, string data)
    {
        dataFolder = data;
        Link.Serve("game", port, Handle);
    }

    static void Handle(Link link, int main, int sub, byte[] body)
    {
        if (main == MDM_KN_COMMAND && sub == SUB_KN_DETECT_SOCKET_REQ)
        {
            link.Send(MDM_KN_COMMAND, SUB_KN_DETECT_SOCKET_RESP, new byte[0]);
        }
    }
}
