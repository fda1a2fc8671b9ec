/// <summary>
/// The game (room) link's messages (Network.FishNetwork): logon to the room, the users at the
/// tables and the battle. The server stand-in (stubs/GameServer/GameLink.cs) uses the same
/// commands.
/// </summary>
public class FishProtoManager : ProtoManager
{
    /// <summary>
    /// Sub ids are unique only within their main command: 100 is logon success under MDM_GR_LOGON
    /// but user come under MDM_GR_USER.
    /// </summary>
    public const int MDM_GR_LOGON = 1;
    public const int SUB_GR_LOGON_USERID = 2;
    public const int SUB_GR_LOGON_SUCCESS = 100;
    public const int SUB_GR_LOGON_ERROR = 101;
    public const int SUB_GR_LOGON_FINISH = 102;

    /// <summary>
    /// User commands on the room link: a user coming in, a status change and a score update.
    /// </summary>
    public const int MDM_GR_USER = 3;
    public const int SUB_GR_USER_COME = 100;
    public const int SUB_GR_USER_STATUS = 101;
    public const int SUB_GR_USER_SCORE = 102;

    /// <summary>
    /// Server-sent SUB_S_* ids start at 1 and client-sent SUB_C_* ids start at 101, so both
    /// directions share main command 200 without clashing.
    /// </summary>
    public const int MDM_GF_GAME = 200;
    public const int SUB_S_USER_FIRE = 1;
    public const int SUB_S_FISH_TRACE_NTF = 2;
    public const int SUB_S_CROWD_TRACE_NTF = 3;
    public const int SUB_S_SWITCH_SCENE = 4;
    // 战斗：场景、开火、捕获、技能、买子弹（客户端发的 SUB_C_*，服务器发的 SUB_S_*）
    public const int SUB_S_GAME_STATUS = 5;
    public const int SUB_S_GAME_CONFIG = 6;
    public const int SUB_S_BULLET_CATCH_FISH = 7;
    public const int SUB_S_USE_SKILL = 8;
    public const int SUB_S_SKILL_CATCH_FISH = 9;
    public const int SUB_S_CHANGE_GUN = 10;
    public const int SUB_S_BUY_BULLET = 11;
    public const int SUB_S_PROP_DROP_NTF = 12;
    // 闯关的结算，比赛（快速赛、每日赛）结束时的排名
    public const int SUB_S_USER_GATE_INFOS = 13;
    public const int SUB_S_MATCH_QUICK_END_NTF = 14;
    public const int SUB_S_BUY_SKILL_PROP = 15;
    // 比赛进行中的排名：快速赛的排行榜，每日赛自己的成绩
    public const int SUB_S_MATCH_QUICK_RANK_NTF = 30;
    public const int SUB_S_MATCH_DAILY_RANK_NTF = 31;
    // 闯关开始的时限（任务开始），闯关的进度（七彩神峰的层）
    public const int SUB_S_GAME_TASK_START = 16;
    public const int SUB_S_OFFLINE_GATE_INFO = 17;
    public const int SUB_C_USER_FIRE = 101;
    public const int SUB_C_BULLET_CATCH_FISH = 102;
    public const int SUB_C_USE_SKILL = 103;
    public const int SUB_C_BUY_BULLET = 104;
    public const int SUB_C_TIME = 105;
    public const int SUB_C_GATE_FISH = 106;
    public const int SUB_C_BOOM_LEVE = 107;
    public const int SUB_C_GET_RELIEF = 108;
    public const int SUB_C_SKILL_CATCH_FISH = 109;
    public const int SUB_C_GATE_SUCCESS_NEXT = 110;

    /// <summary>
    /// Frame commands (main 100) for room info, client ready and match abort. Their sub ids 1 to 4
    /// repeat battle ids, but under a different main command.
    /// </summary>
    public const int MDM_GF_FRAME = 100;
    public const int SUB_GF_INFO = 1;
    public const int SUB_GF_CLIENT_READY = 2;
    public const int SUB_GF_MATCH_ABORT = 3;
    public const int SUB_GF_MATCH_ABORT_RESULT = 4;

