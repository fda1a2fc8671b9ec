/// <summary>
/// Lists three ways to log in: common, WeChat and SDK login.
/// </summary>
public enum LoginType
{
    Common,
    WeChat,
    SDKLogin
}
