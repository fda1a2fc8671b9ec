// Stand-in for the game's game (room) server (the client's Network.FishNetwork,
// src/FishProtoManager.cs has the same commands): the packet loop and the dispatch of each
// command to its answer. One room per link, the player alone at table 0, chair 0. The room logon
// (with the user's gold and cannons), the game scene, the fish of the room group on the traces of
// the game's tables (src/Resources/Tables: FishTable, TraceTable, CannonLimitTable,
// MallSecBuyBulletTable), the fire echo (gold, or bullets where the group sells them, and cannon
// energy), catches (a hit takes ten times the gun value of blood; a dead fish scores its multiple
// times the gun value), the skill (when the energy is full), the skill props (the account's
// skillProps, PropSkillTable), the gun value's change, buying bullets, the scene switch
// (every SCENE_TRACES fish) and leaving the room. A gate room (a group with a GroupList_GateTable
// row) sends the fish of its targets and ends (CMD_S_UserGateInfos) when its targets are killed,
// with stars by the time taken, or without stars when WinTime1 runs out. A match room (a group
// with a MatchConfigTable row, Time in seconds) ends when its time runs out with the standings of
// the players in rooms of its group (CMD_S_MATCH_QUICK_END_NTF). Its standings go out at its
// start, with each new fish, after each scoring catch and at its end: a quick match (GameGenre 4
// in data/groups.json) gets the group's list (CMD_S_MATCH_QUICK_RANK_NTF), a daily match (5) the
// player's own score, the group's best, rank and seconds left (CMD_S_MATCH_DAILY_RANK_NTF).
// The mountain's room (MOUNTAIN_GROUP) plays the player's layer (data/InterfaceQpApi/CalabashFish/PeakInfo): its gate
// info (the layer), the room config and a task start with the time of its GroupList_GateTable row
// (WinTime1); the fish are the client's waves (CMD_C_GateFish), the layer is won when as many die
// as its waves of TimerAxis_QcsfTable hold, with the layer's rewards of PeakRewardList, and lost
// when the time runs out; next and retry (CMD_C_GateSuccess_Next) play the layer asked for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using static JsonFields;
using System.Threading;

public static class GameLink
{
    const int MDM_KN_COMMAND = 0, SUB_KN_DETECT_SOCKET_REQ = 3, SUB_KN_DETECT_SOCKET_RESP = 4;
    const int MDM_GR_LOGON = 1, SUB_GR_LOGON_USERID = 2, SUB_GR_LOGON_SUCCESS = 100, SUB_GR_LOGON_FINISH = 102;
    const int MDM_GR_USER = 3, SUB_GR_USER_COME = 100, SUB_GR_USER_STATUS = 101;
    const int MDM_GF_GAME = 200, SUB_S_USER_FIRE = 1, SUB_S_FISH_TRACE_NTF = 2, SUB_S_SWITCH_SCENE = 4, SUB_S_GAME_STATUS = 5, SUB_S_GAME_CONFIG = 6;
    const int SUB_S_BULLET_CATCH_FISH = 7, SUB_S_USE_SKILL = 8, SUB_S_BUY_BULLET = 11, SUB_S_USER_GATE_INFOS = 13, SUB_S_MATCH_QUICK_END_NTF = 14;
    const int SUB_S_MATCH_QUICK_RANK_NTF = 30, SUB_S_MATCH_DAILY_RANK_NTF = 31, QUICKMATCH = 4, DAILYMATCH = 5;
    const int SUB_C_USER_FIRE = 101, SUB_C_BULLET_CATCH_FISH = 102, SUB_C_USE_SKILL = 103, SUB_C_BUY_BULLET = 104;
    const int SUB_S_CHANGE_GUN = 10, SUB_S_BUY_SKILL_PROP = 15, SUB_C_BOOM_LEVE = 107;
    const int SUB_S_GAME_TASK_START = 16, SUB_S_OFFLINE_GATE_INFO = 17, SUB_C_GATE_FISH = 106, SUB_C_GATE_SUCCESS_NEXT = 110;
    /// <summary>The mountain's room (七彩神峰), as the client's ClassicMode signs up to it.</summary>
    const int MOUNTAIN_GROUP = 24601;
    const int MDM_GF_FRAME = 100, SUB_GF_INFO = 1, SUB_GF_MATCH_ABORT = 3, SUB_GF_MATCH_ABORT_RESULT = 4;
    const int CHAIRS = 4, US_PLAYING = 5, MAX_ENERGY = 20, SCENE_TRACES = 20;
    const int FISH_INTERVAL_MS = 2000;

    static string dataFolder;

    /// <summary>The port of the game link; the lobby sends it with the entry to a room.</summary>
    public static int Port;

    static readonly Dictionary<Link, Room> rooms = new Dictionary<Link, Room>();

    /// <summary>The best score made in each match group's rooms (the daily match's best).</summary>
    static readonly Dictionary<int, long> groupBest = new Dictionary<int, long>();

