/// <summary>
/// 渔场配置：房间组的背景、背景音乐和闯关出鱼的循环时间
/// </summary>
public struct FishConfigTable
{
    /// <summary>
    /// The room group whose background and music this row sets.
    /// </summary>
    public int GroupID;
    public string Pic1;
    public string Pic2;
    public string Pic3;
    public string BackgroundMusic;
    /// <summary>闯关出鱼的循环时间（秒）</summary>
    public int gateBuildFishLoopTime;
}
