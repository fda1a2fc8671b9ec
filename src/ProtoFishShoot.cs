/*
 * Message payloads for a game room protocol: logon requests, and the user, table, chat, rule and
 * match notices exchanged with the server. Most classes only hold fields, and their fixed-width
 * strings and arrays are allocated up front so each field already has its full width. A few
 * classes fill themselves through FromByteBuffer, reading one value after another from a shared
 * ByteBuffer, so those reads must stay in their current order. Parts of a message can be handed to
 * helpers such as tagUserInfoHead, tagUserScore and PropBase.ReadPropList on the same buffer.
 */
using System;
using System.Collections.Generic;

#region SendProto
public class CMD_GR_LogonByAccounts
{
    public uint dwPlazaVersion;
    public uint dwProcessVersion;
    /// <summary>
    /// new string(new char[32]) gives a string of 32 NUL characters, so the account field starts at
    /// that width rather than empty; the password below is sized 33 the same way.
    /// </summary>
    public string szAccounts = new string(new char[32]);
    public string szPassWord = new string(new char[33]);
}
public class CMD_GR_LogonByUserID
{
    public uint dwPlazaVersion;
    public uint dwProcessVersion;
    public uint dwUserID;
    public long lTakeGold;//锁定金币
    public byte cbAnonymous;
    public ushort wStationID;//渠道号
    public byte cbNetType;//接入类型，见于enNetType
    public int cannonNum;//携带炮数量
    public int lpGroupId;    //等级分组 对应propertyConst
    public byte cbFreeType;    //免费类型

    /// <summary>
    /// These byte arrays have fixed lengths of 33, 4, 4 and 16 elements, so each field keeps its
    /// size whatever is written into it.
    /// </summary>
    public byte[] szPassWord = new byte[33];
    public int[] cannonVec = new int[4];//携带的炮倍vector
    public byte[] szReserve = new byte[4];
    public byte[] szToken = new byte[16];
    /// <summary>
    /// Records how many cannons are carried and copies them into the four-slot cannonVec. A null
    /// array throws at Length, and more than four entries make Array.Copy throw because the
    /// destination is too short. Example: {10, 50} gives cannonNum 2 and cannonVec {10, 50, 0, 0}
    /// on a new object; slots past cannonNum keep whatever they held before.
    /// </summary>
    public void SetFightCannos(int[] fightCannos)
    {
        cannonNum = fightCannos.Length;
        Array.Copy(fightCannos, cannonVec, cannonNum);
    }
}

public class CMD_GR_LogonByToken
{
    public uint dwPlazaVersion;
    public uint dwProcessVersion;
    public uint dwUserID;
    public long lServerTime;
    public long lTakeGold;
    public byte cbFreeType;
    public ushort wStationID;
    public byte cbNetType;
    /// <summary>
    /// The 16-byte token array and the 28-character reserve string are preallocated the same way as
    /// in the user-ID logon.
    /// </summary>
    public byte[] szToken = new byte[16];
    public string szReserve = new string(new char[28]);


}
#endregion

#region RecvProto
public class CMD_GR_LogonSuccess
{
    public uint dwUserID;
}

public class CMD_GR_LogonError
{
    public int lErrorCode;
    public string szErrorDescribe = new string(new char[128]);
}

public class CMD_GR_LogonFinish
{

}

public class CMD_GR_MemberOrder
{
    public uint dwUserID;
    public byte cbMemberOrder;
}

public class CMD_GR_UserRight
{
    public uint dwUserID;
    public uint dwUserRight;
}

public class MDM_GR_USER_SUB_GR_USER_COME
{
    public tagUserInfoHead UserInfoHead;
    public IEnumerable<PropBase> Props;

    /// <summary>
    /// Reads the user header first and then the property list from the same buffer. The list begins
    /// where the header ends, so swapping the two calls would misread both.
    /// </summary>
    public void FromByteBuffer(ByteBuffer buffer)
    {
        UserInfoHead = tagUserInfoHead.FromByteBuffer(buffer);
        Props = PropBase.ReadPropList(buffer);
    }
}



public class CMD_GR_UserStatus
{
    public uint dwUserID;
    public ushort wTableID;
    public ushort wChairID;
    public byte cbUserStatus;


}

public class CMD_GR_UserScore
{
    public int lLoveliness;
    public uint dwUserID;
    public tagUserScore UserScore;

    /// <summary>
    /// Wire order is loveliness, user ID, then the score block that tagUserScore reads from the
    /// bytes that follow.
    /// </summary>
    public void FromByteBuffer(ByteBuffer buffer)
    {
        lLoveliness = buffer.readInt32();
        dwUserID = buffer.readUInt32();
        UserScore = tagUserScore.FromByteBuffer(buffer);
    }
}

public class CMD_GR_USER_COME_MATCH
{
    public tagUserInfoHeadMatch UserInfoHead;
    public IEnumerable<PropBase> Props { get; set; }

