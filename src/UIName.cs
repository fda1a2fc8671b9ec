/// <summary>
/// The names the match screens are opened and closed by.
/// </summary>
public class UIName
{
    /// <summary>
    /// Each value spells its own constant's name exactly, so code that passes the literal string
    /// instead of the constant reaches the same screen, and renaming a constant leaves that string
    /// unchanged.
    /// </summary>
    public const string DailyMatchPanel = "DailyMatchPanel";
    public const string DailyMatchRule = "DailyMatchRule";
    public const string DailyMatchJinbiHelpUI = "DailyMatchJinbiHelpUI";
    public const string DailyMatchYuanbaoHelpUI = "DailyMatchYuanbaoHelpUI";
    public const string EndMatchResultPanel = "EndMatchResultPanel";
    public const string ExitMatchResultPanel = "ExitMatchResultPanel";
    public const string FishingBattleUI = "FishingBattleUI";
    public const string MatchRankPanel = "MatchRankPanel";
    public const string SelectBattery = "SelectBattery";
}
