/// <summary>
/// The activity menu's kinds (ActivityData's menu Type) whose tab shows a red point.
/// </summary>
public enum RedDotType
{
    Accumulate = 1,
    DailyGift = 3,
    PaySign = 4,
    MonthlyCard = 5,
}
