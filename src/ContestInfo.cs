/// <summary>
/// 比武场我的信息（InterfaceQpApi/ProvingGrounds/MyInfo.aspx）
/// </summary>
public struct ContestInfo
{
    /// <summary>
    /// 当前排名
    /// </summary>
    public int Rank;
    /// <summary>
    /// 总战力
    /// </summary>
    public int CE;
    /// <summary>
    /// 积分
    /// </summary>
    public int Score;
    /// <summary>
    /// 昵称
    /// </summary>
    public string Name;
    /// <summary>
    /// 头像
    /// </summary>
    public int Head;
    /// <summary>
    /// 当前体力（挑战次数）
    /// </summary>
    public int VitCurrent;
    /// <summary>
    /// 体力上限
    /// </summary>
    public int VitMax;
    /// <summary>
    /// 上次恢复体力的时间 UTC秒
    /// </summary>
    public long VitRecTime;
    /// <summary>
    /// 体力恢复间隔（分钟）
    /// </summary>
    public int VitRecInterval;
    /// <summary>
    /// 领取排名奖励的时间 UTC秒
    /// </summary>
    public long GetAwardTime;
}