    /// <summary>One player's room: gold, bullets, cannons, energy, the flying bullets and the live fish.</summary>
    class Room
    {
        public uint userId;
        public int group;
        public long money;
        /// <summary>-1 where the group sells no bullets (shots are paid in gold).</summary>
        public int bullets = -1;
        public int buyTimes;
        public int gunValue;
        public List<int> cannons = new List<int>();
        public int energy;
        /// <summary>The skill props the player holds (prop id to count), from the account's skillProps.</summary>
        public readonly Dictionary<int, int> props = new Dictionary<int, int>();
        public readonly HashSet<int> flying = new HashSet<int>();
        public readonly Dictionary<uint, Fish> fish = new Dictionary<uint, Fish>();
        public uint nextFishUid;
        public int traces;
        public int scene;
        public Timer fishTimer;
        public string nickname = "";
        /// <summary>When the fish started; gates and matches count their time from it.</summary>
        public DateTime started;
        public bool ended;
        /// <summary>The GroupList_GateTable row of a gate room (else null) and the kills of each of its targets.</summary>
        public JsonElement? gate;
        public int[] gateKilled;
        /// <summary>The seconds a match room lasts (else 0) and the score won in it.</summary>
        public long matchTime;
        public long matchScore;
        /// <summary>The group's GameGenre in data/groups.json (quick or daily match).</summary>
        public long genre;
        /// <summary>The mountain's layer played (from 1; 0 in other rooms), its fish and those killed.</summary>
        public int layer;
        public int layerFish;
        public int layerKilled;
    }

    class Fish
    {
        public int kind;
        public int blood;
        public int bloodAll;
        public DateTime leaves;
    }

    public static void Start(int port, string data)
    {
        dataFolder = data;
        Port = port;
        Link.Serve("game", port, Handle, Gone);
    }

    /// <summary>
    /// A client gone from a room whose fish still come leaves it at once, as the fish's next send
    /// to the closed link would.
    /// </summary>
    static void Gone(Link link)
    {
        Room room;
        lock (rooms)
        {
            rooms.TryGetValue(link, out room);
        }
        if (room == null) return;
        lock (room)
        {
            if (room.fishTimer != null) Leave(link, room);
        }
    }

    static void Handle(Link link, int main, int sub, byte[] body)
    {
        if (main == MDM_KN_COMMAND && sub == SUB_KN_DETECT_SOCKET_REQ)
        {
            link.Send(MDM_KN_COMMAND, SUB_KN_DETECT_SOCKET_RESP, new byte[0]);
            return;
        }
        if (main == MDM_GR_LOGON && sub == SUB_GR_LOGON_USERID)
        {
            Logon(link, new PacketReader(body));
            return;
        }
        Room room;
        lock (rooms)
        {
            rooms.TryGetValue(link, out room);
        }
        if (room == null)
        {
            return;
        }
        lock (room)
        {
            if (main == MDM_GF_FRAME && sub == SUB_GF_INFO)
            {
                GameStatus(link, room);
            }
            else if (main == MDM_GF_GAME && sub == SUB_C_USER_FIRE)
            {
                Fire(link, room, new PacketReader(body));
            }
            else if (main == MDM_GF_GAME && sub == SUB_C_BULLET_CATCH_FISH)
            {
                Catch(link, room, new PacketReader(body));
            }
            else if (main == MDM_GF_GAME && sub == SUB_C_USE_SKILL)
            {
                UseSkill(link, room, new PacketReader(body));
            }
            else if (main == MDM_GF_GAME && sub == SUB_C_BUY_BULLET)
            {
                BuyBullet(link, room, new PacketReader(body));
            }
            else if (main == MDM_GF_GAME && sub == SUB_C_BOOM_LEVE)
            {
                ChangeGun(link, room, new PacketReader(body));
            }
            else if (main == MDM_GF_GAME && sub == SUB_C_GATE_FISH)
            {
                GateFish(room, new PacketReader(body));
            }
            else if (main == MDM_GF_GAME && sub == SUB_C_GATE_SUCCESS_NEXT)
            {
                NextLayer(link, room, new PacketReader(body));
            }
            else if (main == MDM_GF_FRAME && sub == SUB_GF_MATCH_ABORT)
            {
                Leave(link, room);
                link.Send(MDM_GF_FRAME, SUB_GF_MATCH_ABORT_RESULT, new byte[0]);
            }
        }
    }

