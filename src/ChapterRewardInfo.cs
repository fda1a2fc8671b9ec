using System.Collections.Generic;

/// <summary>
/// 章节宝箱：章节的星数达到 Condition 可领取 Gift；花 Price 元宝可三倍领取。Received/ThreeReceived 为 "Y" 表示已领。
/// </summary>
public class ChapterRewardInfo
{
    public int ChapterId;
    public int ChapterType;
    public int Condition;
    public List<Gift> Gift;
    public int Price;
    public string Received;
    public string ThreeReceived;
}
