/// <summary>
/// How the player logged in (account, WeChat or a channel's SDK), set as the logon is sent.
/// </summary>
public class Login
{
    public static LoginType loginType;

    public static void SetLoginType(LoginType type)
    {
        loginType = type;
    }
}
