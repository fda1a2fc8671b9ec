/// <summary>
/// 渔场（房间）聊天，经游戏服发送和接收；聊天内容长 wChatLength 字节，在最后。
/// </summary>
public class CMD_GF_UserChat
{
    public ushort wChatLength;                  //聊天内容字节数
    public uint dwSendUserID;                   //发送者
    public uint dwGroupID;                      //房间分组
    public uint VipLevel;                       //发送者VIP等级（服务器填写）
    public ushort wFaceID;                      //发送者头像（服务器填写）
    public byte[] szNickName = new byte[32];    //发送者昵称（服务器填写）
    /// <summary>
    /// Its byte count must equal wChatLength, because no terminator marks where the chat text ends.
    /// </summary>
    public byte[] szChatMessage;                //聊天内容
}
