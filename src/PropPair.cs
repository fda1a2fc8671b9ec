using UnityEngine;
// 道具id 数量
public struct PropPair
{
    /// <summary>
    /// A prop id with its count; as a struct, copies change independently.
    /// </summary>
    public int PropId;
    public int Count;
}
