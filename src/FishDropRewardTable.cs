/// <summary>
/// 鱼的掉落奖励表
/// </summary>
public struct FishDropRewardTable
{
    /// <summary>
    /// Each row pairs a drop reward id with a prop kind and a count.
    /// </summary>
    public int ID;
    public int fishDropRewardID;
    public int propKindID;
    public int count;
}
