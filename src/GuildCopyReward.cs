/// <summary>
/// Pairs a prop id with a count named Numbers.
/// </summary>
public struct GuildCopyReward
{
    public int PropId;
    public int Numbers;
}
