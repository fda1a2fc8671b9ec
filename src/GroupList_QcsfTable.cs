/*
 * Looks up the starting blood of a Qcsf group's fish by layer, with a separate list for bosses and
 * for normal fish.
 */
using System.Collections.Generic;

/// <summary>
/// 擂台-群雌伏的组：每层普通怪和BOSS的初始血量
/// </summary>
public struct GroupList_QcsfTable
{
    public int ID;
    public List<int> NormalBlood;
    public List<int> BossBlood;

    /// <summary>
    /// layer 从1开始
    /// </summary>
    public int GetInitBlood(int layer, FishType fishType)
    {
        List<int> bloods = fishType == FishType.BOSS ? BossBlood : NormalBlood;
        // Layers past the list's end reuse its last entry: with three entries, layer 5 reads index
        // 2. Layer must be at least 1.
        return bloods[System.Math.Min(layer, bloods.Count) - 1];
    }
}
