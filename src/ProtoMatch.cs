/*
 * Payloads for match, PK, item and reward messages, nearly all plain field holders whose
 * fixed-width strings and reserve arrays are allocated up front to their full size. The only logic
 * is CMD_GP_MatchAward.GetPrize, which turns an award into display text. It pairs each nonzero
 * amount with a label looked up through LoadTables in the game string table. CMD_GP_MatchTopOrder
 * and CMD_GP_GameServerOpenItemBoxResult nest the entry types used alongside them.
 */
using System;

public class CMD_GP_MatchJoinResult
{
    public enMatchJoinResult eResult;
}

public class CMD_GP_MatchAddHealthResult
{
    public byte cbResult;                                                   //0：不限制；1：单轮补充；2：最少补充；3：最多补充
    public uint uHP;                                                        //玩家 HP
    public uint uAddHP;                                                     //当前兑换 HP
    public long lGolden;                                                    //其他游戏的金币
    public uint uGolden;                                                    //其他游戏的金币
    /// <summary>
    /// The error text and reserve bytes start at 50 characters and 32 bytes, so both fields already
    /// have their full width.
    /// </summary>
    public string szErrorInfo = new string(new char[50]);                              //错误信息
    public byte[] cbReserver = new byte[32];
}

public class CMD_GP_BloodRoomInfo
{
    public ushort wPunishRate;
    public byte[] cbReserve = new byte[2];
}

public class CMD_GP_BloodUserInfo
{
    public ushort wUserCount;
    public long llTotalJetton;
}

public class CMD_GP_MatchRoom
{
    public uint uBase;				//单轮消耗HP
    public byte cbType;				//赛制
    public int iOutCondition;			//局间辍出条件
    public uint uPeople;				//人数上限，根据不同的赛制，上线代表不同的意义：
    public byte cbRoundCount;			//总轮数
    public byte[] cbReserve = new byte[63];			//预留
}

public class CMD_GP_MatchRound
{
    public int uHP;					//玩家剩余 HP
    public uint uBase;					//当前轮消耗 HP
    public uint uRoundCount;			//总轮数
    public uint dwUserID;				//选手 I D
    public uint lExperience;			//当前轮经验
    public byte cbOrder;				//第几名
    public byte cbRoundEnd;			//轮是否结束，0：否，1：是
    public byte[] cbReserve = new byte[26];			//预留
}

public class CMD_GP_MatchAward
{
    public uint uGold;					//当前轮产生金币
    public uint uGoldIngots;           //当前轮产生Ł
    public uint uExperience;			//当前轮产生经验
    public uint uAwardCount;			//当前轮产生道具数量
    public uint uOrder;				//赛制结束排名
    public string szAwardItemName = new string(new char[50]);		//当前游戏奖励道具名称
    /// <summary>
    /// Builds text from up to four parts, skipping zero amounts. Each part is a number followed by
    /// its label and a space, and the final space is cut off. Example: uGold 100 and uExperience
    /// 20, with the rest zero, give 100, the gold label, a space, then 20 and the experience label.
    /// When every amount is zero the result is an empty string.
    /// </summary>
    public string GetPrize()
    {
        string retStr = string.Empty;
        if (uGold > 0) retStr += uGold+LoadTables.GetInstance().GetValue<Game_StringTable>(28).msg+" ";
        if (uGoldIngots > 0) retStr += uGoldIngots+LoadTables.GetInstance().GetValue<Game_StringTable>(29).msg + " ";
        if (uExperience > 0) retStr += uExperience + LoadTables.GetInstance().GetValue<Game_StringTable>(149).msg+ " ";
        // The item count is joined directly to the item name, with no table label and no space
        // between them.
        if (uAwardCount > 0) retStr += uAwardCount+ szAwardItemName + " ";
        // Trims only when something was appended, so Substring never gets a negative length.
        if (retStr.Length > 0) return retStr.Substring(0, retStr.Length-1);
        return retStr;
    }
}

public class CMD_GP_MatchPromote
{
}

public class CMD_GP_MATCH_FINAL
{
}
public class CMD_GP_MATCH_FINISH
{
}

public class CMD_GP_MatchTopOrder
{
    public bool bInitial;
    public bool bEnd;
    public ushort wCount;

    /// <summary>
    /// Per-player entry of the top-order list, holding HP, user ID, rank order and a 32-character
    /// name.
    /// </summary>
    public class tag_UserInfo
    {
        public int uHP;
        public uint dwUserID;
        public ushort uOrder;
        public String szNickName = new String(new char[32]);
    }
}

public class CMD_GP_PKAddJetton
{
    public long dwAddTo;			//加注选项
    public byte cbNiuniuTrust;		//进入牛牛托管
    public String szReserve = new string(new char[15]);		//预留字段
}


public class CMD_GP_PKAddJettonNotify
{
    public long dwAddTo;				//玩家索引
    public long dwTakeGold;			//当前携带
    public long dwIncJetton;			//添加数目
    public String szReserve = new string(new char[16]);		//预留字段
}

public class CMD_GP_QueryUserLucky
{
    public byte cbResult; // 请求(-1)  成功(-2)  失败(-3)
    public ushort wUserCount;	//添加数目
}

public class CMD_GP_AwardItem
{
    public uint dwItemID;		//	获奖道具ID
    public int dwNumber;		//	获得道具数量
    public ushort wChairID;		//	获奖玩家椅子号
    /// <summary>
    /// The item name is preallocated to 48 characters, unlike the 50 used by the item-box messages
    /// below.
    /// </summary>
    public String szItemName = new string(new char[48]);	//	道具名字
}

public class CMD_GP_EnbaleOpenItemBox
{
    public uint dwUserID;				//用户ID
    public uint dwItemID;				// 获奖道具ID
    public String szItemName = new string(new char[50]);	//道具名字
}

public class CMD_GP_GameServerOpenItemBoxResult
{

    public uint dwUserID;				//用户ID
    public int iReturnValue;			//返回值0、未开启 1、开启成功 2、开启超上限 3、开启失败
    public struct AnonymousStruct2                    //result;3:开启超上限
    {
        public class AnonymousClass3
        {
            public uint dwItemID;			//道具ID
            public uint dwNumber;            //获得数量
            public String szItemName = new string(new char[50]);	//道具名字
        }
    };
    public AnonymousStruct2 Result = default(AnonymousStruct2);
}
public class CMD_GP_GathersEndNotify
{
    public ushort wKindID;
    public uint dwInviteCode;
}

public class CMD_CS_AwardPoolTaskResult
{
    public uint dwTaskID;
}

public class CMD_GP_MatchStatus
{
    public int uCurrentHP;	//< 玩家当前 HP
    public ushort wTopOrder;
    public ushort wPlayerCount;
    public ushort wPlayingTableCount;
    public ushort wTableOrder;
}
