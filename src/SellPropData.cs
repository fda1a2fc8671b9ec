/// <summary>
/// One good listed in the trading house: what it is, how many, its price and the minutes left.
/// </summary>
public class SellPropData
{
    /// <summary>
    /// The listing's id, sent back to buy it or take it down.
    /// </summary>
    public int RID;
    public int PropID;
    public string PropName;
    public int Numbers;
    /// <summary>
    /// 品质
    /// </summary>
    public int Grade;
    /// <summary>
    /// 售价（元宝）
    /// </summary>
    public int ShopScore;
    /// <summary>
    /// 剩余时间（分钟）
    /// </summary>
    public string ExpireTime;
}
