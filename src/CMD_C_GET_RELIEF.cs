/// <summary>
/// 请求领取救济金
/// </summary>
public class CMD_C_GET_RELIEF
{
}
