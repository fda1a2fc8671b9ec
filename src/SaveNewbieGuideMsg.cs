/// <summary>
/// 保存新手引导进度（NewbieGuide/GuideSavePoint）的返回，客户端只看 code 和 msg
/// </summary>
public class SaveNewbieGuideMsg
{
}
