public class WechatPayMsg
{
}
