/// <summary>
/// 游戏场景：每个座位的炮台、炮倍、金币和能量
/// </summary>
public class CMD_S_GameStatus
{
    /// <summary>按座位（uniqueChairID）排列</summary>
    public int[] gun_value;
    /// <summary>
    /// Same seat order as gun_value; all four per-seat arrays get chairCount entries.
    /// </summary>
    public long[] body_money;
    public uint[] initialEnergy;
    public uint[] maxEnergy;
    /// <summary>按座位和炮台排行</summary>
    public GameStatusInfo[] gameStatusInfo;
    /// <summary>自己的技能道具和数量</summary>
    public tagPlayerPropInfo[] propInfo = new tagPlayerPropInfo[0];

    /// <summary>
    /// 座位数、每个座位的炮台数，然后每个座位的炮倍、金币、能量，再按座位和炮台排行的炮台，最后是自己的道具数和道具
    /// </summary>
    public void FromByteBuffer(ByteBuffer t)
    {
        int chairCount = t.readInt32();
        int cannonCount = t.readInt32();
        // Negative counts, and a table of chairCount * cannonCount entries larger than the unread
        // byte count, are refused before any array is allocated.
        if (chairCount < 0 || cannonCount < 0 || chairCount * cannonCount > t.data.Length - t.rpos)
            throw new System.ArgumentOutOfRangeException("chairCount");
        gun_value = new int[chairCount];
        body_money = new long[chairCount];
        initialEnergy = new uint[chairCount];
        maxEnergy = new uint[chairCount];
        for (int i = 0; i < chairCount; i++)
        {
            gun_value[i] = t.readInt32();
            body_money[i] = t.readInt64();
            initialEnergy[i] = t.readUInt32();
            maxEnergy[i] = t.readUInt32();
        }
        // Seat-major layout, entry seat * cannonCount + cannon: with 4 seats and 3 cannons, seat 1
        // cannon 2 is index 5.
        gameStatusInfo = new GameStatusInfo[chairCount * cannonCount];
        for (int i = 0; i < gameStatusInfo.Length; i++)
        {
            gameStatusInfo[i].CannonID = t.readUInt32();
            gameStatusInfo[i].InitiativeSkillId = t.readInt32();
            gameStatusInfo[i].fairyInfo = t.readObject<tagPlayerFairyInfo>();
            gameStatusInfo[i].userAmulet = new AmuletInfo() { amuletID = t.readInt32(), amuletLevel = t.readInt32() };
            // No equipment ids come in this message, so each entry gets an empty array rather than
            // null.
            gameStatusInfo[i].equipmentIDs = new int[0];
        }
        // The player's own props follow the cannon table; a negative or oversized count is refused
        // the same way.
        int propCount = t.readInt32();
        if (propCount < 0 || propCount > t.data.Length - t.rpos)
            throw new System.ArgumentOutOfRangeException("propCount");
        propInfo = new tagPlayerPropInfo[propCount];
        for (int i = 0; i < propCount; i++)
        {
            propInfo[i] = t.readObject<tagPlayerPropInfo>();
        }
    }

    public struct GameStatusInfo
    {
        /// <summary>0 表示这个位置没有炮台</summary>
        public uint CannonID;
        public int InitiativeSkillId;
        public tagPlayerFairyInfo fairyInfo;
        public AmuletInfo userAmulet;
        public int[] equipmentIDs;
    }
}