    /// <summary>
    /// CMD_GR_LogonByUserID: versions, user, gold brought in, anonymous, station, net type, cannon
    /// count, group, free type, password (33), cannons (4), reserve (4), token (16). Answered with
    /// the logon success, the logon finish, the user's status (playing: the client opens the battle)
    /// and the user at table 0, chair 0 with the gold.
    /// </summary>
    static void Logon(Link link, PacketReader r)
    {
        r.U32();
        r.U32();
        Room room = new Room { userId = r.U32(), money = r.I64() };
        r.U8();
        r.U16();
        r.U8();
        int cannonNum = r.I32();
        room.group = r.I32();
        r.U8();
        r.Text(33);
        for (int i = 0; i < 4; i++)
        {
            int cannon = r.I32();
            if (i < cannonNum && cannon != 0) room.cannons.Add(cannon);
        }
        if (room.cannons.Count == 0) room.cannons.Add(1);
        JsonElement? limit = Row("CannonLimitTable", "GroupID", room.group);
        room.gunValue = limit != null ? (int)N(limit.Value, "Max") : 1;
        JsonElement? bulletRow = Row("MallSecBuyBulletTable", "GroupID", room.group);
        if (bulletRow != null)
        {
            // The room gives one batch of bullets on entry; later batches are bought.
            room.bullets = (int)N(bulletRow.Value, "BulletNum");
        }
        room.gate = Row("GroupList_GateTable", "groupid", room.group);
        if (room.gate != null) room.gateKilled = new int[room.gate.Value.GetProperty("Num").GetArrayLength()];
        JsonElement? match = Row("MatchConfigTable", "GroupId", room.group);
        room.matchTime = match != null ? N(match.Value, "Time") : 0;
        foreach (JsonElement g in Load(Path.Combine(dataFolder, "groups.json")).EnumerateArray())
        {
            if (N(g, "GroupID") == room.group) room.genre = N(g, "GameGenre");
        }
        if (room.group == MOUNTAIN_GROUP) room.layer = PlayerLayer(room.userId);
        Console.WriteLine("game logon " + room.userId + " group " + room.group + " cannons " + string.Join(",", room.cannons) + " gold " + room.money);
        lock (rooms)
        {
            Room old;
            if (rooms.TryGetValue(link, out old)) Leave(link, old);
            rooms[link] = room;
        }
        link.Send(MDM_GR_LOGON, SUB_GR_LOGON_SUCCESS, new PacketWriter().U32(room.userId).ToArray());
        link.Send(MDM_GR_LOGON, SUB_GR_LOGON_FINISH, new byte[0]);
        link.Send(MDM_GR_USER, SUB_GR_USER_STATUS, new PacketWriter().U32(room.userId).U16(0).U16(0).U8(US_PLAYING).ToArray());
        // tagUserInfoHead, then the props: the nickname (DTP_USER_ACCOUNTS, describe 1).
        JsonElement? account = null;
        foreach (JsonElement a in Load(Path.Combine(dataFolder, "accounts.json")).EnumerateArray())
        {
            if (N(a, "userId") == room.userId) account = a;
        }
        if (account != null) room.nickname = Str(account.Value, "nickname");
        JsonElement skillProps;
        if (account != null && account.Value.TryGetProperty("skillProps", out skillProps))
        {
            foreach (JsonElement prop in skillProps.EnumerateArray()) room.props[(int)N(prop, "PropID")] = (int)N(prop, "PropCount");
        }
        PacketWriter come = new PacketWriter();
        come.U16(account != null ? N(account.Value, "faceId") : 0).U32(room.userId).U32(account != null ? N(account.Value, "gameId") : 0);
        come.U8(account != null ? N(account.Value, "gender") : 0).U16(0).U16(0).U8(US_PLAYING).I64(room.money);
        byte[] name = System.Text.Encoding.UTF8.GetBytes(account != null ? Str(account.Value, "nickname") : "");
        come.U16(name.Length).U16(1).Raw(name);
        link.Send(MDM_GR_USER, SUB_GR_USER_COME, come.ToArray());
    }

    /// <summary>
    /// CMD_S_GameStatus for the game info request: chairs and cannons a chair, each chair's gun
    /// value, gold, energy and top energy, then each chair's cannons (id, active skill, fairy,
    /// amulet), the player's skill props (count, then prop and count each), and the game config.
    /// Then the room's fish start.
    /// </summary>
    static void GameStatus(Link link, Room room)
    {
        int cannonCount = room.cannons.Count;
        PacketWriter w = new PacketWriter().I32(CHAIRS).I32(cannonCount);
        for (int chair = 0; chair < CHAIRS; chair++)
        {
            w.I32(chair == 0 ? room.gunValue : 0).I64(chair == 0 ? room.money : 0).U32(chair == 0 ? room.energy : 0).U32(chair == 0 ? MAX_ENERGY : 0);
        }
        for (int chair = 0; chair < CHAIRS; chair++)
        {
            for (int i = 0; i < cannonCount; i++)
            {
                int cannon = chair == 0 ? room.cannons[i] : 0;
                w.U32(cannon).I32(cannon != 0 ? ActiveSkill(cannon) : 0).Zero(16).I32(0).I32(0);
            }
        }
        w.I32(room.props.Count);
        foreach (KeyValuePair<int, int> prop in room.props) w.U32(prop.Key).U32(prop.Value);
        link.Send(MDM_GF_GAME, SUB_S_GAME_STATUS, w.ToArray());
        if (room.layer > 0) GateInfo(link, room);
        // CMD_S_GameConfig: no fields; the client sets the room up when it comes.
        link.Send(MDM_GF_GAME, SUB_S_GAME_CONFIG, new byte[0]);
        if (room.layer > 0) TaskStart(link, room);
        if (room.fishTimer == null && !room.ended)
        {
            room.started = DateTime.Now;
            foreach (JsonElement fish in RoomFish(room))
            {
                SendFish(link, room, fish);
            }
            room.fishTimer = new Timer(state => NextFish(link, room), null, FISH_INTERVAL_MS, FISH_INTERVAL_MS);
            MatchRank(link, room);
        }
    }

