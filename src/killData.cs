/// <summary>
/// 技能镜头数据：震屏时长与延迟，毫秒，未配置为 null
/// </summary>
public class killData
{
    public string ShakeTime;
    public string ShakeDelay;
}
