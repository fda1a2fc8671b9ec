/// <summary>
/// The lobby link's messages (Network.PlazaNetwork): the heartbeat, logon and the server list;
/// the lobby's other messages are registered here with their commands as well. The server
/// stand-in (stubs/GameServer/LobbyLink.cs) uses the same commands.
/// </summary>
public class PlazaProtoManager : ProtoManager
{
    public const int MDM_GP_LOGON = 1;
    public const int SUB_GP_LOGON_ACCOUNTS = 1;
    public const int SUB_GP_LOGON_SUCCESS = 100;
    public const int SUB_GP_LOGON_ERROR = 101;
    public const int SUB_GP_LOGON_FINISH = 102;

    public const int MDM_GP_SERVER_LIST = 2;
    public const int SUB_GP_LIST_GROUP = 100;

    public const int MDM_GP_GAME = 3;
    public const int SUB_GP_SIGNUP_REQUEST = 1;

    public const int MDM_GP_GAME_PLAYER = 4;
    public const int SUB_GP_ENTER_ROOM = 1;
    public const int SUB_GP_BROADCAST_MESSAGE = 101;
    public const int SUB_GP_SEND_CHAT_MSG = 102;

    public override void RegisterProto()
    {
        base.RegisterProto();
        Register(MDM_GP_LOGON, SUB_GP_LOGON_ACCOUNTS, typeof(CMD_GP_LogonByAccounts));
        Register(MDM_GP_LOGON, SUB_GP_LOGON_SUCCESS, typeof(CMD_GP_LogonSuccess));
        Register(MDM_GP_LOGON, SUB_GP_LOGON_ERROR, typeof(CMD_GP_LogonError));
        Register(MDM_GP_LOGON, SUB_GP_LOGON_FINISH, typeof(MDM_GP_LOGON_SUB_GR_LOGON_FINISH));
        Register(MDM_GP_SERVER_LIST, SUB_GP_LIST_GROUP, typeof(MDM_GP_SERVER_LIST_SUB_GP_LIST_GROUP));
        Register(MDM_GP_GAME, SUB_GP_SIGNUP_REQUEST, typeof(MDM_GP_GAME_SUB_GP_SIGNUP_REQUEST));
        Register(MDM_GP_GAME_PLAYER, SUB_GP_ENTER_ROOM, typeof(MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM));
        Register(MDM_GP_GAME_PLAYER, SUB_GP_BROADCAST_MESSAGE, typeof(MDM_GP_GAME_PLAYER__SUB_GP_BROADCAST_MESSAGE));
        Register(MDM_GP_GAME_PLAYER, SUB_GP_SEND_CHAT_MSG, typeof(CMD_GP_SendChatMsg));
    }
}