    /// <summary>The cannon's unlocked active skill in the player's battery list (data/), or 0.</summary>
    static int ActiveSkill(int cannon)
    {
        JsonElement list = Load(Path.Combine(dataFolder, "InterfaceQpApi", "battery", "batterylist.json")).GetProperty("data");
        foreach (JsonElement battery in list.EnumerateArray())
        {
            if (N(battery, "id") != cannon) continue;
            foreach (JsonElement skill in battery.GetProperty("askill").EnumerateArray())
            {
                if (N(skill, "lockflag") == 1) return (int)N(skill, "id");
            }
        }
        return 0;
    }

    /// <summary>
    /// The fish that come out in the room: in a gate room as many of each target's kind
    /// (AppiontFish, 0 for the first kind) as the target asks for (Num), else one of each kind of
    /// the group (FishTable.ComeOutSence).
    /// </summary>
    static List<JsonElement> RoomFish(Room room)
    {
        int group = room.group;
        List<JsonElement> kinds = new List<JsonElement>();
        if (room.layer > 0) return kinds;
        if (room.gate != null)
        {
            JsonElement targets = room.gate.Value.GetProperty("AppiontFish");
            JsonElement nums = room.gate.Value.GetProperty("Num");
            for (int i = 0; i < targets.GetArrayLength() && i < nums.GetArrayLength(); i++)
            {
                foreach (JsonElement fish in Table("FishTable").EnumerateArray())
                {
                    if (targets[i].GetInt64() != 0 && targets[i].GetInt64() != N(fish, "fish_kind_id")) continue;
                    for (int n = 0; n < nums[i].GetInt64(); n++) kinds.Add(fish);
                    break;
                }
            }
            return kinds;
        }
        foreach (JsonElement fish in Table("FishTable").EnumerateArray())
        {
            JsonElement scenes;
            if (!fish.TryGetProperty("ComeOutSence", out scenes)) continue;
            foreach (JsonElement scene in scenes.EnumerateArray())
            {
                if (scene.GetInt64() == group) kinds.Add(fish);
            }
        }
        return kinds;
    }

    /// <summary>Every FISH_INTERVAL_MS the next kind of the room comes out; the timer ends with the link.</summary>
    static void NextFish(Link link, Room room)
    {
        lock (room)
        {
            if (room.fishTimer == null) return;
            List<JsonElement> kinds = RoomFish(room);
            try
            {
                if (TimeUp(link, room) || kinds.Count == 0) return;
                if (room.traces > 0 && room.traces % SCENE_TRACES == 0)
                {
                    // A new scene: the fish of the last one are gone.
                    room.scene = (room.scene + 1) % 3;
                    room.fish.Clear();
                    link.Send(MDM_GF_GAME, SUB_S_SWITCH_SCENE, new PacketWriter().U8(room.scene).ToArray());
                }
                SendFish(link, room, kinds[room.traces % kinds.Count]);
                MatchRank(link, room);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                Leave(link, room);
            }
        }
    }

    /// <summary>
    /// MDM_GF_GAME_SUB_S_FISH_TRACE_NTF: trace, elapsed ms, kind, blood, uid. The traces of
    /// TraceTable are taken in turn; the fish leaves when its trace's time is up.
    /// </summary>
    static void SendFish(Link link, Room room, JsonElement fishRow)
    {
        JsonElement traces = Table("TraceTable");
        JsonElement trace = traces[room.traces % traces.GetArrayLength()];
        Fish fish = new Fish { kind = (int)N(fishRow, "fish_kind_id"), blood = (int)N(fishRow, "PVEBlood"), leaves = DateTime.Now.AddSeconds(N(trace, "duration")) };
        fish.bloodAll = fish.blood;
        uint uid = ++room.nextFishUid;
        room.fish[uid] = fish;
        room.traces++;
        link.Send(MDM_GF_GAME, SUB_S_FISH_TRACE_NTF, new PacketWriter().U32(N(trace, "traceID")).U32(0).U32(fish.kind).I32(fish.blood).U32(uid).ToArray());
    }

