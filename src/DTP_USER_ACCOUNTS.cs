/// <summary>
/// 描述数据：用户的账号名
/// </summary>
public class DTP_USER_ACCOUNTS : PropBase
{
    public const ushort DESCRIBE = 1;

    public string UserName;
}
