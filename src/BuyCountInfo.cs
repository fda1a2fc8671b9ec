using System;
using FairyGUI;

/// <summary>
/// What BuyNumTipsUI asks: the text, the money (a SysShopData.MoneyType), the price of one, the
/// most that may be bought, and what runs on a new count and on confirm. Without
/// countChangeCallback the total shown is price × count.
/// </summary>
public class BuyCountInfo
{
    public string tips;
    public int moneyType;
    public int price;
    public int maxCount;
    public Action<int> confirmCallback;
    public Action<GTextField, int> countChangeCallback;
}
