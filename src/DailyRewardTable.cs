/// <summary>
/// 每日礼包：图标与折扣图，Id 即服务器的礼包 id
/// </summary>
public struct DailyRewardTable
{
    public string Id;
    public string Pic;
    public string OffPic;

    public static DailyRewardTable GetById(string id)
    {
        // Id must parse as an int or int.Parse throws; for example, "12" reads row 12.
        return LoadTables.GetInstance().GetValue<DailyRewardTable>(int.Parse(id));
    }
}
