/// <summary>
/// 鱼阵表：鱼阵的类型、鱼群和轨迹范围
/// </summary>
public class FishCrowdConfigTable
{
    public int ID;
    /// <summary>波次类型 1 = 普通 2 = BOSS</summary>
    public int Type;
    public int FishCrowdId;
    public int traceIDStart;
    public int traceIDEnd;
}
