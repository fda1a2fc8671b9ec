using System.Collections.Generic;

/// <summary>
/// 鱼群站位表
/// </summary>
[System.Serializable]
public struct CrowdPositionsTable
{
    public int positionID;
    /// <summary>
    /// 跟随：子鱼按 followInterval 秒依次出发，走同一条路径
    /// </summary>
    public bool isFollow;
    public float followInterval;
    /// <summary>
    /// 独立路径：每条子鱼的路径加上自己的偏移
    /// </summary>
    public bool isIndependentPath;
    /// <summary>
    /// 子鱼相对鱼群根节点的偏移，按子节点顺序
    /// </summary>
    public List<UnityEngine.Vector3> offsets;
}
