/// <summary>
/// 客户端时间（毫秒部分）
/// </summary>
public class CMD_C_Time
{
    public uint wFishTime;
}
