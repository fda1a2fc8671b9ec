/// <summary>
/// VIP功能表：每个VIP等级的救济金次数
/// </summary>
public struct VipFunctionTable
{
    public int VipLevel;
    public int Quota;
    /// <summary>
    /// 该等级开放的功能编号（3：寄售）
    /// </summary>
    public System.Collections.Generic.List<int> Functions;

    /// <summary>
    /// The lowest VIP level whose row opens the function; a function no row opens is open to no
    /// level.
    /// </summary>
    public static int GetVipLevel(int function)
    {
        int level = int.MaxValue;
        foreach (object row in LoadTables.GetInstance().GetDict<VipFunctionTable>().Values)
        {
            VipFunctionTable table = (VipFunctionTable)row;
            if (table.Functions != null && table.Functions.Contains(function) && table.VipLevel < level)
            {
                level = table.VipLevel;
            }
        }
        return level;
    }
}
