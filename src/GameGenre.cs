/// <summary>
/// Values are sparse (2, 4, 5, 9) and kept explicit; no member maps to 0, 1, 3 or 6 to 8.
/// </summary>
public enum GameGenre
{
    GOLD = 2,         //金币场
    QUICKMATCH = 4,         //快速赛
    DAILYMATCH = 5,         //每日赛
    GATE = 9,         //关卡
}
