/// <summary>
/// 炮台（葫芦娃）外观表：每个炮台每个品质（0 到 4）一行，给出模型、材质球和展示/普通动画控制器。
/// </summary>
public struct CannonMaterialTable
{
    public int ID;
    public int cannonID;
    public int quality;
    public string HlwModel;
    public string MaterialBall;
    public string DzModel;
    public string PtModel;
    /// <summary>
    /// 擂台战斗里的动画控制器
    /// </summary>
    public string Controller;
}
