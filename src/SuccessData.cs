/// <summary>
/// Payload for the "End_seccess" win popup, passed as element 0 of the open data.
/// </summary>
public class SuccessData
{
    public int tatalPointNum;
    public int conRewardNum;
    public int endRewardNum;
    public int rankNum;
    public int upRandNum;
}