    public void FromByteBuffer(ByteBuffer buffer)
    {
        // Same pattern as the ordinary user-come notice, but it uses the match header layout
        // defined below.
        UserInfoHead = tagUserInfoHeadMatch.FromByteBuffer(buffer);
        Props = PropBase.ReadPropList(buffer);
    }
}

public struct tagUserInfoHeadMatch
{
    public ushort FaceID; //头象索引
    public uint UserID; //用户 I D
    public uint GameID; //游戏 I D
    public byte Gender;	//< 用户性别
    public ushort TableID;	//< 桌子号码
    public ushort ChairID;	//< 椅子号码
    public byte UserStatus;//用户状态

    public long Score;

    public int Experience;         //经验值

    /// <summary>
    /// Fills the fields in wire order: face, user ID, game ID, gender, table, chair, status, score,
    /// experience. Because this is a struct, the caller receives a copy of the filled value.
    /// </summary>
    public tagUserInfoHeadMatch ReadBuffer(ByteBuffer buffer)
    {
        FaceID = buffer.readUInt16();
        UserID = buffer.readUInt32();
        GameID = buffer.readUInt32();
        Gender = buffer.readUInt8();
        TableID = buffer.readUInt16();
        ChairID = buffer.readUInt16();
        this.UserStatus = buffer.readUInt8();
        Score = buffer.readInt64();
        Experience = buffer.readInt32();

        return this;
    }

    /// <summary>
    /// Starts from a default struct so that every field has been written by ReadBuffer before the
    /// value is returned.
    /// </summary>
    public static tagUserInfoHeadMatch FromByteBuffer(ByteBuffer t)
    {
        tagUserInfoHeadMatch tagUserInfoHeadMatch = new tagUserInfoHeadMatch();
        return tagUserInfoHeadMatch.ReadBuffer(t);
    }
}

public class CMD_GR_UserDataStat
{
    public uint dwUserID;
}

public class CMD_GR_UserSitReq
{
    public ushort wTableID;
    public ushort wChairID;
    public byte cbPassLen;
    public String szTablePass = new String(new char[33]);
}

public class CMD_GR_UserInviteReq
{
    public ushort wTableID;
    public uint dwUserID;
}

public class CMD_GR_SitFailed
{
    public String szFailedDescribe = new String(new char[256]);
}

public class CMD_GR_UserChat
{
    //聊天属性
    public ushort wChatLength;
    public uint crFontColor;
    public uint dwSendUserID;
    public uint dwTargetUserID;
    public String szChatMessage = new String(new char[128]);
}

public class CMD_GR_UserRule
{
    public bool bPassword;
    public bool bLimitWin;
    public bool bLimitFlee;
    public bool bLimitScore;
    public bool bCheckSameIP;
    public ushort wWinRate;
    public ushort wFleeRate;
    public int lGameBase;
    public int lLessScore;
    public long lMaxScore;
    public String szPassword = new String(new char[33]);
}

public class CMD_GR_UserInvite
{
    //请求信息
    public ushort wTableID;	//桌子号码
    public uint dwUserID;	//用户属性
}


public class CMD_GR_UserMatchHP
{
    public int nHP;
    public uint dwUserID;
}



public class CMD_GR_ServerInfo
{
    //房间属性
    public ushort wKindID;		//模块标识
    public ushort wTableCount;	//桌子目
    public ushort wChairCount;	//椅子目
    public uint dwVideoAddr;	//视频地址
    public ushort wGameGenre;		//游戏类型    
    public byte cbHideUserInfo;
}

public class CMD_GR_ScoreInfo
{
    public ushort wDescribeCount;				//描述目
    public UInt16[] wDataDescribe = new UInt16[16];	//成绩描述
}

public class tagOrderItem
{
    public long lScore;
    public UInt16[] wOrderDescribe = new UInt16[16];
}

public class CMD_GR_OrderInfo
{
    public UInt16 wOrderCount; //排列定义
}

public class tagColumnItem
{
    public UInt16 wColumnWidth; //列表宽度
    public UInt16 wDataDescribe;  //字段类型
    public String szColumnName = new String(new char[16]); //列表名字
}
public class CMD_GR_ColumnInfo
{
    public UInt16 wColumnCount; //列表目
};
public class tagTableStatus
{
    //定义信息
    public UInt16 wTableID; //桌子号码
    public byte bTableLock; //锁定标志
    public byte bPlayStatus; //游戏标志
    public bool bLimitScore;                           //分数限制
    public bool bCheckSameIP;                          //效验地址
    public int lGameBase;                            //游戏底分
    public int lLessScore;                           //最低积分
};

