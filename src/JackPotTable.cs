/// <summary>
/// Holds one jackpot row: id, type, reward id, number and Per as text.
/// </summary>
public struct JackPotTable
{
    public int Id;
    public int Type;
    public int RewardId;
    public int Number;
    public string Per;
}
