/// <summary>
/// The WeChat pay order the server signs, handed to the WeChat SDK as it is.
/// </summary>
public class WechatPayMsg
{
    public string appid;
    public string partnerid;
    public string prepayid;
    public string noncestr;
    public string timestamp;
    public string sign;
    public string package;
}
