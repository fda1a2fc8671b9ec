/// <summary>
/// 检查用户收益的结果
/// </summary>
public class CheckUserProfit
{
    public long Profit;
}
