/// <summary>
/// 购买挑战次数的结果（InterfaceQpApi/ProvingGrounds/BuyCECount.aspx）
/// </summary>
public struct BuyContestCount
{
    /// <summary>
    /// 购买后的次数
    /// </summary>
    public int CurrentCount;
}
