/*
 * FromByteBuffer fills every field of one hit fish in a fixed read order. MaxWeaponType turns the
 * weaponType bit mask into its highest set type, and the static table looks a font up by weapon
 * type.
 */
using System.Collections.Generic;

/// <summary>
/// 一条被打中的鱼：uid、种类、得分、打后的血量和是否死亡
/// </summary>
public class tagFishUidKind
{
    public uint fish_uid;
    public uint fish_kind_id;
    public long fish_score;
    public int Blood;
    public int BloodAll;
    public bool fishDie;
    /// <summary>
    /// 打中这条鱼的武器类型，第 n 位表示类型 n（1 起）
    /// </summary>
    public int weaponType;

    /// <summary>
    /// 飘字的字号和颜色，按武器类型（0 为普通）
    /// </summary>
    public static Dictionary<int, WeaponTextFont> weaponTextFontConfig = new Dictionary<int, WeaponTextFont>
    {
        { 0, new WeaponTextFont { size = 24, r = 1f, g = 1f, b = 1f } },
        { 1, new WeaponTextFont { size = 28, r = 1f, g = 0.85f, b = 0.2f } },
        { 2, new WeaponTextFont { size = 28, r = 1f, g = 0.4f, b = 0.2f } },
        { 3, new WeaponTextFont { size = 32, r = 0.9f, g = 0.2f, b = 1f } },
    };

    /// <summary>
    /// 打中的最大武器类型，没有时为 0
    /// </summary>
    public int MaxWeaponType()
    {
        int max = 0;
        // Types 1 to 31 map to bits 0 to 30, and a later type overwrites max. For weaponType 5
        // (binary 101), max becomes 1 and then 3, giving 3.
        for (int i = 1; i < 32; i++)
        {
            if ((weaponType & (1 << (i - 1))) != 0)
            {
                max = i;
            }
        }
        return max;
    }

    /// <summary>
    /// The read order here is the record layout, and reordering it misreads every later field. The
    /// die flag is true for any non-zero byte.
    /// </summary>
    public static tagFishUidKind FromByteBuffer(ByteBuffer t)
    {
        tagFishUidKind kind = new tagFishUidKind();
        kind.fish_uid = t.readUInt32();
        kind.fish_kind_id = t.readUInt32();
        kind.fish_score = t.readInt64();
        kind.Blood = t.readInt32();
        kind.BloodAll = t.readInt32();
        kind.fishDie = t.readUInt8() != 0;
        kind.weaponType = t.readInt32();
        return kind;
    }
}
