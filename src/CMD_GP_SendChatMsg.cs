/// <summary>
/// 大厅聊天发送（世界、公会、好友频道）。服务器收到后以 MDM_GP_GAME_PLAYER__SUB_GP_BROADCAST_MESSAGE
/// 转发给频道里的玩家（包括发送者自己）。
/// </summary>
public class CMD_GP_SendChatMsg
{
    public ushort wGroupID;         //频道 ChatGroupID
    public uint dwTargetUserID;     //好友频道的接收者，其余频道为 0
    /// <summary>
    /// Must end with a '\0' byte, since no length field is sent with it.
    /// </summary>
    public byte[] szChatContent;    //聊天内容，以 '\0' 结尾
}