    /// <summary>
    /// MDM_GF_GAME_CMD_C_UserFire: point (x, y), cannon, bullet count, bullet ids. Each bullet costs
    /// one bullet where the group sells them, else the gun value in gold; a shot that can't be paid
    /// is not echoed. The echo (CMD_S_UserFire) carries the gold, the bullets and the energy.
    /// </summary>
    static void Fire(Link link, Room room, PacketReader r)
    {
        int x = r.U16(), y = r.U16();
        int cannon = r.I32();
        int count = r.I32();
        int[] ids = new int[Math.Max(0, count)];
        for (int i = 0; i < ids.Length; i++) ids[i] = r.I32();
        if (room.bullets >= 0)
        {
            if (room.bullets < count) return;
            room.bullets -= count;
            Console.WriteLine("game fire " + count + " at gun value " + room.gunValue + ", cost " + count + " bullets, bullets " + room.bullets);
        }
        else
        {
            if (room.money < (long)room.gunValue * count) return;
            room.money -= (long)room.gunValue * count;
            Console.WriteLine("game fire " + count + " at gun value " + room.gunValue + ", cost " + (long)room.gunValue * count + " gold, gold " + room.money);
        }
        room.energy = Math.Min(MAX_ENERGY, room.energy + count);
        foreach (int id in ids) room.flying.Add(cannon * 100000 + id);
        PacketWriter w = new PacketWriter().U16(0).U16(x).U16(y).I32(cannon).I32(count);
        foreach (int id in ids) w.I32(id);
        w.I64(room.money).I32(Math.Max(0, room.bullets)).U32(room.energy);
        link.Send(MDM_GF_GAME, SUB_S_USER_FIRE, w.ToArray());
    }

    /// <summary>
    /// CMD_C_BulletCatchFish: cannon, bullet, fish count, fish uids. A bullet that was fired and has
    /// not hit yet takes ten times the gun value of blood from each live fish it names; a fish at 0
    /// dies and its score (FishTable multiple times the gun value) goes to the player's gold. The
    /// answer (CMD_S_BulletCatchFish) lists each fish with its score, blood and death.
    /// </summary>
    static void Catch(Link link, Room room, PacketReader r)
    {
        int cannon = r.I32();
        int bullet = r.I32();
        int count = r.I32();
        List<uint> uids = new List<uint>();
        for (int i = 0; i < count; i++) uids.Add(r.U32());
        if (!room.flying.Remove(cannon * 100000 + bullet)) return;
        long scoreBefore = room.matchScore;
        PacketWriter fishInfo = new PacketWriter();
        int hit = 0;
        bool gateDone = false;
        foreach (uint uid in uids)
        {
            Fish fish;
            if (!room.fish.TryGetValue(uid, out fish)) continue;
            if (fish.leaves < DateTime.Now)
            {
                room.fish.Remove(uid);
                continue;
            }
            fish.blood = Math.Max(0, fish.blood - room.gunValue * 10);
            long score = 0;
            bool die = fish.blood == 0;
            if (die)
            {
                JsonElement? row = Row("FishTable", "fish_kind_id", fish.kind);
                score = (row != null ? N(row.Value, "multiple") : 0) * room.gunValue;
                room.money += score;
                room.matchScore += score;
                room.fish.Remove(uid);
                if (room.gate != null && !room.ended && GateKill(room, fish.kind)) gateDone = true;
            }
            fishInfo.U32(uid).U32(fish.kind).I64(score).I32(fish.blood).I32(fish.bloodAll).U8(die ? 1 : 0).I32(0);
            hit++;
            Console.WriteLine("game catch fish " + uid + " kind " + fish.kind + " blood " + fish.blood + (die ? " dies, score " + score + ", gold " + room.money : ""));
        }
        link.Send(MDM_GF_GAME, SUB_S_BULLET_CATCH_FISH, new PacketWriter().U16(0).I32(cannon).I32(bullet).I32(hit).Raw(fishInfo.ToArray()).ToArray());
        if (room.matchScore != scoreBefore) MatchRank(link, room);
        if (gateDone)
        {
            // Three stars within WinTime3, two within WinTime2, else one.
            double taken = (DateTime.Now - room.started).TotalMilliseconds;
            GateEnd(link, room, taken <= N(room.gate.Value, "WinTime3") ? 3 : taken <= N(room.gate.Value, "WinTime2") ? 2 : 1);
        }
    }

    /// <summary>A dead fish counts for the first target of its kind (or of any kind); true once every target has its number.</summary>
    static bool GateKill(Room room, int kind)
    {
        if (room.layer > 0) return ++room.layerKilled >= room.layerFish;
        JsonElement targets = room.gate.Value.GetProperty("AppiontFish");
        JsonElement nums = room.gate.Value.GetProperty("Num");
        for (int i = 0; i < room.gateKilled.Length && i < targets.GetArrayLength(); i++)
        {
            if (targets[i].GetInt64() == 0 || targets[i].GetInt64() == kind)
            {
                room.gateKilled[i]++;
                break;
            }
        }
        for (int i = 0; i < room.gateKilled.Length; i++)
        {
            if (room.gateKilled[i] < nums[i].GetInt64()) return false;
        }
        return true;
    }

    /// <summary>A gate room ends without stars when WinTime1 has passed, a match room when its time has passed.</summary>
    static bool TimeUp(Link link, Room room)
    {
        double elapsed = (DateTime.Now - room.started).TotalMilliseconds;
        if (room.gate != null && elapsed >= N(room.gate.Value, "WinTime1"))
        {
            GateEnd(link, room, 0);
            return true;
        }
        if (room.matchTime > 0 && elapsed >= room.matchTime * 1000)
        {
            MatchEnd(link, room);
            return true;
        }
        return false;
    }

