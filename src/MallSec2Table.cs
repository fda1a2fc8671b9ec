/// <summary>
/// Holds one shop row: prop id, count, currency id and price.
/// </summary>
public struct MallSec2Table
{
    public int PropID;
    public int Numbers;
    public int CoinId;//货币类型：1：RMB、2：钻石
    public int Price;
}
