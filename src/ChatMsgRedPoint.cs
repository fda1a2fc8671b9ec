public class ChatMsgRedPoint
{
}
