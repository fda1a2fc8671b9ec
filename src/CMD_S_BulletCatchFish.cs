/*
 * Reads a bullet-hit result from a ByteBuffer: the seat, the cannon and bullet ids, then a
 * count-prefixed list of fish entries, each read by tagFishUidKind.FromByteBuffer.
 */
using System;

/// <summary>
/// 子弹打中鱼的结果：打中的子弹和每条鱼的血量、分数
/// </summary>
public class CMD_S_BulletCatchFish
{
    public ushort chair_id;
    public BulletInfoCatch bulletInfoCatch;
    public int fishInfoCounts;
    public tagFishUidKind[] fishInfo;

    public struct BulletInfoCatch
    {
        public int cannonId;
        public int bullet_id;
    }

    public void FromByteBuffer(ByteBuffer t)
    {
        chair_id = t.readUInt16();
        bulletInfoCatch.cannonId = t.readInt32();
        bulletInfoCatch.bullet_id = t.readInt32();
        fishInfoCounts = t.readInt32();
        // A negative count, or one larger than the unread bytes, is refused before allocating, so
        // a corrupt count cannot create a huge array.
        if (fishInfoCounts < 0 || fishInfoCounts > t.data.Length - t.rpos)
            throw new ArgumentOutOfRangeException("fishInfoCounts");
        fishInfo = new tagFishUidKind[fishInfoCounts];
        for (int i = 0; i < fishInfoCounts; i++)
        {
            fishInfo[i] = tagFishUidKind.FromByteBuffer(t);
        }
    }
}
