// Stand-in for the game's lobby server (the client's Network.PlazaNetwork, src/PlazaProtoManager.cs
// has the same commands): the heartbeat, and logon by account against data/accounts.json, answered
// with the account's logon success, the server groups of data/groups.json and the logon finish,
// then the system notices of data/notices.json, or with a logon error. The files are read at each
// logon. A sign-up to a group of data/groups.json is answered with the entry to that group's room
// (its game link's address).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using static JsonFields;

public static class LobbyLink
{
    const int MDM_KN_COMMAND = 0, SUB_KN_DETECT_SOCKET_REQ = 3, SUB_KN_DETECT_SOCKET_RESP = 4;
    const int MDM_GP_LOGON = 1, SUB_GP_LOGON_ACCOUNTS = 1, SUB_GP_LOGON_SUCCESS = 100, SUB_GP_LOGON_ERROR = 101, SUB_GP_LOGON_FINISH = 102;
    const int MDM_GP_SERVER_LIST = 2, SUB_GP_LIST_GROUP = 100;
    const int MDM_GP_GAME = 3, SUB_GP_SIGNUP_REQUEST = 1, MDM_GP_GAME_PLAYER = 4, SUB_GP_ENTER_ROOM = 1;

    static string dataFolder;

    public static void Start(int port, string data)
    {
        dataFolder = data;
        Link.Serve("lobby", port, Handle);
    }

    static void Handle(Link link, int main, int sub, byte[] body)
    {
        if (main == MDM_KN_COMMAND && sub == SUB_KN_DETECT_SOCKET_REQ)
        {
            link.Send(MDM_KN_COMMAND, SUB_KN_DETECT_SOCKET_RESP, new byte[0]);
        }
        else if (main == MDM_GP_LOGON && sub == SUB_GP_LOGON_ACCOUNTS)
        {
            Logon(link, new PacketReader(body));
        }
        else if (main == LobbyChat.MDM_GP_GAME_PLAYER && sub == LobbyChat.SUB_GP_SEND_CHAT_MSG)
        {
            LobbyChat.Relay(link, body);
        }
        else if (main == MDM_GP_GAME && sub == SUB_GP_SIGNUP_REQUEST)
        {
            Signup(link, new PacketReader(body));
        }
    }

    /// <summary>
    /// MDM_GP_GAME_SUB_GP_SIGNUP_REQUEST: group (u16), entry item (u8), sign up or cancel (u8), four
    /// cannons (i32). Signing up to a known group enters its room; a cancel or an unknown group gets
    /// no answer.
    /// </summary>
    static void Signup(Link link, PacketReader r)
    {
        int group = r.U16();
        r.U8();
        bool signup = r.U8() != 0;
        Console.WriteLine("lobby signup " + group + (signup ? "" : " cancel"));
        foreach (JsonElement g in Load("groups.json").EnumerateArray())
        {
            if (signup && N(g, "GroupID") == group)
            {
                // The room's game server: this stand-in's game link.
                link.Send(MDM_GP_GAME_PLAYER, SUB_GP_ENTER_ROOM, new PacketWriter().U16(group).Text("127.0.0.1", 32).U16(GameLink.Port).ToArray());
            }
        }
    }

    /// <summary>
    /// CMD_GP_LogonByAccounts: version, station, account (32 bytes), password (33 bytes:
    /// md5 of the password in lower-case hex, "_", the day as yyyyMMdd).
    /// </summary>
    static void Logon(Link link, PacketReader r)
    {
        r.U32();
        r.U16();
        string account = r.Text(32);
        string password = r.Text(33);
        Console.WriteLine("lobby logon " + account);
        JsonElement? user = null;
        foreach (JsonElement a in Load("accounts.json").EnumerateArray())
        {
            if (Str(a, "account") == account) user = a;
        }
        if (user == null)
        {
            link.Send(MDM_GP_LOGON, SUB_GP_LOGON_ERROR, new PacketWriter().I32(1).WideText("账号不存在", 128).ToArray());
            return;
        }
        // The field keeps 32 bytes and its ending zero: what fits of md5_yyyyMMdd.
        string expected = Md5(Str(user.Value, "password")) + "_" + DateTime.Now.ToString("yyyyMMdd");
        if (password != expected.Substring(0, 32))
        {
            link.Send(MDM_GP_LOGON, SUB_GP_LOGON_ERROR, new PacketWriter().I32(2).WideText("密码错误", 128).ToArray());
            return;
        }
        link.Send(MDM_GP_LOGON, SUB_GP_LOGON_SUCCESS, LogonSuccess(user.Value));
        HttpApi.Account = N(user.Value, "userId");
        LobbyChat.Enter(link, user.Value);
        PacketWriter groups = new PacketWriter();
        foreach (JsonElement g in Load("groups.json").EnumerateArray()) Group(groups, g);
        link.Send(MDM_GP_SERVER_LIST, SUB_GP_LIST_GROUP, groups.ToArray());
        link.Send(MDM_GP_LOGON, SUB_GP_LOGON_FINISH, new byte[0]);
        foreach (JsonElement n in Load("notices.json").EnumerateArray()) LobbyChat.Notice(link, n.GetString());
    }

