/// <summary>
/// Holds a shop row that prices a whole group by currency id and price.
/// </summary>
public struct MallSec3Table
{
    public int GroupId;
    public int CoinId;
    public int Price;
}
