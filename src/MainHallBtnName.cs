/// <summary>
/// 大厅里可直达的入口，值是 ModularTypeTable 的 ChannelId（UIUtility.Go）。
/// </summary>
public enum MainHallBtnName
{
    WaterJar = 26,  //葫芦水
}
