/// <summary>
/// 领取救济金的结果：玩家的新分数
/// </summary>
public class CMD_S_GET_RELIEF
{
    public ushort chair_id;
    public long UserScore;
}
