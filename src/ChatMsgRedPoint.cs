/// <summary>
/// 聊天频道红点：经 Network.plazaProtoQueue 派发给 ChatPanel、LittleChat 和战斗内聊天。
/// </summary>
public class ChatMsgRedPoint
{
    public ChatGroupID chatGroupID;
    public bool show;
}
