/// <summary>
/// 战斗教程中一个出手者（用户、瓦娃）的键
/// </summary>
public class actionData
{
    public int userId;
    public int roleId;
}