    /// <summary>
    /// CMD_S_UserGateInfos: chair, time taken (ms), stars (0 failed), the prop to pick (0: none, the
    /// rewards are given as listed) and its count, then the rewards (prop, count): the gate's
    /// Reward and RewardNum when it is passed. The fish stop.
    /// </summary>
    static void GateEnd(Link link, Room room, int stars)
    {
        if (room.layer > 0)
        {
            LayerEnd(link, room, stars);
            return;
        }
        room.ended = true;
        StopFish(room);
        JsonElement rewards = room.gate.Value.GetProperty("Reward");
        JsonElement nums = room.gate.Value.GetProperty("RewardNum");
        int count = stars > 0 ? Math.Min(rewards.GetArrayLength(), nums.GetArrayLength()) : 0;
        PacketWriter w = new PacketWriter().U16(0).I32((int)(DateTime.Now - room.started).TotalMilliseconds).I32(stars).I32(0).I32(0).I32(count);
        for (int i = 0; i < count; i++) w.I32(rewards[i].GetInt64()).I32(nums[i].GetInt64());
        Console.WriteLine("game gate " + room.group + " ends, stars " + stars);
        link.Send(MDM_GF_GAME, SUB_S_USER_GATE_INFOS, w.ToArray());
    }

    /// <summary>
    /// The mountain's layer ends (CMD_S_UserGateInfos as a gate's end): won, with the layer's
    /// rewards in PeakRewardList (its UserPropList) and no prop to pick; lost, without rewards.
    /// The fish stop; the room waits for next, retry or leaving.
    /// </summary>
    static void LayerEnd(Link link, Room room, int stars)
    {
        room.ended = true;
        StopFish(room);
        List<JsonElement> rewards = new List<JsonElement>();
        foreach (JsonElement row in Load(Path.Combine(dataFolder, "InterfaceQpApi", "CalabashFish", "PeakRewardList.json")).GetProperty("data").EnumerateArray())
        {
            if (stars > 0 && N(row, "Layer") == room.layer) rewards.AddRange(row.GetProperty("UserPropList").EnumerateArray());
        }
        PacketWriter w = new PacketWriter().U16(0).I32((int)(DateTime.Now - room.started).TotalMilliseconds).I32(stars).I32(0).I32(0).I32(rewards.Count);
        foreach (JsonElement reward in rewards) w.I32(N(reward, "GiftID")).I32(N(reward, "GiftNOD"));
        Console.WriteLine("game mountain layer " + room.layer + " ends, stars " + stars);
        link.Send(MDM_GF_GAME, SUB_S_USER_GATE_INFOS, w.ToArray());
    }

    /// <summary>The player's layer on the mountain: PeakInfo's Layer (the user's own file first), at least 1.</summary>
    static int PlayerLayer(uint userId)
    {
        string folder = Path.Combine(dataFolder, "InterfaceQpApi", "CalabashFish");
        string file = Path.Combine(folder, "PeakInfo." + userId + ".json");
        if (!File.Exists(file)) file = Path.Combine(folder, "PeakInfo.json");
        return Math.Max(1, (int)N(Load(file).GetProperty("data"), "Layer"));
    }

    /// <summary>
    /// CDM_S_OfflineGateInfo, the room's gate info: time used (0), the layer, no props (count and
    /// ten ids), no dead fish.
    /// </summary>
    static void GateInfo(Link link, Room room)
    {
        link.Send(MDM_GF_GAME, SUB_S_OFFLINE_GATE_INFO, new PacketWriter().I64(0).I32(room.layer).I32(0).Zero(40).U32(0).ToArray());
    }

    /// <summary>
    /// CMD_S_GameTaskStart: chair, task (the layer), fish kind (0: any), the layer's fish and its
    /// time in seconds (WinTime1). The layer's fish are those of its group's waves in
    /// TimerAxis_QcsfTable (one a row, a crowd's fish for a crowd row); the layer's group cycles
    /// through GroupList_QcsfTable as the client's GetQcsfGroupID does.
    /// </summary>
    static void TaskStart(Link link, Room room)
    {
        int groups = Table("GroupList_QcsfTable").GetArrayLength();
        int group = room.layer % groups != 0 ? room.layer % groups : groups;
        room.layerFish = 0;
        room.layerKilled = 0;
        foreach (JsonElement row in Table("TimerAxis_QcsfTable").EnumerateArray())
        {
            if (N(row, "groupid") != group) continue;
            JsonElement? crowd = N(row, "fishOrCrowd") == 0 ? null : Row("CrowdInfoTable", "fishCrowdID", N(row, "fishKindStart"));
            room.layerFish += crowd == null ? 1 : crowd.Value.GetProperty("fishKindIDs").GetArrayLength();
        }
        int seconds = (int)(N(room.gate.Value, "WinTime1") / 1000);
        link.Send(MDM_GF_GAME, SUB_S_GAME_TASK_START, new PacketWriter().U16(0).I32(room.layer).I32(0).I32(room.layerFish).I32(seconds).ToArray());
    }

