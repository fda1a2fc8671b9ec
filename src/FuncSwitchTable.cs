/// <summary>
/// Gives each switchable feature a fixed integer from 1 to 22, with no member at zero.
/// </summary>
public enum FuncSwitch
{
    VIP = 1,
    BAG = 2,
    ACHIEVEMENT = 3,
    GUILD = 4,
    SIGN = 5,
    RANK = 6,
    FRIEND = 7,
    SET = 8,
    SEVENDAYSIGN = 9,
    FIRSTPAY = 10,
    ACTIVITY = 11,
    LOTTERY = 12,
    SHOP = 13,
    MAIL = 14,
    TASK = 15,
    CHAPTER = 16,
    MATCH = 17,
    CLASSIC = 18,
    TRAIN = 19,
    CONTEST_RING = 20,
    EQUIPMENT = 21,
    DICE = 22,
}

/// <summary>
/// Holds Id and Switch as plain ints, so neither is checked against the enum.
/// </summary>
public struct FuncSwitchTable
{
    public int Id;
    public int Switch;
}
