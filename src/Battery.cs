/*
 * Plain data shapes for a battery, its upgrade results, its skills, their costs and its
 * breakthrough gifts. BatteryData adds a few derived values: total combat power as the sum of six
 * parts, and a quality tier and a star level worked out from level in blocks of ten. It also has a
 * check for whether the next-level cost is empty.
 */
using System.Collections.Generic;

public class BatteryUpgradeData
{
    public bool IsUpgrade;
    public int CurrLevel;
    public int CurrExp;
    public int GetExp;
    public SkillConsume Consume;
    public List<ExpAddData> GetExps;
}
public class ExpAddData
{
    public int Exp;
    public int Luck;
}

public class BatteryData
{
    public int id;
    public int upropid;
    public int level;
    public int exp;
    public int totalexp;
    public int lockflag;             //0.未解锁, 1:体验解锁, 2:已解锁
    public int status;               //0:未知 1:正在使用 2:备用  3:出售
    public int BasicsCE;             //基础战力
    public int BatteryCE;            //炮台战力
    public int FairyCE;              //小精灵战力
    public int EquipmentCE;          //装备战力
    public int AmuletCE;             //法宝战力
    public int ClubSkillCE;          //俱乐部技能战力
    public string ActID;
    public int Price;
    public List<BatterySkill> bskill;    //主动技能
    public List<BatterySkill> askill;    //被动技能
    public SkillConsume consume;     //isupgrade = false 时有效，炮台下个等级升级消耗
    public List<EquipUpgradeViewData> Attrs;
    public List<RiseUpConsume> BreachConsume;

    /// <summary>
    /// Adds only the six power fields, in int arithmetic; id, level, exp and Price play no part.
    /// </summary>
    public int TotalCE()
    {
        return BasicsCE + BatteryCE + FairyCE + EquipmentCE + AmuletCE + ClubSkillCE;
    }

    /// <summary>
    /// Ceiling of level / 10, so each tier covers ten levels: level 10 gives 1, level 11 gives 2,
    /// level 20 gives 2, and level 0 gives 0.
    /// </summary>
    public int GetQuality()
    {
        return level % 10 == 0 ? (level / 10) : (level / 10 + 1);
    }

    /// <summary>
    /// Position within the tier, from 1 to 10: level 13 gives 3 and level 20 gives 10 rather than
    /// 0. Level 0 has quality 0 and so returns 0. SkillItem applies the same formula to
    /// needbatterylevel.
    /// </summary>
    internal int GetStarLevel()
    {
        if (GetQuality() == 0) return 0;
        return level % 10 == 0 ? 10 : level % 10;
    }

    /// <summary>
    /// A null consume, or one whose gold and prop costs are both zero, counts as empty, and
    /// skillLevel is ignored. SkillItem.RefreshInfo uses the same test on a skill's Consume to show
    /// the finished state.
    /// </summary>
    internal bool IsUpgradeConsumeEmpty()
    {
        return consume == null || (consume.costgold == 0 && consume.costprop == 0);
    }
}

public class BatterySkill
{
    public int id;
    public int level;               //技能等级（无效）
    public int lockflag;            //0：未解锁 1：体验解锁 2：已解锁
    public bool canupgrade;         //orange判断此参数, OK massage 无此参数
    public int needbatterylevel;    //orange判断此参数, OK massage 无此参数
    public double Aggressivity;    //技能攻击
    public SkillConsume Consume;    //升级消耗
}

public class SkillConsume
{
    public int skillLevel;     //技能等级
    public int costprop;       //消耗道具（能量晶片）
    public int costgold;       //消耗金币
}

public class RiseUpConsume
{
    public int BatterStage;         //突破阶段
    public int GiftID;              //突破礼包
    public long GiftNOD;            //礼包数量
    public string GiftName;         //礼包名称 ps:突破阶段已达最大时可做展示用，数量除保底使用
    public long LeftoverPropNumber; //剩余道具数量
}
