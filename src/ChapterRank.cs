/// <summary>
/// 关卡排行榜的一行：名次、昵称、通关用时（毫秒）和所用炮台
/// </summary>
public class ChapterRank
{
    public int Rank;
    public string NickName;
    /// <summary>
    /// Stored as long; an int would cap the time at about 24.8 days.
    /// </summary>
    public long SpendTime;
    public int Battery;
}
