/*
 * Field-only data classes: EmBattleData groups two matrix strings with a list of PvpWaInfo battery
 * entries.
 */
using System.Collections.Generic;

/// <summary>
/// 竞技场武器信息
/// </summary>
public class PvpWaInfo
{
    public int BatteryID;
    public bool IsOwn;
    public int Distance;
    public int CE;
    public int CurrLevel;
    public int CurrentHP;
    public int TotalHP;
}

public class EmBattleData
{
    public string OwnMatrix;
    public string DefaultMatrix;
    public List<PvpWaInfo> BatteryInfo;
}
