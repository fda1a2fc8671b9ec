using System.Collections.Generic;

/// <summary>
/// VIP 特权说明表：每个 VIP 等级一行，Desc 是该等级的特权，一条一行（VIPDescItem）。
/// </summary>
public struct VIPDescTable
{
    public int VipLevel;
    public List<string> Desc;
}
