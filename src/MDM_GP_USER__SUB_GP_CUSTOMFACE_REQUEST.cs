/// <summary>
/// 自定义头像请求（大厅链路）：只带用户编号。
/// </summary>
public class MDM_GP_USER__SUB_GP_CUSTOMFACE_REQUEST
{
    public uint UserID;
}
