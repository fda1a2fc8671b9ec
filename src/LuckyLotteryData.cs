using UnityEngine;

/// <summary>
/// Draw prices and remaining resources returned by the draw-view request.
/// </summary>
public class LuckyLotteryData
{
    /// <summary>
    /// 剩余抽奖卷
    /// </summary>
    public int CouponNumber;

    /// <summary>
    /// 单次花费
    /// </summary>
    public int SinglePrice;

    /// <summary>
    /// 10次花费
    /// </summary>
    public int TenPrice;

    /// <summary>
    /// 剩余元宝数
    /// </summary>
    public double GoldIngotsNumber;
}
