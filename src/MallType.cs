/// <summary>
/// 商城类型，与 MallTypeTable.Type 和商品列表的类型一致
/// </summary>
public enum MallType
{
    //比赛积分商城
    Rank = 7,
    //竞技积分商城
    Arena = 8,
}
