/// <summary>
/// 请求游戏场景信息
/// </summary>
public class MDM_GF_FRAME_SUB_GF_INFO
{
}
