/// <summary>
/// WechatPay is 0, so it is the default.
/// </summary>
public enum PayFunction
{
    WechatPay, // 微信支付
    AliPay, // 支付宝
    SDKPay // SDK支付
}

/// <summary>
/// Explicit values 0 to 9 with None = 0 as the default; keep existing numbers when adding members.
/// </summary>
public enum PayType
{
    None = 0,
    //商城购买
    Shop = 1,
    //每日礼包
    DailyGiftBag = 2, 
    //月卡
    MonthlyCard = 3,
    //首充礼包
    FirstPay = 4,
    //VIP礼包
    Vip = 5,
    //累充礼包
    AccumulatedPay = 6,
    //欢天喜地大礼包
    LuckyGiftBag = 7,
    //签到礼包
    PaySign = 8,
    //解锁电池
    UnlockBattery = 9
    
}


public struct PayTypeChange
{
    public PayType type;
}
