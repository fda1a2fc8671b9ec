/// <summary>
/// 红点掩码：每项是 MainUI.GetRedMsg 的 16 位字符串里的位置（0 为最高位）。
/// </summary>
public enum Marsk
{
    /// <summary>
    /// Each value is a character position, not a bit value: MAIL is the first character of the
    /// string.
    /// </summary>
    MAIL = 0,               //邮件
    GIFT_SEVENDAYLIVE = 1,  //七日签到
    GIFI_FIRSTPAY = 2,      //首充
    GIFT_LOTTERY = 3,       //幸运抽奖
    GUILD = 4,              //公会
    PACK = 5,               //背包
    Mission = 6,            //成就
    Mission7 = 7,           //任务
    GIFT_RWLOGIN = 8,       //活动
    FUMO = 9,               //装备
    TOP = 10,               //排行榜
    VIP = 11,               //VIP
    Shop = 12,              //商店
    FRIEND = 13,            //好友
}
