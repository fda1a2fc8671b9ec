/// <summary>
/// 能否购买挑战次数（InterfaceQpApi/ProvingGrounds/CheckBuyCECount.aspx）
/// </summary>
public struct CheckBuyPvpCount
{
    /// <summary>
    /// 1 可以购买
    /// </summary>
    public int CanBuy;
    /// <summary>
    /// 所购次数的价格（元宝）
    /// </summary>
    public int Price;
    /// <summary>
    /// 今日还可购买的次数
    /// </summary>
    public int BuyCount;
}
