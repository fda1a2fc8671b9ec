/// <summary>
/// 比武场推送的属性更新类型（CMD_GP_UserAttrUpdate.attrType_Enum）
/// </summary>
public enum UpdateAttrType : uint
{
    //体力：llValue 低8位十进制是当前体力，其上是恢复时间
    VitReckoner = 30,
}
