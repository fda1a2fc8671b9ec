// Stand-in for the lobby server's chat (the client's CMD_GP_SendChatMsg and
// MDM_GP_GAME_PLAYER__SUB_GP_BROADCAST_MESSAGE, registered in src/PlazaProtoManager.cs): a message
// sent on the world, guild or friend channel is passed on, as a broadcast with the sender's
// nickname, VIP level and guild (from data/accounts.json), to the players logged on who are in that
// channel: everyone for the world, the sender's guild for the guild, the sender and the target for
// a friend. A system notice (MessageType 2) goes to a player as the logon ends.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using static JsonFields;

public static class LobbyChat
{
    public const int MDM_GP_GAME_PLAYER = 4, SUB_GP_BROADCAST_MESSAGE = 101, SUB_GP_SEND_CHAT_MSG = 102;
    const int WORLD = 1, GUILD = 3, FRIEND = 4;

    static readonly Dictionary<Link, JsonElement> users = new Dictionary<Link, JsonElement>();

    /// <summary>A player logged on through this link.</summary>
    public static void Enter(Link link, JsonElement user)
    {
        lock (users) users[link] = user;
    }

    /// <summary>
    /// MDM_GP_GAME_PLAYER__SUB_GP_BROADCAST_MESSAGE of MessageType 2, from no user: a system notice.
    /// </summary>
    public static void Notice(Link link, string text)
    {
        link.Send(MDM_GP_GAME_PLAYER, SUB_GP_BROADCAST_MESSAGE, new PacketWriter().I32(0)
            .I32(2).U16(0).U32(0).I32(0).U32(0).U32(0).Text("", 32).Text(text, 256).ToArray());
    }

    /// <summary>
    /// CMD_GP_SendChatMsg: channel (uint16), target user (uint32), the text up to its zero.
    /// </summary>
    public static void Relay(Link link, byte[] body)
    {
        JsonElement from;
        lock (users)
        {
            if (!users.TryGetValue(link, out from)) return;
        }
        PacketReader r = new PacketReader(body);
        int channel = r.U16();
        uint target = r.U32();
        int end = Array.IndexOf(body, (byte)0, 6);
        string text = Encoding.UTF8.GetString(body, 6, (end < 0 ? body.Length : end) - 6);
        Console.WriteLine("lobby chat " + channel + " from " + N(from, "userId") + ": " + text);
        if (channel != WORLD && channel != GUILD && channel != FRIEND) return;

        // MDM_GP_GAME_PLAYER__SUB_GP_BROADCAST_MESSAGE: SourceUserID, then GameChat field by field.
        byte[] message = new PacketWriter().I32(N(from, "userId"))
            .I32(1).U16(channel).U32(target).I32(N(from, "guildId")).U32(N(from, "vipLevel")).U32(N(from, "customFaceVer"))
            .Text(Str(from, "nickname"), 32).Text(text, 256).ToArray();
        List<KeyValuePair<Link, JsonElement>> all;
        lock (users) all = new List<KeyValuePair<Link, JsonElement>>(users);
        foreach (KeyValuePair<Link, JsonElement> to in all)
        {
            bool send = channel == WORLD
                || (channel == GUILD && N(to.Value, "guildId") != 0 && N(to.Value, "guildId") == N(from, "guildId"))
                || (channel == FRIEND && (to.Key == link || N(to.Value, "userId") == target));
            if (!send) continue;
            try
            {
                to.Key.Send(MDM_GP_GAME_PLAYER, SUB_GP_BROADCAST_MESSAGE, message);
            }
            catch (Exception)
            {
                lock (users) users.Remove(to.Key);
            }
        }
    }
}
