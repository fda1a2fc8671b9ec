/// <summary>
/// 比武（Tournament）与擂台（Arena）的赛程配置（InterfaceQpApi/GetPVPConfig.aspx），存在 Singleton&lt;AllPvpConfig&gt;。
/// </summary>
public class AllPvpConfig
{
    /// <summary>
    /// Each field holds one mode's schedule, read apart from the other.
    /// </summary>
    public honourConfigData Tournament;
    public honourConfigData Arena;
}
