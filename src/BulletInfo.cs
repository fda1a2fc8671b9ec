/// <summary>
/// 一次开火的子弹：炮台和每颗子弹的id
/// </summary>
public struct BulletInfo
{
    public int cannonId;
    public int bullet_idNum;
    public int[] bullet_idArry;

    public static BulletInfo FromByteBuffer(ByteBuffer t)
    {
        BulletInfo info = new BulletInfo();
        info.cannonId = t.readInt32();
        info.bullet_idNum = t.readInt32();
        // The count is checked against the bytes left before the array is made from it.
        if (info.bullet_idNum < 0 || info.bullet_idNum > t.data.Length - t.rpos)
            throw new System.ArgumentOutOfRangeException("bullet_idNum");
        info.bullet_idArry = new int[info.bullet_idNum];
        for (int i = 0; i < info.bullet_idNum; i++)
        {
            info.bullet_idArry[i] = t.readInt32();
        }
        return info;
    }
}
