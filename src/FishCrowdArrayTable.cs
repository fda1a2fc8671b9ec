/*
 * One row of the random crowd table: its id and the wave types it can pick.
 */
using System.Collections.Generic;

/// <summary>
/// 随机鱼阵：可选的波次类型
/// </summary>
public struct FishCrowdArrayTable
{
    public int ID;
    public List<int> TCrowdType;
}