    /// <summary>CMD_C_GateFish: time, fish uid, blood. A fish of the client's waves: it lives until caught; its kind is not sent (0).</summary>
    static void GateFish(Room room, PacketReader r)
    {
        r.I32();
        uint uid = (uint)r.I32();
        int blood = r.I32();
        room.fish[uid] = new Fish { kind = 0, blood = blood, bloodAll = blood, leaves = DateTime.MaxValue };
    }

    /// <summary>
    /// CMD_C_GateSuccess_Next: next layer (1) or the same again (0), the layer to play. The
    /// mountain's room plays that layer from its start: gate info, config and task start again.
    /// </summary>
    static void NextLayer(Link link, Room room, PacketReader r)
    {
        bool next = r.U8() != 0;
        int layer = r.I32();
        if (room.layer == 0) return;
        Console.WriteLine("game mountain " + (next ? "next" : "retry") + " layer " + layer);
        StopFish(room);
        room.layer = layer;
        room.ended = false;
        room.fish.Clear();
        GateInfo(link, room);
        link.Send(MDM_GF_GAME, SUB_S_GAME_CONFIG, new byte[0]);
        TaskStart(link, room);
        room.started = DateTime.Now;
        room.fishTimer = new Timer(state => NextFish(link, room), null, FISH_INTERVAL_MS, FISH_INTERVAL_MS);
    }

    /// <summary>
    /// CMD_S_MATCH_QUICK_END_NTF: the players in rooms of the match's group by score, each with
    /// chair, score, rank and nickname (32 bytes); the player's own row has its chair 0, the others
    /// the chairs after it. The fish stop.
    /// </summary>
    static void MatchEnd(Link link, Room room)
    {
        MatchRank(link, room);
        room.ended = true;
        StopFish(room);
        List<Room> players = Standings(room);
        Console.WriteLine("game match " + room.group + " ends, " + players.Count + " players, score " + room.matchScore);
        link.Send(MDM_GF_GAME, SUB_S_MATCH_QUICK_END_NTF, StandingsPacket(room, players));
    }

    /// <summary>The players in rooms of the match's group, the best score first.</summary>
    static List<Room> Standings(Room room)
    {
        List<Room> players = new List<Room>();
        lock (rooms)
        {
            foreach (Room r in rooms.Values) if (r.group == room.group) players.Add(r);
        }
        if (!players.Contains(room)) players.Add(room);
        players.Sort((a, b) => b.matchScore.CompareTo(a.matchScore));
        return players;
    }

    /// <summary>MatchQuickRankInfos: count, then each player's chair, score, rank and nickname (32 bytes).</summary>
    static byte[] StandingsPacket(Room room, List<Room> players)
    {
        PacketWriter w = new PacketWriter().I32(players.Count);
        int other = 0;
        for (int i = 0; i < players.Count; i++)
        {
            w.U16(players[i] == room ? 0 : ++other).U32(players[i].matchScore).I32(i + 1).Text(players[i].nickname, 32);
        }
        return w.ToArray();
    }

    /// <summary>
    /// The standings of a match that runs: a quick match's list (CMD_S_MATCH_QUICK_RANK_NTF), or the
    /// daily match's CMD_S_MATCH_DAILY_RANK_NTF: score, the group's best, players ranked below,
    /// rank and seconds left.
    /// </summary>
    static void MatchRank(Link link, Room room)
    {
        if (room.matchTime == 0 || room.ended) return;
        List<Room> players = Standings(room);
        if (room.genre == QUICKMATCH)
        {
            link.Send(MDM_GF_GAME, SUB_S_MATCH_QUICK_RANK_NTF, StandingsPacket(room, players));
        }
        else if (room.genre == DAILYMATCH)
        {
            long best;
            lock (groupBest)
            {
                groupBest.TryGetValue(room.group, out best);
                foreach (Room r in players) best = Math.Max(best, r.matchScore);
                groupBest[room.group] = best;
            }
            int rank = players.IndexOf(room) + 1;
            long left = Math.Max(0, room.matchTime - (long)(DateTime.Now - room.started).TotalSeconds);
            link.Send(MDM_GF_GAME, SUB_S_MATCH_DAILY_RANK_NTF, new PacketWriter().U32(room.matchScore).U32(best).I32(players.Count - rank).I32(rank).I32(left).ToArray());
        }
    }

    static void StopFish(Room room)
    {
        if (room.fishTimer != null)
        {
            room.fishTimer.Dispose();
            room.fishTimer = null;
        }
    }

