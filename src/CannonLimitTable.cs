/// <summary>
/// 房间组的炮倍范围
/// </summary>
public struct CannonLimitTable
{
    public int GroupID;
    public int Min;
    public int Max;
}
