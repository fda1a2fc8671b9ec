using System.Collections.Generic;

/// <summary>
/// Server record of a talisman the player owns; Id is the player's own copy and AmuletID is the
/// table row.
/// </summary>
public class TalismanData
{
    public int Id;                  //玩家法宝Id
    public int AmuletID;            //法宝Id
    public string AmuletName;       //法宝名称
    public int Level;               //法宝等级
    public int Quality;             //法宝品阶
    public int StarLevel;           //法宝星级
    public int LevelsRequest;       //法宝等级限制
    /// <summary>
    /// Kept as a string, not a number, even though the comment lists numeric codes.
    /// </summary>
    public string RoleRequest;      //角色限制 0不限 枪客1战士2法师 先枪客3战士4法师 (0 = 无限制)    
    public int AmuletCE;            //法宝战力
    public int Attack;              //法宝伤害
    public int YuanSoulId;          //元魂ID (0 = 未装备)
    public List<MaterialData> MaterialList;//材料列表
}
/// <summary>
/// Attribute values for one weapon from one source; the detail popup adds up a list of these.
/// </summary>
public class PropertyData
{
    public int Bid;//炮台ID
    public int Type;//属性类型
    public double HP;//生命 +
    public double PA;//攻击力 +
    public double PD;//防御力 +
    public double MA;//魔法 +
    public double MD;//魔法防御力 +
    public double RT;//射速 +绝
    public double RC;//暴击 +  
    public double RCS;//暴击伤害 +
    public double RHS;//击杀回复 +
    public double A_HP;//生命 +
    public double D_CD;//冷却 +
    public double A_PAA;//物理攻击加 %
    public double A_PAD;//物理减伤 %
    public double A_MAA;//魔法攻击加 %
    public double A_MAD;//魔法减伤 %  
    public double A_CR;//暴击几率 +
    public double A_IB;//无敌
}
