/// <summary>
/// 聊天频道。WORLD..FRIEND 与 ChatPanel 的频道页签序号相同（0 页签是全部消息，也用作系统消息）。
/// </summary>
public enum ChatGroupID
{
    SYSTEM = 0,     //系统
    WORLD = 1,      //世界
    FISHING = 2,    //渔场（房间）
    GUILD = 3,      //公会
    FRIEND = 4,     //好友私聊
}
