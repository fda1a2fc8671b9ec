/// <summary>
/// COMMON_GATE is 0, so a default-initialised value reads as a common gate.
/// </summary>
public enum GateSubType
{
    COMMON_GATE = 0,     //所有常规关卡类型
    QCSF = 1,     //擂台-群雌伏
    GUILD_COPY = 2,     //王城副本
    BOSS_50001 = 3,     //BOSS关
    GATE = COMMON_GATE,     //常规关卡
}
