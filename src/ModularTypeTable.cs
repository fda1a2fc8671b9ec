/// <summary>
/// Row linking a channel and a module id and sub id to an icon resource.
/// </summary>
public struct ModularTypeTable
{
    // 系统模块类型
    public int ChannelId;
    // 系统模块ID
    public int ModularId;
    // 系统模块子ID
    public int ModularSon;
    // 图标资源
    public string Icon;
}
