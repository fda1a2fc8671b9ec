/// <summary>
/// 每日赛进行中自己的成绩（游戏连接）：本场分数、最高分、排在自己后面的人数、名次和剩余秒数
/// </summary>
public class CMD_S_MATCH_DAILY_RANK_NTF
{
    /// <summary>
    /// Score of the current match; historyMaxScore is the best one kept.
    /// </summary>
    public uint score;
    public uint historyMaxScore;
    public int upgradeRank;
    public int rank;
    public int leftTime;
}
