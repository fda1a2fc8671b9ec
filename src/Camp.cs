/// <summary>
/// 战斗阵营：左边己方，右边敌方
/// </summary>
public enum Camp
{
    Friend,
    Elemy,
}
