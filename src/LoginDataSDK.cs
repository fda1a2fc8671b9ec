/// <summary>
/// 渠道登录后服务器返回的游戏账号和密码
/// </summary>
public struct LoginDataSDK
{
    public string username;
    public string pwd;
}
