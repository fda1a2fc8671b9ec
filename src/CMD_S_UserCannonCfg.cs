/// <summary>
/// 用户的炮台配置
/// </summary>
public class CMD_S_UserCannonCfg
{
    public int CannonCount;
    public int[] CannonIDs;
}
