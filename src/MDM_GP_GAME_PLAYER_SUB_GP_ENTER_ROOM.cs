/// <summary>
/// 进入房间：房间组，和这个房间的游戏服务器地址（游戏连接连到这里）
/// </summary>
public class MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM
{
    public ushort GroupID;
    /// <summary>
    /// Starts as 32 NUL characters, not an empty string, until something assigns it.
    /// </summary>
    public string szServerIP = new string(new char[32]);
    public ushort wServerPort;
}
