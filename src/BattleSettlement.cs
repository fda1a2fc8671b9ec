/// <summary>
/// 战斗结算的状态：每日赛进场和当前的叶子数（-1 为还没收到），是否必须退出
/// </summary>
public class BattleSettlement
{
    /// <summary>
    /// These are static, so the values are shared and persist between battles.
    /// </summary>
    public static int enterLeafNum = -1;
    public static int currentLeafNum = -1;
    public static bool isMustExit;
}