public class CMD_GR_TableInfo
{
    public UInt16 wTableCount;
}
public class CMD_GR_TableStatus
{
    public UInt16 wTableID;								//桌子号码
    public byte bTableLock;							    //锁定标志
    public byte bPlayStatus;							//游戏标志
    public bool bLimitScore;                           //分数限制
    public bool bCheckSameIP;                          //效验地址
    public int lGameBase;                            //游戏底分
    public int lLessScore;                           //最低积分
};

public class CMD_GR_SendWarning
{
    public UInt16 wChatLength;
    public uint dwTargetUserID;
    public String szWarningMessage = new String(new char[128]);
}

public class CMD_GR_SendMessage
{
    //系统消息
    public byte cbGame;
    public byte cbRoom;
    public UInt16 wChatLength;
    public String szSystemMessage = new String(new char[128]);
}

public class CMD_GR_LookUserIP
{
    public uint dwTargetUserID;
}

public class CMD_GR_KillUser
{
    public uint dwTargetUserID;
}

public class CMD_GR_LimitAccounts
{
    public uint dwTargetUserID;
}

public class CMD_GR_SetUserRight
{
    public uint dwTargetUserID;
    public byte cbGameRight;
    public byte cbAccountsRight;
    public byte cbLimitRoomChat;
    public byte cbLimitGameChat;
    public byte cbLimitPlayGame;
    public byte cbLimitSendWisper;
    public byte cbLimitLookonGame;
}

public class CMD_GR_OptionServer
{
    public byte cbOptionFlags;
    public byte cbOptionValue;
}

public class CMD_GR_Message
{
    public UInt16 wMessageType;
    public int position;
    public UInt16 wMessageLength;
    /// <summary>
    /// The 1024-character placeholder is replaced by the decoded text when FromByteBuffer runs.
    /// </summary>
    public String szContent = new string(new char[1024]);

    /// <summary>
    /// Reads type, position and text length, then decodes wMessageLength bytes of text starting at
    /// the current read position. ParseBytes receives the raw array and a copy of rpos, so the loop
    /// reads and discards the same number of bytes to move past the text. Example: a length of 40
    /// moves rpos 40 bytes further, to whatever follows the message.
    /// </summary>
    public void FromByteBuffer(ByteBuffer t)
    {
        wMessageType = t.readUInt16();
        position = t.readInt32();
        wMessageLength = t.readUInt16();
        szContent = ProtoManager.ParseBytes(wMessageLength, t.data, t.rpos);
        for (int i = 0; i < wMessageLength; i++)
        {
            t.readInt8();
        }
    }
}


public class tagOnLineCountInfo
{
    public UInt16 wKindID;
    public uint dwOnLineCount;
}

public class MDM_GP_MATCH_SUB_GP_CLIENT_READY
{
}
public class MDM_GP_MATCH_SUB_GP_MATCH_ABORT
{

}
public class MDM_GP_MATCH_SUB_GP_MATCH_ABORT_RESULT
{

}
public class CMD_GP_ServiceCharge
{
    public int lCharge;			//服务费
}
public class CMD_GP_PKRoomInfo
{
    public uint uBase;				//单轮消耗HP
    public uint uMaxRoundCount;			//最大轮数
    public uint uMaxAwardRound;			//获奖轮数
    public uint dwExchangeRate;		//HP 与 Gold(QYD)兑换比率
    public uint uPlayUser;				//胜负方人数限制, 0：无限制；N：每轮胜负方人数 N
    public int iOutCondition;			//局间辍出条件
    public uint uAwardItemNumber;		//局间奖励道具
    public uint dwRestTime;            //休息时间
    public uint dwInitHP;              //初始血量
    public string szAwardItemName = new string(new char[50]);		//当前游戏奖励道具名称
    public byte[] cbReserve = new byte[46];			//预留
}

public class CMD_GP_PKRoundInfo
{
    public long uHP;					//玩家剩余 HP
    public uint uBase;					//当前轮消耗 HP
    public uint uRoundCount;			//总轮数
    public uint uCurrentRound;			//当前第几轮
    public uint lExperience;			//当前轮产生经验
    public uint dwUserID;				//选手I D
    public byte[] cbReserve = new byte[104];			//预留
};

public class CMD_WriteUserScore
{
    public uint dwUserID;
    public ushort wCharID;
    public long lScore;
    public long lRevenue;
}

public class CMD_QueryUserObject
{
    public uint dwUserID;
    /// <summary>
    /// Holds an untyped object reference rather than wire data; no buffer reading or writing is
    /// shown for it.
    /// </summary>
    public object lpIServerUserItem;
}

public class CMD_RecordMatchDetailReserve
{
    public ushort wChairUserCount;
}

/// <summary>
/// Seven 16-bit header fields with no reader or writer of their own in this code.
/// </summary>
public class CMD_RecordMatchDetailFollow
{
    public ushort wMagic;
    public ushort wVersion;
    public ushort wKindId;
    public ushort wGroupID;
    public ushort wServerID;
    public ushort wTableID;
    public ushort wAppendData;
}
#endregion
