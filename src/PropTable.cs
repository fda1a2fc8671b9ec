using System.Collections.Generic;

/// <summary>
/// One item of the item table: its name, picture and description.
/// </summary>
public struct PropTable
{
    public int PropID;
    public string PropName;
    public string Pic;
    public string Description;
    /// <summary>
    /// 品质，0 为无品质
    /// </summary>
    public int Quality;
    /// <summary>
    /// 背包中所在的页签，1 至 3 对应前三个页签
    /// </summary>
    public int BelongTab;
    /// <summary>
    /// 出售给系统的单价
    /// </summary>
    public int Sell;
    /// <summary>
    /// 获取途径（ModularTypeTable 的模块）
    /// </summary>
    public List<int> GetChannel;
    /// <summary>
    /// 道具类型（PropType）
    /// </summary>
    public int TypeID;
    /// <summary>
    /// BOSS宝箱上的特效名，没有为空
    /// </summary>
    public string boxEffectName;

    /// <summary>
    /// 按品质的格子底框，0 为普通格子
    /// </summary>
    public string itemBgUrl()
    {
        return Quality == 0 ? "ui://BagPackage/bb_gezi2" : string.Format("ui://BagPackage/pz_box{0}", Quality);
    }
}
