/// <summary>
/// 用户属性更新类型（CMD_GP_UserAttrUpdate.attrType_Enum）。
/// </summary>
public enum LedgerAttrType : uint
{
    GAME_GOLD = 1,                      //金币
    GOLD_INGOTS = 2,                    //元宝
    FACE_ID = 3,                        //头像
    NICKNAME = 4,                       //昵称
    GAME_JH = 5,                        //双修灵丹
    GAME_TS = 6,                        //技能书
    GAME_DN = 7,                        //抽奖次数
    /// <summary>
    /// Values are the server's attrType numbers, so the gap between 7 and 24 must stay as it is.
    /// </summary>
    USER_VIP_GIFT_PACK_GOT_COUNT = 24,  //奖券（叶子）数
}
