/// <summary>
/// 进入房间：房间组
/// </summary>
public class MDM_GP_GAME_PLAYER_SUB_GP_ENTER_ROOM
{
    public ushort GroupID;
}
