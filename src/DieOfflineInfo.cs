/// <summary>
/// 离线关卡里死掉的一种鱼：鱼种类和数量（按结构体内存布局连续读取）
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
public struct DieOfflineInfo
{
    /// <summary>
    /// With Pack 1 and two uints, each record is 8 bytes: kind first, then count.
    /// </summary>
    public uint fish_kind_id;
    public uint die_count;
}
