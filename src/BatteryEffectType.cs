/// <summary>
/// 炮台特效的种类
/// </summary>
public enum BatteryEffectType
{
    CANNON_LVL = 0,    //炮台等级特效
    SKILL = 1,         //技能特效
}
