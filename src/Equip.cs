/*
 * Plain data shapes for equipment: owned lists, per-item details, current, next and extra
 * attribute views, and a combat-power breakdown. EquipUpgradeViewData entries also appear in
 * BatteryData.Attrs. The only logic is EquipFightData.TotalCE.
 */
using System.Collections.Generic;

#region Equip

public class EquipListData
{
    public int use;
    public List<EquipData> List;
}

public class EquipDetailsData
{
    public int Hurt;
    public int Levels;              //装备等级
    public int StarLevel;
    public int ConsumeID;           //道具表id
    public int Consume;
    public int SumConsume;          //已投入道具
    public int Quality;             //装备品阶
    public int ISUSE;               //当前穿戴炮台
    public EquipUpgradeView Attr;//装备基础属性
}

/// <summary>
/// Each of the three lists holds key and number entries; MinNumber and MaxNumber give the bounds of
/// one strengthening step.
/// </summary>
public class EquipUpgradeView            //通过装备列表和装备穿戴返回属性列表
{
    public List<EquipUpgradeViewData> ThisAttr;        //当前属性
    public List<EquipUpgradeViewData> NextAttr;        //标准强化一次属性
    public List<EquipUpgradeViewData> AdditionalAttr;  //额外属性
}
public class EquipUpgradeViewData
{
    public string EKey;        //属性
    public long ENumber;    //数值
    public int MinNumber;   //强化区间
    public int MaxNumber;   //强化上限
}

public class EquipFightData
{
    public long FCUser;             //用户基础战力
    public long FCBattery;          //炮台基础战力
    public long FairyHurt;          //小精灵战力
    public long EquipmentCE;          //装备战力
    public long AmuletCE;             //法宝战力
    public long ClubSkillCE;
    /// <summary>
    /// Sums all six parts as long. This includes ClubSkillCE, which has no comment, so the total
    /// matches BatteryData.TotalCE in makeup but not in width.
    /// </summary>
    public long TotalCE()
    {
        return FCUser + FCBattery + FairyHurt + EquipmentCE + AmuletCE + ClubSkillCE;
    }
}

public class EquipmentListInfo
{
    public List<EquipmentListData> EquipmentList;
}

public class EquipmentListData
{
    public int UserEid;             //玩家拥有装备Eid
    public int EquipmentId;         //装备Id
    public int FortId;              //炮台Id          
    public int EquipmentGrade;      //装备等级
    public int Levels;              //总投入级别
    public int LevelsWear;          //穿戴投入级别
    /// <summary>
    /// Only 0 and 1 are given a meaning here.
    /// </summary>
    public int Exclusive;           //0 否 1 是 署名装备
    public int Status;              //0:未知 1:正在使用 2:备用  3:出售
    public string Soket1;
    public string Soket2;
    public string Soket3;
}
#endregion