    /// <summary>CMD_GP_LogonSuccess, field by field as its FromByteBuffer reads it.</summary>
    static byte[] LogonSuccess(JsonElement u)
    {
        PacketWriter w = new PacketWriter();
        w.U16(N(u, "faceId")).U8(N(u, "gender")).U8(N(u, "member"));
        w.U32(N(u, "userId")).U32(N(u, "gameId")).U32(N(u, "experience")).U32(N(u, "customFaceVer"));
        w.U8(0);
        foreach (string name in new[] { "gold", "jingHua", "hp", "ts", "level", "levelExp", "dn", "credit", "vipLevel", "vipExp", "ratio", "userButtle", "monsterEnterNum", "catchFishTimes" })
        {
            w.I64(N(u, name));
        }
        w.I32(0).I32(0).I32(0);
        w.Text(Str(u, "nickname"), 32);
        w.I64(N(u, "bankGold")).I64(N(u, "goldIngots"));
        w.Zero(16);
        w.I64(DateTimeOffset.Now.ToUnixTimeSeconds()).U32(N(u, "logonTimes")).I64(N(u, "lastLogonDate"));
        w.U8(0).Zero(3);
        return w.ToArray();
    }

    /// <summary>
    /// One MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP.GroupItem, in the order of its ReadBuffer: the
    /// tournament block for GameGenre 4, the head-to-head block otherwise. Missing fields are 0.
    /// </summary>
    static void Group(PacketWriter w, JsonElement g)
    {
        w.U8(N(g, "GameGenre")).U32(N(g, "OnLineCount")).U16(N(g, "GroupID")).U16(N(g, "KindID")).U16(N(g, "SortID"));
        w.Text(Str(g, "GroupName"), 32);
        w.U32(N(g, "RoomCount")).U32(N(g, "GameBase")).I64(N(g, "MinGold")).I64(N(g, "MaxGold"));
        w.U32(N(g, "MinExp")).U32(N(g, "MaxExp")).U32(N(g, "EntryFees")).U32(N(g, "MaxSignupCount")).U32(N(g, "MinStartCount"));
        if (N(g, "GameGenre") == 4)
        {
            w.U32(N(g, "DefaultHP")).U8(N(g, "CreateMode")).U32(N(g, "GroupUserCount")).U32(N(g, "MatchAwardGroup"));
            w.U8(N(g, "MatchStartStage")).U8(N(g, "RoundTrigger")).U32(N(g, "EntryItem")).I64(N(g, "StartTime"));
            w.U16(N(g, "CutNumber")).U16(N(g, "NextStageNumber")).U16(N(g, "IncBaseTime")).U16(N(g, "IncBasePercent"));
            w.U8(N(g, "OutCondition")).U32(N(g, "ExchangeWeight")).U32(N(g, "ExchangeBase")).U8(N(g, "StartType")).Zero(4);
            w.U16(N(g, "StartYear")).U8(N(g, "StartMonth")).U8(N(g, "StartDay")).U8(N(g, "StartHour")).U8(N(g, "StartMinute"));
            w.U16(N(g, "FirstAwardPropID")).U32(N(g, "FirstAwardCount")).I64(N(g, "llStartTimeRes")).I64(N(g, "EndsTime")).Zero(80);
        }
        else
        {
            foreach (string name in new[] { "ExchangeRate", "AwardGroup", "AwardFrequency", "FixRevenue", "WinRevenue", "RoundExp", "WinExp", "OutCondition", "MaxTableRound", "RestTime", "EntryItem", "BitsHolder" })
            {
                w.U32(N(g, name));
            }
            w.U8(N(g, "ManualSelectTable")).U8(N(g, "GatherTable"));
            foreach (string name in new[] { "StartTime", "EndsTime", "StartTime2", "EndsTime2", "StartTime3", "EndsTime3", "StartTime4", "EndsTime4" })
            {
                w.I64(N(g, name));
            }
            w.I32(N(g, "IsOpen")).I64(N(g, "lMinCe")).I64(N(g, "lMaxCe")).I64(N(g, "lRecommendCe"));
            w.U16(N(g, "wScene")).U16(N(g, "wDifficultyLevel")).I32(N(g, "lBulletPerShoot")).I32(N(g, "lBulletPerLimit")).Zero(3);
        }
        w.Zero(18).U16(N(g, "StationID")).U8(N(g, "Hide") | N(g, "Union") << 1);
    }

    static JsonElement Load(string file)
    {
        return JsonDocument.Parse(File.ReadAllText(Path.Combine(dataFolder, file))).RootElement;
    }

    static string Md5(string text)
    {
        StringBuilder sb = new StringBuilder();
        foreach (byte b in MD5.HashData(Encoding.UTF8.GetBytes(text))) sb.Append(b.ToString("x2"));
        return sb.ToString();
    }
}
