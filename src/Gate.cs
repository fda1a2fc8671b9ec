/// <summary>
/// 玩家打过（或已解锁）的一个关卡：关卡 ID（GroupList_GateTable 的 groupid）、得星数和关卡类型（1 普通，2 精英）
/// </summary>
public class Gate
{
    public int GateId;
    public int GateLevel;
    public int GroupType;
}
