/// <summary>
/// 广播消息（大厅推送）：SourceUserID 是发送者，GameChat 是内容；MessageType 1 为玩家聊天，2 为系统公告。
/// </summary>
public class MDM_GP_GAME_PLAYER__SUB_GP_BROADCAST_MESSAGE
{
    public int SourceUserID;
    /// <summary>
    /// Has no initializer, so it is null until a received or built message fills it.
    /// </summary>
    public tagGameChat GameChat;

    public class tagGameChat
    {
        public int MessageType;
        public ushort wGroupID;             //ChatGroupID
        public uint dwTargetUserID;         //好友私聊的对象
        public int dwGuildId;               //公会频道的公会编号
        public uint dwVipLevel;
        public uint dwFaceVersion;
        /// <summary>
        /// SourceNick and ChatContent start as 32 and 256 NUL characters, not as empty strings.
        /// </summary>
        public string SourceNick = new string((char)0, 32);
        public string ChatContent = new string((char)0, 256);
    }
}