    /// <summary>
    /// CMD_C_UseSkill: cannon, skill. A skill prop's skill (PropSkillTable) spends one of that prop;
    /// the answer (CMD_S_BUY_SKILL_PROP: done, prop, count left, the prop that is short) comes
    /// first, then the skill (CMD_S_UseSkill) when one was spent. Any other skill is used with full
    /// energy and spends it.
    /// </summary>
    static void UseSkill(Link link, Room room, PacketReader r)
    {
        int cannon = r.I32();
        int skill = r.I32();
        JsonElement? propSkill = Row("PropSkillTable", "skillID", skill);
        if (propSkill != null)
        {
            int prop = (int)N(propSkill.Value, "propID"), left;
            room.props.TryGetValue(prop, out left);
            bool used = left > 0 && room.cannons.Contains(cannon);
            if (used) room.props[prop] = --left;
            Console.WriteLine("game prop " + prop + (used ? " used, " + left + " left" : " refused, " + left + " left"));
            link.Send(MDM_GF_GAME, SUB_S_BUY_SKILL_PROP, new PacketWriter().U8(used ? 1 : 0).I32(prop).I32(left).I32(used ? 0 : prop).ToArray());
            if (used) link.Send(MDM_GF_GAME, SUB_S_USE_SKILL, new PacketWriter().U16(0).I32(cannon).I32(skill).U32(room.energy).ToArray());
            return;
        }
        if (room.energy < MAX_ENERGY || !room.cannons.Contains(cannon)) return;
        room.energy = 0;
        link.Send(MDM_GF_GAME, SUB_S_USE_SKILL, new PacketWriter().U16(0).I32(cannon).I32(skill).U32(room.energy).ToArray());
    }

    /// <summary>
    /// CMD_C_BOOM_LEVE: the gun value now, the one asked for, the prop that pays and its count. It
    /// changes when "now" is the room's, the new one lies in the group's CannonLimitTable range and
    /// no prop is asked (the stand-in takes no props for it). Each of the player's cannons is
    /// answered with the room's gun value (CMD_S_ChangeGun: chair, cannon, gun value).
    /// </summary>
    static void ChangeGun(Link link, Room room, PacketReader r)
    {
        int now = r.I32(), up = r.I32(), prop = r.I32();
        JsonElement? limit = Row("CannonLimitTable", "GroupID", room.group);
        if (limit != null && prop == 0 && now == room.gunValue && up >= N(limit.Value, "Min") && up <= N(limit.Value, "Max"))
        {
            room.gunValue = up;
        }
        Console.WriteLine("game gun value " + room.gunValue + " (asked " + up + ")");
        foreach (int cannon in room.cannons)
        {
            link.Send(MDM_GF_GAME, SUB_S_CHANGE_GUN, new PacketWriter().U16(0).I32(cannon).I32(room.gunValue).ToArray());
        }
    }

    /// <summary>
    /// CMD_C_BUY_BULLET: group, which purchase. The group's MallSecBuyBulletTable row gives the
    /// price of that purchase (paid in gold) and the bullets; CMD_S_BUY_BULLET says whether it went
    /// through, the purchases made, the bullets and the coin.
    /// </summary>
    static void BuyBullet(Link link, Room room, PacketReader r)
    {
        int group = r.I32();
        int buyTimes = r.I32();
        JsonElement? row = Row("MallSecBuyBulletTable", "GroupID", group);
        bool ok = false;
        if (row != null && room.bullets >= 0)
        {
            JsonElement prices = row.Value.GetProperty("Prices");
            long price = prices[Math.Max(1, Math.Min(buyTimes, prices.GetArrayLength())) - 1].GetInt64();
            if (room.money >= price)
            {
                ok = true;
                room.money -= price;
                room.bullets += (int)N(row.Value, "BulletNum");
                room.buyTimes = buyTimes;
            }
        }
        link.Send(MDM_GF_GAME, SUB_S_BUY_BULLET, new PacketWriter().U16(0).U8(ok ? 1 : 0).I32(room.buyTimes).I32(Math.Max(0, room.bullets)).I32(row != null ? (int)N(row.Value, "CoinId") : 0).ToArray());
    }

    /// <summary>The player leaves the room: its fish stop.</summary>
    static void Leave(Link link, Room room)
    {
        StopFish(room);
        lock (rooms)
        {
            Room current;
            if (rooms.TryGetValue(link, out current) && current == room) rooms.Remove(link);
        }
        Console.WriteLine("game leave " + room.userId);
    }

    /// <summary>A table of the game (src/Resources/Tables/NAME.json, a JSON array of rows).</summary>
    static readonly Dictionary<string, JsonElement?> tables = new Dictionary<string, JsonElement?>();

    /// <summary>The game's table of this name, read once; null when the game has no such file.</summary>
    static JsonElement? TableOrNull(string name)
    {
        lock (tables)
        {
            JsonElement? table;
            if (!tables.TryGetValue(name, out table))
            {
                string file = Path.Combine(dataFolder, "..", "..", "..", "src", "Resources", "Tables", name + ".json");
                table = File.Exists(file) ? Load(file) : (JsonElement?)null;
                tables[name] = table;
            }
            return table;
        }
    }

    static JsonElement Table(string name)
    {
        return TableOrNull(name).Value;
    }

    static JsonElement? Row(string table, string key, long value)
    {
        JsonElement? rows = TableOrNull(table);
        if (rows == null) return null;
        foreach (JsonElement row in rows.Value.EnumerateArray())
        {
            if (N(row, key) == value) return row;
        }
        return null;
    }

    static JsonElement Load(string file)
    {
        return JsonDocument.Parse(File.ReadAllText(file)).RootElement;
    }
}
