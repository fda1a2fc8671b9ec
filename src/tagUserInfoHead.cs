/// <summary>
/// 房间里一个用户的头信息：头像、用户 I D、桌子和椅子、状态和积分，按此顺序读取
/// </summary>
public struct tagUserInfoHead
{
    public ushort FaceID; //头象索引
    public uint UserID; //用户 I D
    public uint GameID; //游戏 I D
    public byte Gender;	//< 用户性别
    public ushort TableID;	//< 桌子号码
    public ushort ChairID;	//< 椅子号码
    public byte UserStatus;//用户状态
    public tagUserScore UserScoreInfo; //用户积分

    public static tagUserInfoHead FromByteBuffer(ByteBuffer buffer)
    {
        tagUserInfoHead head = new tagUserInfoHead();
        // Reads 16 bytes (2+4+4+1+2+2+1) in wire order, then 8 for the score, 24 in all;
        // reordering shifts every later field.
        head.FaceID = buffer.readUInt16();
        head.UserID = buffer.readUInt32();
        head.GameID = buffer.readUInt32();
        head.Gender = buffer.readUInt8();
        head.TableID = buffer.readUInt16();
        head.ChairID = buffer.readUInt16();
        head.UserStatus = buffer.readUInt8();
        head.UserScoreInfo = tagUserScore.FromByteBuffer(buffer);
        return head;
    }
}
