/// <summary>
/// Type only gives meaning to codes 1 to 4; other values are not described here.
/// </summary>
public struct MallTypeTable
{
    // 商城类型ID
    public int Id;
    // 名称
    public string Name;
    // 类型（1：假宝箱、2：实物、3：月卡礼包、4：推荐礼包）
    public int Type;
    // 付费能力功能开关（后端下发）
    public int Switch;
}
