/*
 * Holds one room group's bullet purchase settings and prices.
 */
using System.Collections.Generic;

/// <summary>
/// 御马观赛购买子弹：房间组的货币、每次买到的子弹数和各次的价格
/// </summary>
public struct MallSecBuyBulletTable
{
    public int GroupID;
    public int CoinId;
    public int BulletNum;
    /// <summary>第 n 次购买的价格，超过列表的次数按最后一个</summary>
    public List<int> Prices;

    public int GetPriceCount(int buyTimes)
    {
        // buyTimes counts from 1: with three prices, the fifth buy uses the third price.
        return Prices[System.Math.Min(buyTimes, Prices.Count) - 1];
    }
}
