/// <summary>
/// Item stack: prop identifier and its count.
/// </summary>
public class PropData
{
    /// <summary>
    /// ID号
    /// </summary>
    public int PropId;

    /// <summary>
    /// 数量
    /// </summary>
    public int Num;
}
