/// <summary>
/// 擂台配置
/// </summary>
public struct ClubConfigTable
{
    public int ID;
    /// <summary>出鱼的循环时间（秒）</summary>
    public int IntervalTime;
}
