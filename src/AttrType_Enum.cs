/// <summary>
/// 积分类属性更新类型（CMD_GP_UserAttrUpdate.attrType_Enum）
/// </summary>
public enum AttrType_Enum : uint
{
    //比武积分
    eAttrType_ChampionPts = 31,
    //擂台功勋
    eAttrType_GongXun = 32,
}
