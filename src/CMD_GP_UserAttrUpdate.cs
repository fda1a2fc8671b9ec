/// <summary>
/// 用户属性更新（大厅推送）：attrType_Enum 是更新的属性（LedgerAttrType），llValue 是它的新值。
/// The Get methods give the player's amount after this update and keep MainUI.LoginMsg current.
/// </summary>
public class CMD_GP_UserAttrUpdate
{
    /// <summary>
    /// Compared against the numeric value of a LedgerAttrType; only the matching Get method takes
    /// llValue.
    /// </summary>
    public uint attrType_Enum;
    public long llValue;

    public long GetGameGold()
    {
        return Get(LedgerAttrType.GAME_GOLD, ref MainUI.LoginMsg.lGameGold);
    }

    public long GetGoldIngots()
    {
        return Get(LedgerAttrType.GOLD_INGOTS, ref MainUI.LoginMsg.lGoldIngots);
    }

    public long GetGameJH()
    {
        return Get(LedgerAttrType.GAME_JH, ref MainUI.LoginMsg.lGameJH);
    }

    public long GetGameTS()
    {
        return Get(LedgerAttrType.GAME_TS, ref MainUI.LoginMsg.lGameTS);
    }

    public long GetGameDN()
    {
        return Get(LedgerAttrType.GAME_DN, ref MainUI.LoginMsg.lGameDN);
    }

    /// <summary>
    /// Writes llValue into the referenced MainUI.LoginMsg field only when attrType_Enum equals
    /// type, then returns that field; otherwise the cached total comes back unchanged. Example: a
    /// GAME_GOLD update of 500 makes GetGameGold set and return 500, while GetGoldIngots returns
    /// the old ingot count.
    /// </summary>
    private long Get(LedgerAttrType type, ref long total)
    {
        if (attrType_Enum == (uint)type)
        {
            total = llValue;
        }
        return total;
    }
}