    /// <summary>
    /// Maps each (main, sub) pair to the message class built for it. base.RegisterProto is called
    /// first, so its registrations come before these.
    /// </summary>
    public override void RegisterProto()
    {
        base.RegisterProto();
        Register(MDM_GR_LOGON, SUB_GR_LOGON_USERID, typeof(CMD_GR_LogonByUserID));
        Register(MDM_GR_LOGON, SUB_GR_LOGON_SUCCESS, typeof(CMD_GR_LogonSuccess));
        Register(MDM_GR_LOGON, SUB_GR_LOGON_ERROR, typeof(CMD_GR_LogonError));
        Register(MDM_GR_LOGON, SUB_GR_LOGON_FINISH, typeof(MDM_GP_LOGON_SUB_GR_LOGON_FINISH));
        Register(MDM_GR_USER, SUB_GR_USER_COME, typeof(MDM_GR_USER_SUB_GR_USER_COME));
        Register(MDM_GR_USER, SUB_GR_USER_STATUS, typeof(CMD_GR_UserStatus));
        Register(MDM_GR_USER, SUB_GR_USER_SCORE, typeof(CMD_GR_UserScore));
        // Fish and shots that arrive while paused are stale when the game comes back.
        Register(MDM_GF_GAME, SUB_S_USER_FIRE, typeof(MDM_GF_GAME_CMD_S_UserFire), true);
        Register(MDM_GF_GAME, SUB_S_FISH_TRACE_NTF, typeof(MDM_GF_GAME_SUB_S_FISH_TRACE_NTF), true);
        Register(MDM_GF_GAME, SUB_S_CROWD_TRACE_NTF, typeof(MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF), true);
        // Only fire, fish trace and crowd trace pass the extra true flag. Every other message here
        // is registered without it.
        Register(MDM_GF_GAME, SUB_S_SWITCH_SCENE, typeof(MDM_GF_GAME_SUB_S_SWITCH_SCENE));
        Register(MDM_GF_GAME, SUB_S_GAME_STATUS, typeof(CMD_S_GameStatus));
        Register(MDM_GF_GAME, SUB_S_GAME_CONFIG, typeof(CMD_S_GameConfig));
        Register(MDM_GF_GAME, SUB_S_BULLET_CATCH_FISH, typeof(CMD_S_BulletCatchFish));
        Register(MDM_GF_GAME, SUB_S_USE_SKILL, typeof(CMD_S_UseSkill));
        Register(MDM_GF_GAME, SUB_S_SKILL_CATCH_FISH, typeof(CMD_S_SkillCatchFish));
        Register(MDM_GF_GAME, SUB_S_CHANGE_GUN, typeof(CMD_S_ChangeGun));
        Register(MDM_GF_GAME, SUB_S_BUY_BULLET, typeof(CMD_S_BUY_BULLET));
        Register(MDM_GF_GAME, SUB_S_PROP_DROP_NTF, typeof(MDM_GF_GAME_SUB_S_PROP_DROP_NTF));
        Register(MDM_GF_GAME, SUB_S_USER_GATE_INFOS, typeof(CMD_S_UserGateInfos));
        Register(MDM_GF_GAME, SUB_S_MATCH_QUICK_END_NTF, typeof(CMD_S_MATCH_QUICK_END_NTF));
        Register(MDM_GF_GAME, SUB_S_BUY_SKILL_PROP, typeof(CMD_S_BUY_SKILL_PROP));
        Register(MDM_GF_GAME, SUB_S_MATCH_QUICK_RANK_NTF, typeof(CMD_S_MATCH_QUICK_RANK_NTF));
        Register(MDM_GF_GAME, SUB_S_MATCH_DAILY_RANK_NTF, typeof(CMD_S_MATCH_DAILY_RANK_NTF));
        Register(MDM_GF_GAME, SUB_S_GAME_TASK_START, typeof(CMD_S_GameTaskStart));
        Register(MDM_GF_GAME, SUB_S_OFFLINE_GATE_INFO, typeof(CDM_S_OfflineGateInfo));
        // The client's own requests are registered under the same main command as the server's
        // messages, e.g. the fire request FiredBullets sends maps to (200, 101).
        Register(MDM_GF_GAME, SUB_C_USER_FIRE, typeof(MDM_GF_GAME_CMD_C_UserFire));
        Register(MDM_GF_GAME, SUB_C_BULLET_CATCH_FISH, typeof(CMD_C_BulletCatchFish));
        Register(MDM_GF_GAME, SUB_C_USE_SKILL, typeof(CMD_C_UseSkill));
        Register(MDM_GF_GAME, SUB_C_BUY_BULLET, typeof(CMD_C_BUY_BULLET));
        Register(MDM_GF_GAME, SUB_C_TIME, typeof(CMD_C_Time));
        Register(MDM_GF_GAME, SUB_C_GATE_FISH, typeof(CMD_C_GateFish));
        Register(MDM_GF_GAME, SUB_C_BOOM_LEVE, typeof(CMD_C_BOOM_LEVE));
        Register(MDM_GF_GAME, SUB_C_GET_RELIEF, typeof(CMD_C_GET_RELIEF));
        Register(MDM_GF_GAME, SUB_C_SKILL_CATCH_FISH, typeof(CMD_C_SkillCatchFish));
        Register(MDM_GF_GAME, SUB_C_GATE_SUCCESS_NEXT, typeof(CMD_C_GateSuccess_Next));
        Register(MDM_GF_FRAME, SUB_GF_INFO, typeof(MDM_GF_FRAME_SUB_GF_INFO));
        // Client ready and match abort use classes named for another main command, yet they are
        // registered here under MDM_GF_FRAME (100).
        Register(MDM_GF_FRAME, SUB_GF_CLIENT_READY, typeof(MDM_GP_MATCH_SUB_GP_CLIENT_READY));
        Register(MDM_GF_FRAME, SUB_GF_MATCH_ABORT, typeof(MDM_GP_MATCH_SUB_GP_MATCH_ABORT));
        Register(MDM_GF_FRAME, SUB_GF_MATCH_ABORT_RESULT, typeof(MDM_GP_MATCH_SUB_GP_MATCH_ABORT_RESULT));
    }
}
