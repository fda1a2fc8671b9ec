/// <summary>
/// 用户属性更新类型（CMD_GP_UserAttrUpdate.attrType_Enum）。8 与红包货币类型 8（贡献）相同。
/// </summary>
public enum SC_AttributeUpdateCode
{
    SCAUC_GuildCURRENCY = 8,    //行会货币（激娱币）
}
