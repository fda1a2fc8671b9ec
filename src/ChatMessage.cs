/// <summary>
/// Plain data holder with six public mutable fields and no methods or validation.
/// </summary>
public class ChatMessage
{
    public int uid;
    public uint customFaceVer;
    public string nickName;
    public uint vipLevel;
    public ChatGroupID channelId;
    public string content;
}
